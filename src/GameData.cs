/// <summary>
/// The player's progress as kept in the save file.
/// </summary>
public class GameData
{
	public int OpenStage = 1;
	public int[] stageClearGrades;	// best grade of each stage, 0 = not cleared
	public int comboCount;
	public int feverCount;
	public int pairCount;
	public int stageCount;
	public int Coin;
	public int gamePlayCount;
	public long rewardTimestamp;	// unix seconds of the last hourly reward, 0 = never
}

/// <summary>
/// GameData with the hash that guards it in the save file.
/// </summary>
public class HashedGameData
{
	public GameData data;
	public string hash;
}
