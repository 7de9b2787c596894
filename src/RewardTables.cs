/// <summary>
/// 아이템 가격과 보상 수치.
/// </summary>
public static class RewardTables {
	public const int HINT_COIN_DECREASE = 10;
	public const int SHUFFLE_COIN_DECREASE = 10;
	public const int BOMB_COIN_DECREASE = 20;
	public const int TIME_COIN_DECREASE = 20;

	// Reward box coin ratios per grade (index grade-1); ResultDialog multiplies them by 10.
	public static int[] RewardPerfectClearCoinRatio = { 3, 5, 10 };
	public static int[] RewardClearCoinRatio = { 1, 2, 3 };

	// A pair's score and coins, the combo window in seconds, the combo run that starts a fever,
	// and the fever's length and score multiplier.
	public const int PAIR_SCORE = 100;
	public const int PAIR_COIN = 1;
	public const float COMBO_TIME = 2f;
	public const int FEVER_COMBO = 5;
	public const float FEVER_TIME = 5f;
	public const int FEVER_SCORE_MULTIPLIER = 2;
}
