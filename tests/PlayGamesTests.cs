/*
 * Tests the merging of local and cloud save data, the scores and achievements reported to the
 * social platform, and how sign-in is handled at launch and from the menu. Recorder becomes
 * Social.Active and stores each report as "id value", so a test can compare the exact reports in
 * order. Each test starts with World.Fresh, whose returned path is where save files live and is
 * handed back to World.ToMainMenu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Achievements;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class PlayGamesTests
{
	// A signed-in platform that records what is reported.
	class Recorder : ISocialPlatform, ILocalUser
	{
		public readonly List<string> Reports = new List<string>();
		public ILocalUser localUser => this;
		public bool authenticated => true;
		public void Authenticate(Action<bool> callback) => callback(true);
		public void ReportScore(long score, string board, Action<bool> callback) => Reports.Add(board + " " + score);
		public void ReportProgress(string id, double progress, Action<bool> callback) => Reports.Add(id + " " + progress);
		public void ShowAchievementsUI() { }
	}

	[Fact]
	public void MergeKeepsTheLargerValueEachWayAndABadChecksumChangesNothing()
	{
		World.Fresh();
		Singleton<StageDataManager>.Instance.LoadStageListFile();
		Singleton<GameDataManager>.Instance.LoadGameDataFile(true);
		var local = Singleton<GameDataManager>.Instance.GetGameData();
		local.OpenStage = 3;
		local.stageClearGrades[0] = 3;
		local.comboCount = 5;
		var cloud = Singleton<CloudDataManager>.Instance.CloudData;
		cloud.stageClearGrades[1] = 2;
		cloud.feverCount = 4;

		// Each field keeps the larger of the two sides in both directions: local gains grade 2 for
		// stage 1 and fever 4, and the cloud gains open stage 3, grade 3 for stage 0 and combo 5.
		Singleton<CloudDataManager>.Instance.MergeWith(ref local);
		Assert.Equal(new[] { 3, 3, 2, 5, 4 }, new[] { local.OpenStage, local.stageClearGrades[0], local.stageClearGrades[1], local.comboCount, local.feverCount });
		Assert.Equal(new[] { 3, 3, 2, 5, 4 }, new[] { cloud.openStage, cloud.stageClearGrades[0], cloud.stageClearGrades[1], cloud.comboCount, cloud.feverCount });

		cloud.checksumData = "BAD";
		cloud.pairCount = 9;
		local.stageCount = 7;
		// With a checksum of "BAD" the merge leaves both sides as they were, so the cloud's
		// pairCount 9 never reaches local and local's stageCount 7 never reaches the cloud.
		Singleton<CloudDataManager>.Instance.MergeWith(ref local);
		Assert.Equal(new[] { 0, 0 }, new[] { local.pairCount, cloud.stageCount });
	}

	[Fact]
	public void ProgressReportsBothScoresAndTheStageAchievementAt1And100And200()
	{
		World.Fresh();
		var recorder = new Recorder();
		Social.Active = recorder;
		Singleton<GameDataManager>.Instance.HashedGameData.data = new GameData { OpenStage = 251, stageClearGrades = Enumerable.Repeat(2, 250).ToArray() };
		Singleton<StageDataManager>.Instance.OpenStage = 251;

		// Open stage 251 is reported as 250, the clear grade as 250 × 2 = 500, and the
		// achievements for stages 1, 100 and 200 are all reported at 100.
		Singleton<AchievementReporter>.Instance.ReportProgress();
		Assert.Equal(new[] { "YOUR_OPEN_STAGE_LEADERBOARD_ID 250", "YOUR_CLEAR_GRADE_LEADERBOARD_ID 500", "ACH_OPENSTAGE_1 100", "ACH_OPENSTAGE_100 100", "ACH_OPENSTAGE_200 100" }, recorder.Reports);
	}

	[Fact]
	public void AchievementsOnAFirstSignInWithNoCloudSaveOpenAndTheLoadingPanelHides()
	{
		string log = World.ToMainMenu(null, "call MainSceneManager OnClickAchievementButton");
		Assert.Contains("Play Games achievements:", log);
		Assert.False(UIManager.Instance.loadingPanel.activeSelf);
	}

	[Fact]
	public void ASignedInLaunchReportsTheLoadedOpenStageLessOne()
	{
		string path = World.Fresh();
		Singleton<StageDataManager>.Instance.LoadStageListFile();
		Singleton<GameDataManager>.Instance.LoadGameDataFile(true);
		Singleton<GameDataManager>.Instance.GetGameData().OpenStage = 3;
		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
		Singleton<LoginState>.Instance.IsGooglePlusSignedIn = true;

		// Open stage 3 is reported as 2; the trailing newline stops a longer value such as 20 from
		// matching.
		Assert.Contains("YOUR_OPEN_STAGE_LEADERBOARD_ID 2" + Environment.NewLine, World.ToMainMenu(path));
	}

	[Fact]
	public void ACloudOpenStageOutOfRangeStaysOutWhileABetterComboMerges()
	{
		string path = World.Fresh();
		Directory.CreateDirectory(Path.Combine(path, "SavedGames"));
		// The cloud save claims open stage 99, which the test expects to be rejected while its
		// combo of 1 is still taken, leaving the coin label at 0.
		File.WriteAllText(Path.Combine(path, "SavedGames", "AutoSaved"), "{\"checksumData\":\"OK\",\"openStage\":99,\"stageClearGrades\":[0,0,0],\"comboCount\":1}");
		World.ToMainMenu(path, "call MainSceneManager OnClickGooglePlusButton", "wait 0.1");

		var data = Singleton<GameDataManager>.Instance.GetGameData();
		Assert.Equal(new[] { 1, 1 }, new[] { data.OpenStage, data.comboCount });
		Assert.Equal("0", GameObject.Find("CoinLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void MenuSignInIsRememberedAndARefusedSignInAtLaunchClearsIt()
	{
		string path = World.Fresh();
		World.ToMainMenu(path, "call MainSceneManager OnClickGooglePlusButton", "wait 0.1");
		Assert.True(Singleton<LoginState>.Instance.IsGooglePlusSignedIn);

		World.Fresh(path);
		// Setting the variable to "fail" makes the launch sign-in refuse; the finally block clears
		// it so later tests sign in normally.
		Environment.SetEnvironmentVariable("PLAY_GAMES_SIGNIN", "fail");
		try
		{
			World.Load("Loader");
			World.Run("wait 0.1");
		}
		finally
		{
			Environment.SetEnvironmentVariable("PLAY_GAMES_SIGNIN", null);
		}
		Assert.False(Singleton<LoginState>.Instance.IsGooglePlusSignedIn);
	}
}
