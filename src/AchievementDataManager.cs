using System;
using Achievements;
using UnityEngine;

/// <summary>
/// Maps an achievement set and its step to the achievement id, and unlocks it through Social.
/// </summary>
public class AchievementDataManager : Singleton<AchievementDataManager>
{
    // Indexed by OptionSet; the id is "ACH_<set>_<step>", e.g. "ACH_USECOMBO_1", "ACH_OPENSTAGE_100".
    static readonly string[] SetNames = { "USECOMBO", "USEFEVER", "PAIR", "OPENSTAGE", "CLEARSTAGE", "CLEARPUZZLE" };

    public void UnlockAchievement(OptionSet set, int step, Action<bool> callback)
    {
        Social.ReportProgress("ACH_" + SetNames[(int)set] + "_" + step, 100.0, callback);
    }
}
