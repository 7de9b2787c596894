/*
 * Pushes the player's saved progress to the Google Play Games services and sets that platform up.
 * InitializePlatform configures Play Games with saved games enabled and makes it the active social
 * platform. ReportProgress does nothing until the local user is authenticated. It then reads the
 * stage and game data singletons, reports two leaderboard scores and unlocks each achievement
 * whose threshold its counter has reached. Every report passes one of the static do-nothing
 * callbacks, so results are not acted on.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Achievements
{
    public class AchievementReporter : Singleton<AchievementReporter>
    {

        /// <summary>
        /// Empty handlers, one per report, that accept the success flag and ignore it.
        /// </summary>
        static System.Action<bool> PostOpenStageScoreCallback = delegate(bool obj) { };
        static System.Action<bool> PostStageClearGradeCallback = delegate(bool obj) { };
        static System.Action<bool> PostAchievement_UseComboCallback = delegate(bool obj) { };
        static System.Action<bool> PostAchievement_SuceedFeverCallback = delegate(bool obj) { };
        static System.Action<bool> PostAchievement_UseFever10Callback = delegate(bool obj) { };
        static System.Action<bool> PostAchievement_UseFever100Callback = delegate(bool obj) { };

        static System.Action<bool> PostAchievement_Pair1000Callback = delegate(bool obj) { };

        static System.Action<bool> PostAchievement_Stage2Callback = delegate(bool obj) { };

        static System.Action<bool> PostAchievement_Stage1000Callback = delegate(bool obj) { };

        static System.Action<bool> PostAchievement_ClearPuzzleCallback = delegate(bool obj) { };

        public void ReportProgress()
        {
            if (!Social.localUser.authenticated)
                return;

            // Open Stage Score
            long openStageScore = Singleton<StageDataManager>.Instance.OpenStage - 1 > 0 ? Singleton<StageDataManager>.Instance.OpenStage - 1 : 1;
            // The open stage minus one is reported, floored at 1: OpenStage 5 gives 4, while
            // OpenStage 1 and 2 both give 1.
            Social.ReportScore(openStageScore, "YOUR_OPEN_STAGE_LEADERBOARD_ID", PostOpenStageScoreCallback);

            // Scores
            long totalScore = 0;
            // Sums the clear grades of indexes 0 to OpenStage - 2, the stages before the open one,
            // so OpenStage 1 sums nothing and reports 0. The same total drives the 1500 check at
            // the end.
            for (int i = 0; i < Singleton<GameDataManager>.Instance.GetGameData().OpenStage - 1; ++i)
            {
                totalScore += Singleton<GameDataManager>.Instance.GetGameData().stageClearGrades[i];
            }
            Social.ReportScore(totalScore, "YOUR_CLEAR_GRADE_LEADERBOARD_ID", PostStageClearGradeCallback);

            // Achievement comboCount
            if (Singleton<GameDataManager>.Instance.GetGameData().comboCount >= 1)
                Singleton<AchievementDataManager>.Instance.UnlockAchievement(AchievementType.UseCombo, 1, PostAchievement_UseComboCallback);

            // Achievement feverCount
            if (Singleton<GameDataManager>.Instance.GetGameData().feverCount >= 1)
                Singleton<AchievementDataManager>.Instance.UnlockAchievement(AchievementType.UseFever, 1, PostAchievement_SuceedFeverCallback);

            // The three fever thresholds are checked independently, so 120 fevers unlocks the 1,
            // 10 and 100 steps in the same call.
            if (Singleton<GameDataManager>.Instance.GetGameData().feverCount >= 10)
                Singleton<AchievementDataManager>.Instance.UnlockAchievement(AchievementType.UseFever, 10, PostAchievement_UseFever10Callback);

            if (Singleton<GameDataManager>.Instance.GetGameData().feverCount >= 100)
                Singleton<AchievementDataManager>.Instance.UnlockAchievement(AchievementType.UseFever, 100, PostAchievement_UseFever100Callback);

            // Achievement pairCount
            if (Singleton<GameDataManager>.Instance.GetGameData().pairCount >= 1000)
                Singleton<AchievementDataManager>.Instance.UnlockAchievement(AchievementType.Do1000Pair, 1000, PostAchievement_Pair1000Callback);

            // Achievement stage every hundred stage open achive
            for (int i = 0; i < Singleton<GameDataManager>.Instance.GetGameData().OpenStage - 1; ++i)
            {
                // Unlocks a stage step for the first stage and every hundredth: OpenStage 250 runs
                // i up to 248 and unlocks steps 1, 100 and 200.
                if (i == 0 || (i + 1) % 100 == 0)
                {
                    Singleton<AchievementDataManager>.Instance.UnlockAchievement(AchievementType.ClearStage2, i + 1, PostAchievement_Stage2Callback);
                }
            }

            // Achievement stageCount
            if (Singleton<GameDataManager>.Instance.GetGameData().stageCount >= 1000)
                Singleton<AchievementDataManager>.Instance.UnlockAchievement(AchievementType.ClearStage4, 1000, PostAchievement_Stage1000Callback);

            // Achievement Perfect
            if (totalScore >= 1500)
                Singleton<AchievementDataManager>.Instance.UnlockAchievement(AchievementType.ClearPuzzle, 1500, PostAchievement_ClearPuzzleCallback);
        }

        public void InitializePlatform()
        {
            // Activate comes after InitializeInstance so the configured instance becomes
            // Social.Active, which the saved-game code casts to PlayGamesPlatform.
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
        }
    }
}
