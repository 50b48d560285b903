/*
 * Wraps Google Play Games sign-in, leaderboards, achievements and saved games behind one
 * MonoBehaviour reached through _this. Init must run first: it builds the client configuration,
 * activates the platform and tries a silent sign-in. Leaderboard and achievement calls check
 * IsAuthenticated and only log, or report false, when signed out. Saved games take two steps:
 * CheckDataFromCloud opens the slot and hands its metadata to the callback, and that metadata is
 * then passed to ReadDataFromCloud or SynDataToCloud.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;
namespace Pine.Unity
{
    public class GoogleService : MonoBehaviour
    {
        public static GoogleService _this;
        #region Unity lifecycle
        void Awake()
        {
            _this = this;
        }
        #endregion

        #region Connect
        /// <summary>
        /// Init the specified signInCallBack and IsEnableSaveGames.
        /// must be called before the user attempts to sign-in;
        /// ideally when the game first starts.
        /// </summary>
        public void Init(Action<bool> signInCallBack, bool IsEnableSaveGames)
        {
            #region "Platform setup starts here"
            PlayGamesClientConfiguration config;
            // Saved-game calls through PlayGamesPlatform.Instance.SavedGame need this option to
            // have been built into the configuration.
            if (IsEnableSaveGames == true)
            {
                config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            }
            else
            {
                config = new PlayGamesClientConfiguration.Builder().Build();
            }
            PlayGamesPlatform.DebugLogEnabled = true;
            // The configuration is applied before Activate, which makes this platform the active
            // Social implementation.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            #endregion

            //LogIn Silently
            PlayGamesPlatform.Instance.Authenticate(signInCallBack, true);
        }

        /// <summary>
        /// Is is authenticated.
        /// </summary>
        public bool IsAuthenticated()
        {
            return PlayGamesPlatform.Instance.localUser.authenticated;
        }

        /// <summary>
        /// Log in manual.
        /// </summary>
        public void SignInManual(Action<bool> signInCallBack)
        {
            // Passing false for the silent flag lets the library show its sign-in UI, unlike the
            // silent attempt made in Init.
            PlayGamesPlatform.Instance.Authenticate(signInCallBack, false);
        }
        #endregion

        #region Leaderboard and Achievements
        /// <summary>
        /// Reports the score.
        /// </summary>
        public void ReportScore(long score, string leaderBoardId)
        {
            if (IsAuthenticated())
            {
                //----------------api ReportScore 
                PlayGamesPlatform.Instance.ReportScore(score, leaderBoardId, (bool success) =>
                {
                    // Success or failure is only logged; the caller gets no result back.
                    if (success)
                        Debug.Log("Report score " + score + " to leaderboard " + leaderBoardId);
                    else
                        Debug.Log("FAIL : Report score " + score + " to leaderboard " + leaderBoardId);
                });
            }
            else
                Debug.Log("Report score fail -> not login");
        }

        /// <summary>
        /// Shows the leader board.
        /// </summary>
        public void ShowLeaderBoard()
        {
            if (IsAuthenticated())
                //--------------------api get leader board
                PlayGamesPlatform.Instance.ShowLeaderboardUI();
            else
                Debug.Log("ShowLeaderBoard fail -> not login");
        }

        /// <summary>
        /// Shows the achievements without specific.
        /// </summary>
        public void ShowAchievements()
        {
            if (IsAuthenticated())
                PlayGamesPlatform.Instance.ShowAchievementsUI();
            else
                Debug.Log("ShowAchievements fail -> not login");
        }

        /// <summary>
        /// Reports the achivement progress.
        /// </summary>
        public void ReportAchivement(string achivementId, double progress, Action<bool> onComplete)
        {
            // When signed out, onComplete receives false at once without contacting the service.
            if (IsAuthenticated())
                PlayGamesPlatform.Instance.ReportProgress(achivementId, progress, (bool success) =>
                {
                    onComplete(success);
                });
            else
                onComplete(false);
        }
        #endregion

        #region Saved Games
        /// <summary>
        /// Opens a save slot with a fixed name, reading from cache or network. On a conflict it
        /// keeps the copy with the longest play time. The callback gets the status and the metadata
        /// that the later read or commit calls need.
        /// </summary>
        public void CheckDataFromCloud(Action<SavedGameRequestStatus, ISavedGameMetadata> actionCallBack)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.OpenWithAutomaticConflictResolution("GoogleDriveSave",
                                                               DataSource.ReadCacheOrNetwork,
                                                               ConflictResolutionStrategy.UseLongestPlaytime,
                                                               actionCallBack);
        }
        public void ReadDataFromCloud(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            // Expects the metadata of a slot opened by CheckDataFromCloud; the bytes and the
            // status arrive in completedCallback.
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(metadata, completedCallback);
        }
        public void SynDataToCloud(ISavedGameMetadata game, byte[] savedData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // Each commit adds a minute to the total play time, which the longest-playtime conflict
            // rule compares.
            builder = builder
                .WithUpdatedPlayedTime(TimeSpan.FromMinutes(game.TotalTimePlayed.TotalMinutes + 1))
                .WithUpdatedDescription("Saved at: " + System.DateTime.Now);

            // For metadata showing 30 minutes played, the update records 31, and the description
            // carries the local save time.
            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            // The commit writes savedData together with the updated metadata and reports the
            // outcome through callback.
            savedGameClient.CommitUpdate(game, updatedMetadata, savedData, callback);
        }
        #endregion

        #region Leader board API
        public void LoadScore(string leaderBoardID)
        {
            if (IsAuthenticated())
            {
                // load leader board
                ILeaderboard lb = PlayGamesPlatform.Instance.CreateLeaderboard();
                // The query covers all-time scores across all players, so localUserScore.rank is
                // the global rank.
                lb.id = leaderBoardID;
                lb.timeScope = TimeScope.AllTime;
                lb.userScope = UserScope.Global;
                
                // load scores
                lb.LoadScores(
                    (scores) =>
                    {
                        // The callback argument is the success flag of the load.
                        if (scores)
                        {
                            IScore myScore = lb.localUserScore;
                            Debug.LogFormat("User {0} score {1} rand {2}", myScore.userID, myScore.formattedValue, myScore.rank);
                            // The rank is stored even during play, but the HUD refresh runs only
                            // when the character is not playing a game.
                            HudManager._this._currentRank  = lb.localUserScore.rank;
                            if (MainCharacter._this.IsPlayingGame() == false)
                                HudManager._this.UpdateRanking();
                        }
                        else
                        {
                            Debug.Log("Error retrieving leaderboardi");
                        }
                    });
                
            }
        }
        #endregion
    }
}
