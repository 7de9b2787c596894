/*
 * Keeps a copy of the player's progress in a Play Games saved game named "AutoSaved" and
 * reconciles it with the local game data, each field moving to the larger of the two values.
 * Saving merges first and, only if the cloud copy gained something, opens the file and commits
 * CloudData as JSON. Loading opens the same file, reads it into CloudData and merges. It then
 * either saves the raised local data and reloads MainScene, or opens a pending leaderboard or
 * achievements screen. Both paths share SavedGameOpened, and the isSaving flag set by SaveToCloud
 * or LoadFromCloud tells it whether to write or read.
 */
using Achievements;
using GooglePlayGames.BasicApi.SavedGame;
using JsonFx.Json;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class CloudDataManager : Singleton<CloudDataManager> {

    /// <summary>
    /// Set by each merge: cloud dirty means CloudData gained a value and needs writing; game dirty
    /// means the local data was raised and needs saving.
    /// </summary>
    bool isCloudDataDirty;
    bool isGameDataDirty;
    /// <summary>
    /// Chooses the branch in SavedGameOpened; set before the authentication check, so it reflects
    /// the last call even when that call returned early.
    /// </summary>
    bool isSaving;

    public CloudData CloudData { get; set; }

    public CloudDataManager()
    {
        CloudData = new CloudData();
    }

    /// <summary>
    /// Game Data와 Cloud Data를 비교해여 데이터를 결합시킨다.
    /// 그리고 항상 최대값만 저장 시켜준다.
    /// </summary>
    public void MergeWith(ref GameData gameData)
    {
        // Both flags reset first, so a rejected checksum leaves nothing marked for writing.
        isCloudDataDirty = false;
        isGameDataDirty = false;
        if (!CloudData.checksumData.Equals("OK"))
        {
            Debug.Log("CloudData Merge With: Checksum Data Error!");
            return;
        }

        // An out-of-range local open stage does not reach the cloud data.
        if (gameData.OpenStage > CloudData.openStage && gameData.OpenStage - 1 <= Singleton<StageDataManager>.Instance.StageListData.stages.Length)
        { 
            CloudData.openStage = gameData.OpenStage;
            isCloudDataDirty = true;
        }
        // An out-of-range cloud open stage does not reach the local data.
        else if (gameData.OpenStage < CloudData.openStage && CloudData.openStage - 1 <= Singleton<StageDataManager>.Instance.StageListData.stages.Length)
        {
            gameData.OpenStage = CloudData.openStage;
            Singleton<StageDataManager>.Instance.OpenStage = gameData.OpenStage;
            isGameDataDirty = true;
        }

        // Cancels the cloud write so far when the merged open stage is out of range. With 100
        // stages, 101 is accepted and 102 is rejected (101 > 100).
        if (gameData.OpenStage < 0 || gameData.OpenStage - 1 > Singleton<StageDataManager>.Instance.StageListData.stages.Length)
        {
            // Only the open-stage write is undone; the grade and counter merges below can still
            // set the flag.
            isCloudDataDirty = false;
        }


        // Walks the cloud grade array and indexes the local one at the same positions, so the
        // local array must be at least as long. A local grade 3 against a cloud 2 raises the cloud
        // to 3; the reverse raises the local.
        for (int i = 0; i < CloudData.stageClearGrades.Length; ++i)
        {
            if (gameData.stageClearGrades[i] > CloudData.stageClearGrades[i])
            {
                CloudData.stageClearGrades[i] = gameData.stageClearGrades[i];
                isCloudDataDirty = true;
            }
            else if (gameData.stageClearGrades[i] < CloudData.stageClearGrades[i])
            {
                gameData.stageClearGrades[i] = CloudData.stageClearGrades[i];
                isGameDataDirty = true;
            }
        }

        // Counters follow the same rule; equal values change neither side nor flag.
        if (gameData.comboCount > CloudData.comboCount)
        {
            CloudData.comboCount = gameData.comboCount;
            isCloudDataDirty = true;
        }
        else if (gameData.comboCount < CloudData.comboCount)
        {
            gameData.comboCount = CloudData.comboCount;
            isGameDataDirty = true;
        }

        if (gameData.feverCount > CloudData.feverCount)
        {
            CloudData.feverCount = gameData.feverCount;
            isCloudDataDirty = true;
        }
        else if (gameData.feverCount < CloudData.feverCount)
        {
            gameData.feverCount = CloudData.feverCount;
            isGameDataDirty = true;
        }

        if (gameData.pairCount > CloudData.pairCount)
        {
            CloudData.pairCount = gameData.pairCount;
            isCloudDataDirty = true;
        }
        else if (gameData.pairCount < CloudData.pairCount)
        {
            gameData.pairCount = CloudData.pairCount;
            isGameDataDirty = true;
        }

        if (gameData.stageCount > CloudData.stageCount)
        {
            CloudData.stageCount = gameData.stageCount;
            isCloudDataDirty = true;
        }
        else if (gameData.stageCount < CloudData.stageCount)
        {
            gameData.stageCount = CloudData.stageCount;
            isGameDataDirty = true;
        }
    }


    /// <summary>
    /// Same keep-the-higher rule for a single pair through refs, flagging whichever side was
    /// raised.
    /// </summary>
    void MergeWithSingleData(ref int gameDataCount, ref int cloudDataCount)
    {
        if (gameDataCount > cloudDataCount)
        {
            cloudDataCount = gameDataCount;
            isCloudDataDirty = true;
        }
        else if (gameDataCount < cloudDataCount)
        {
            gameDataCount = cloudDataCount;
            isGameDataDirty = true;
        }
    }

    void MergeWithSingleData(ref long gameDataCount, ref long cloudDataCount)
    {
        if (gameDataCount > cloudDataCount)
        {
            cloudDataCount = gameDataCount;
            isCloudDataDirty = true;
        }
        else if (gameDataCount < cloudDataCount)
        {
            gameDataCount = cloudDataCount;
            isGameDataDirty = true;
        }
    }

    public void SaveToCloud()
    {
        isSaving = true;
        if (!Social.localUser.authenticated)
        {
            return;
        }

        // 항상 게임 데이터를 먼저 읽어 온후 Cloud Data와 병합과 갱신후 SavedGameOpened()에서 저장한다.
        MergeWith(ref Singleton<GameDataManager>.Instance.HashedGameData.data);

        // The merge may raise local values in memory, but only a cloud gain triggers the open,
        // read from the network with the UseOriginal conflict strategy; the write continues in
        // SavedGameOpened.
        if (isCloudDataDirty)
        {
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution("AutoSaved", DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseOriginal, SavedGameOpened);
        }
    }

    // 읽어온 Cloud Save 파일을 Open 했을때 CloudData와 GameData 비교후 불일치시 업데이트 진행한다.
    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // A failed open ends either path; no write or read follows.
        if (status != SavedGameRequestStatus.Success)
        {
            // A load's loading gauge is hidden here, as no read follows.
            if (UIManager.Instance != null)
            {
                UIManager.Instance.HideLoading();
            }
            return;
        }

        if (isSaving)
        {
            // A failed serialization or byte conversion ends the save without writing.
            string dataJson = JsonWriter.Serialize(CloudData);
            if (dataJson == null)
                return;

            var data = Singleton<AnalyticsTracker>.Instance.ConvertFromStringToBytes(dataJson);
            if (data == null)
                return;

            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // The description uses openStage minus one: openStage 12 gives "11 Stage at " plus the
            // current local time.
            builder = builder.WithUpdatedDescription((CloudData.openStage - 1).ToString() + " Stage at " + System.DateTime.Now);
            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            savedGameClient.CommitUpdate(game, updatedMetadata, data, OnSavedGameWritten);
        }
        else
        {
            // Load mode: the bytes go on to OnSavedGameDataRead.
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
        }
    }


    // 읽어온 클라우드 파일을 저장한 이후
    public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
    }

    public void LoadFromCloud(bool isShowLoadingGauge)
    {
        isSaving = false;
        if (!Social.localUser.authenticated)
        {
            return;
        }

        // The gauge is shown only after authentication passes, and is hidden again by a failed
        // open in SavedGameOpened or at the end of OnSavedGameDataRead.
        if (isShowLoadingGauge)
        {
            if (UIManager.Instance != null)
            {
                UIManager.Instance.ShowLoading();
            }
        }

        LoadSavedGame("AutoSaved");
    }

    // 클라우드에서 SaveFile을 읽어 온다.
    public void LoadSavedGame(string filename)
    {
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseOriginal, SavedGameOpened);
    }


    // 클라우드에서 SaveFile을 읽어 온후 CloudData 정보로 업데이트.
    public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            string dataString = data == null ? null : Singleton<AnalyticsTracker>.Instance.ConvertFromBytesToString(data);
            // Replaces CloudData entirely, including the checksum that MergeWith checks next. An
            // empty cloud save (none written yet) keeps the CloudData held so far, whose merge
            // leaves the local data as it is.
            if (!string.IsNullOrEmpty(dataString))
                CloudData = JsonReader.Deserialize<CloudData>(dataString);

            // Local data raised by the cloud is written to the file and the scene reloaded with
            // IsLoadedFromCloud set; otherwise any pending leaderboard or achievements request is
            // served now.
            MergeWith(ref Singleton<GameDataManager>.Instance.HashedGameData.data);
            if (isGameDataDirty)
            {
                Singleton<GameDataManager>.Instance.SaveGameDataFile(true);

                Singleton<GlobalData>.Instance.IsLoadedFromCloud = true;
                Application.LoadLevel("MainScene");
            }
            else
            {
                ProcessLeaderboardAndAchivement();
            }

        }

        // Hidden whatever the read status, ending any gauge a load showed.
        if (UIManager.Instance != null)
        {
            UIManager.Instance.HideLoading();
        }
    }

    void ProcessLeaderboardAndAchivement()
    {
        // The leaderboard wins if both are requested; all three flags are cleared afterwards so
        // each request is served once.
        if (Singleton<GlobalData>.Instance.IsShowLeaderboard)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();

        }
        else if (Singleton<GlobalData>.Instance.IsShowAchievement)
        {
            Social.ShowAchievementsUI();
        }
        Singleton<GlobalData>.Instance.IsShowLeaderboard = false;
        Singleton<GlobalData>.Instance.IsShowAchievement = false;
        Singleton<GlobalData>.Instance.IsLoadedFromCloud = false;

    }
}
