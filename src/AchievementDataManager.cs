using System;
using Achievements;
using UnityEngine;

/// <summary>
/// Maps an achievement type and its step to the achievement id, and unlocks it through Social.
/// </summary>
public class AchievementDataManager : Singleton<AchievementDataManager>
{
    // Indexed by AchievementType; the id is "ACH_<type>_<step>", e.g. "ACH_USECOMBO_1", "ACH_OPENSTAGE_100".
    static readonly string[] TypeNames = { "USECOMBO", "USEFEVER", "PAIR", "OPENSTAGE", "CLEARSTAGE", "CLEARPUZZLE" };

    public void UnlockAchievement(AchievementType type, int step, Action<bool> callback)
    {
        Social.ReportProgress("ACH_" + TypeNames[(int)type] + "_" + step, 100.0, callback);
    }
}
