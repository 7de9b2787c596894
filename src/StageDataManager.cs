using UnityEngine;
using JsonFx.Json;
using Achievements;

public class StageInfo
{
	public string stageFilename;
}

public class StageListData
{
	public StageInfo[] stages;
}

/// <summary>
/// One stage: board rows ('.' empty, a digit is a tile code; an empty ring borders the tiles),
/// the time limit in seconds, and the grade cutoffs in percent of the time bar.
/// </summary>
public class StageData
{
	public string[] board;
	public int timeLimit;
	public int[] gradeCutoffs;
}

/// <summary>
/// The stage list and the current stage's data, read from text assets under Resources/Stages.
/// </summary>
public class StageDataManager : Singleton<StageDataManager>
{
	public StageListData StageListData;
	public StageData StageData;
	public int OpenStage;
	public int CurrentStage;

	public void LoadStageListFile()
	{
		StageListData = JsonReader.Deserialize<StageListData>(Resources.Load<TextAsset>("Stages/StageList").text);
	}

	public void LoadStageFile(string filename)
	{
		StageData = JsonReader.Deserialize<StageData>(Resources.Load<TextAsset>("Stages/" + filename).text);
	}
}
