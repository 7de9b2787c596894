// Stand-in of Google Play Games: sign-in (PLAY_GAMES_SIGNIN=fail refuses), leaderboards and achievements that print what was reported, saved games as files.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        readonly PlayGamesUser user = new PlayGamesUser();
        readonly Dictionary<string, double> scores = new Dictionary<string, double>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public ILocalUser localUser { get { return user; } }
        public ISavedGameClient SavedGame { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            Instance = new PlayGamesPlatform();
            if (config.savedGames) Instance.SavedGame = new SavedGameClient(Instance.user);
        }

        public static void Activate()
        {
            // This Activate returns nothing, while the Play Games plugin's Activate returns the
            // PlayGamesPlatform.
            Social.Active = Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // The score only goes into a local dictionary, and the callback gets the sign-in
            // state. The plugin instead submits the score to Google's servers.
            Report(scores, "score", board, score);
            callback(user.authenticated);
        }

        public void ReportProgress(string achievement, double progress, Action<bool> callback)
        {
            Report(achievements, "achievement", achievement, progress);
            callback(user.authenticated);
        }

        /// <summary>
        /// This only logs the reported entries, where the plugin opens its own leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI() { Show("leaderboards", scores); }

        public void ShowAchievementsUI() { Show("achievements", achievements); }

        // Only a signed-in user's reports count; each id keeps its best value.
        void Report(Dictionary<string, double> reported, string what, string id, double value)
        {
            if (!user.authenticated) return;
            double old;
            if (!reported.TryGetValue(id, out old) || value > old) reported[id] = value;
            Debug.Log("Play Games " + what + " reported: " + id + " " + value);
        }

        static void Show(string title, Dictionary<string, double> reported)
        {
            Debug.Log("Play Games " + title + ": " + reported.Count);
            foreach (var r in reported) Debug.Log("  " + r.Key + " " + r.Value);
        }
    }

    class PlayGamesUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in here depends on an environment variable, with no Google account prompt.
            authenticated = Environment.GetEnvironmentVariable("PLAY_GAMES_SIGNIN") != "fail";
            Debug.Log("Play Games sign-in: " + (authenticated ? "signed in" : "refused"));
            callback(authenticated);
        }
    }

    // Saved games live in <persistentDataPath>/SavedGames/<name>; a missing file reads as empty.
    class SavedGameClient : ISavedGameClient
    {
        readonly ILocalUser user;

        public SavedGameClient(ILocalUser user) { this.user = user; }

        static string PathOf(ISavedGameMetadata game)
        {
            return Path.Combine(Path.Combine(Application.persistentDataPath, "SavedGames"), game.Filename);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (user.authenticated) callback(SavedGameRequestStatus.Success, new SavedGameMetadata { Filename = filename });
            else callback(SavedGameRequestStatus.AuthenticationError, null);
        }

        public void CommitUpdate(ISavedGameMetadata game, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            string path = PathOf(game);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The bytes are written to a local file, where the plugin uploads them to the player's
            // cloud save.
            File.WriteAllBytes(path, data);
            Debug.Log("Play Games saved game written: " + game.Filename + " (" + update.description + ")");
            callback(SavedGameRequestStatus.Success, game);
        }

        public void ReadBinaryData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback)
        {
            string path = PathOf(game);
            callback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool savedGames;

        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();
            public Builder EnableSavedGames() { config.savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() { return config; }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum DataSource { ReadNetworkOnly }
    public enum ConflictResolutionStrategy { UseOriginal }
    public enum SavedGameRequestStatus { Success, AuthenticationError }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public class SavedGameMetadataUpdate
    {
        internal string description;

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();
            public Builder WithUpdatedDescription(string description) { update.description = description; return this; }
            public SavedGameMetadataUpdate Build() { return update; }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata game, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback);
    }
}
