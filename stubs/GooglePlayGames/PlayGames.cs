// Stand-in for Google Play Games services (not their code), a sign-in service that is not rebuilt: one local
// player signs in; leaderboards, achievements and saved games are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }
    public enum UserScope { Global, FriendsOnly }
    public interface ILocalUser { bool authenticated { get; } string id { get; } }
    public interface IScore { string userID { get; } long value { get; } string formattedValue { get; } int rank { get; } }
    public interface ILeaderboard
    {
        string id { get; set; }
        TimeScope timeScope { get; set; }
        UserScope userScope { get; set; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool savedGames;
        public class Builder
        {
            bool _savedGames;
            public Builder EnableSavedGames() { _savedGames = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { savedGames = _savedGames }; }
        }
    }
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

    public interface ISavedGameMetadata { string Filename { get; } string Description { get; } TimeSpan TotalTimePlayed { get; } }

    public class SavedGameMetadataUpdate
    {
        internal TimeSpan? playedTime;
        internal string description;
        public class Builder
        {
            readonly SavedGameMetadataUpdate _update = new SavedGameMetadataUpdate();
            public Builder WithUpdatedPlayedTime(TimeSpan time) { _update.playedTime = time; return this; }
            public Builder WithUpdatedDescription(string description) { _update.description = description; return this; }
            public SavedGameMetadataUpdate Build() { return _update; }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ILocalUser, ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public byte[] data = new byte[0];
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public string formattedValue { get { return value.ToString(); } }
            public int rank { get; set; }
        }

        class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public TimeScope timeScope { get; set; }
            public UserScope userScope { get; set; }
            public IScore localUserScore { get; private set; }
            public void LoadScores(Action<bool> callback)
            {
                var scores = Instance._scores.TryGetValue(id, out var s) ? s : new Dictionary<string, long>();
                bool found = Instance._authenticated && scores.ContainsKey(Instance.id);
                // Only the local player's entry is ever stored, so rank here is always 1; Google
                // Play Games ranks against other players on the service.
                if (found) localUserScore = new Score { userID = Instance.id, value = scores[Instance.id], rank = 1 + scores.Values.Count(v => v > scores[Instance.id]) };
                callback(found);
            }
        }

        static PlayGamesPlatform _instance;
        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform { _config = new PlayGamesClientConfiguration() }); }
        }
        public static bool DebugLogEnabled;
        PlayGamesClientConfiguration _config;
        bool _authenticated;
        readonly Dictionary<string, Dictionary<string, long>> _scores = new Dictionary<string, Dictionary<string, long>>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        readonly Dictionary<string, Metadata> _saves = new Dictionary<string, Metadata>();

        static PlayGamesPlatform() { Engine.Resetting += () => _instance = null; }

        public static void InitializeInstance(PlayGamesClientConfiguration config) { _instance = new PlayGamesPlatform { _config = config }; }
        /// <summary>
        /// Does nothing here; in Google Play Games, Activate makes this platform the active social
        /// platform behind Social.Active.
        /// </summary>
        public static void Activate() { }

        public bool authenticated { get { return _authenticated; } }
        public string id { get { return "local-player"; } }
        public ILocalUser localUser { get { return this; } }
        public ISavedGameClient SavedGame { get { return _config.savedGames ? this : null; } }

        /// <summary>
        /// Sign-in always succeeds at once and the silent flag is ignored, unlike Google Play
        /// Games, where sign-in can fail or be cancelled.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent) { _authenticated = true; callback(true); }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!_scores.ContainsKey(board)) _scores[board] = new Dictionary<string, long>();
            var scores = _scores[board];
            // The score is kept even when no one is signed in and only the callback reports false,
            // whereas Google Play Games submits nothing while signed out.
            if (!scores.ContainsKey(id) || scores[id] < score) scores[id] = score;
            callback(_authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = Math.Max(progress, achievements.TryGetValue(achievementID, out var p) ? p : 0);
            callback(_authenticated);
        }

        /// <summary>
        /// Only logs a line; Google Play Games shows its leaderboard screen here, and
        /// ShowAchievementsUI below likewise only logs.
        /// </summary>
        public void ShowLeaderboardUI() { Debug.Log("Play Games leaderboards"); }
        public void ShowAchievementsUI() { Debug.Log("Play Games achievements"); }
        public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (!_saves.ContainsKey(filename)) _saves[filename] = new Metadata { Filename = filename };
            // The data source and conflict strategy are ignored; each save has one in-memory copy,
            // so no conflict ever arises.
            completedCallback(_authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError, _saves[filename]);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            completedCallback(SavedGameRequestStatus.Success, ((Metadata)metadata).data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var save = (Metadata)metadata;
            save.data = data;
            if (update.playedTime.HasValue) save.TotalTimePlayed = update.playedTime.Value;
            if (update.description != null) save.Description = update.description;
            callback(SavedGameRequestStatus.Success, save);
        }
    }
}
