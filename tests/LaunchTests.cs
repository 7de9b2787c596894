using System.Globalization;
using System.IO;
using Achievements;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	static GameData Load(string dataPath)
	{
		World.Fresh(dataPath);
		Singleton<StageDataManager>.Instance.LoadStageListFile();
		Singleton<GameDataManager>.Instance.LoadGameDataFile(true);
		return Singleton<GameDataManager>.Instance.GetGameData();
	}

	[Fact]
	public void SavedDataComesBackFromTheEncryptedFile()
	{
		string path = World.Fresh();
		var data = Load(path);
		data.OpenStage = 3;
		data.Coin = 120;
		data.stageClearGrades[1] = 2;
		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
		Assert.DoesNotContain("Coin", File.ReadAllText(Path.Combine(path, "GameData.dat")));

		data = Load(path);
		Assert.Equal(new[] { 3, 120, 2 }, new[] { data.OpenStage, data.Coin, data.stageClearGrades[1] });
	}

	[Fact]
	public void TamperedOrUnreadableFileGivesFreshData()
	{
		string path = World.Fresh();
		Load(path).Coin = 500;
		Singleton<GameDataManager>.Instance.SaveGameDataFile(true);
		string file = Path.Combine(path, "GameData.dat");
		// Re-encrypts an edited copy, so the file still decrypts yet holds a coin count that was
		// never saved; the load must reject it.
		File.WriteAllText(file, AesCrypto.Encrypt(AesCrypto.Decrypt(File.ReadAllText(file)).Replace("\"Coin\":500", "\"Coin\":9999")));

		var data = Load(path);
		Assert.Equal(new[] { 1, 0, 3 }, new[] { data.OpenStage, data.Coin, data.stageClearGrades.Length });

		File.WriteAllText(file, "not a save file");
		Assert.Equal(0, Load(path).Coin);
	}

	[Theory]
	[InlineData("en-US", "TitleScene", "English")]
	[InlineData("ko-KR", "Prev", "Korean")]
	public void LoaderGoesOnByCountry(string culture, string scene, string language)
	{
		var saved = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		try
		{
			World.Fresh();
			World.Load("Loader");
			World.Run("wait 3");
			Assert.Equal(scene, Engine.LoadedScene);
			Assert.Equal(language, PlayerPrefs.GetString("Language"));
		}
		finally
		{
			CultureInfo.CurrentCulture = saved;
		}
	}
}
