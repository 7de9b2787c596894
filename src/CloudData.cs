using Achievements;

/// <summary>
/// The progress kept in the cloud save. A fresh one carries the "OK" checksum and the lowest values,
/// so the first merge takes everything from the local data.
/// </summary>
public class CloudData
{
    public string checksumData = "OK";
    public int openStage = 1;
    // MergeWith walks this array over the local grades, so it has the local length.
    public int[] stageClearGrades = new int[Singleton<GameDataManager>.Instance.GetGameData().stageClearGrades.Length];
    public int comboCount;
    public int feverCount;
    public int pairCount;
    public int stageCount;
}
