using System;
using System.IO;
using UnityEngine;
using JsonFx.Json;
using Achievements;

/// <summary>
/// Loads and saves the player's GameData: JSON with an MD5 hash of the data, AES-encrypted, under persistentDataPath.
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
	public HashedGameData HashedGameData = new HashedGameData();

	string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "GameData.dat"); }
	}

	public GameData GetGameData()
	{
		return HashedGameData.data;
	}

	// A missing, undecryptable or tampered file gives fresh data. StageDataManager holds the
	// loaded open stage from here on, for the progress reports.
	public void LoadGameDataFile(bool isEncrypted)
	{
		try
		{
			string text = File.ReadAllText(FilePath);
			var loaded = JsonReader.Deserialize<HashedGameData>(isEncrypted ? AesCrypto.Decrypt(text) : text);
			if (loaded.hash == Md5Hasher.ComputeMd5Hex(JsonWriter.Serialize(loaded.data)))
			{
				HashedGameData = loaded;
				Singleton<StageDataManager>.Instance.OpenStage = loaded.data.OpenStage;
				return;
			}
			Debug.Log("GameData hash mismatch");
		}
		catch (Exception e)
		{
			Debug.Log("GameData not loaded: " + e.Message);
		}

		HashedGameData = new HashedGameData();
		HashedGameData.data = new GameData();
		HashedGameData.data.stageClearGrades = new int[Singleton<StageDataManager>.Instance.StageListData.stages.Length];
		Singleton<StageDataManager>.Instance.OpenStage = HashedGameData.data.OpenStage;
	}

	public void SaveGameDataFile(bool isEncrypted)
	{
		HashedGameData.hash = Md5Hasher.ComputeMd5Hex(JsonWriter.Serialize(HashedGameData.data));
		string text = JsonWriter.Serialize(HashedGameData);
		File.WriteAllText(FilePath, isEncrypted ? AesCrypto.Encrypt(text) : text);
	}
}
