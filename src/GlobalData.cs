using Achievements;

/// <summary>
/// State shared between scenes for this run of the app.
/// </summary>
public class GlobalData : Singleton<GlobalData>
{
	public bool IsEveryone;
	public string AndroidID;
	public bool IsFirstTitleSceneStart = true;
	public bool IsShowAchievement;
	public bool IsShowLeaderboard;
	public bool IsLoadedFromCloud;
	public bool IsInterstitialAdClosed;
	public GameResultProcessType GameResultProcess;
}
