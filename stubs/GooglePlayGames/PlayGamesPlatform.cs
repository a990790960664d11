// Stand-in for the Google Play Games plugin: configuration, activation, sign-in with a local player, achievements, saved games in a file.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    /// <summary>
    /// One platform per engine run; Engine.Reset drops it (signed-in user, achievements, open UI).
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        static PlayGamesPlatform()
        {
            Engine.Resetting += () => instance = null;
        }

        PlayGamesClientConfiguration config;
        readonly PlayGamesLocalUser user;
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        PlayGamesPlatform()
        {
            user = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance.config = configuration;
            Debug.Log("PlayGames: configured, saved games " + configuration.EnableSavedGames);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("PlayGames: activated");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// The saved games client, or null unless the configuration enabled saved games.
        /// </summary>
        public SavedGameClient SavedGame
        {
            get { return config != null && config.EnableSavedGames ? new SavedGameClient(user) : null; }
        }

        /// <summary>
        /// Stand-in only: achievement ids with the highest progress reported while signed in.
        /// </summary>
        public IReadOnlyDictionary<string, double> ReportedAchievements
        {
            get { return achievements; }
        }

        /// <summary>
        /// Stand-in only: whether the achievements UI has been opened.
        /// </summary>
        public bool AchievementsUIShown { get; private set; }

        /// <summary>
        /// Sign-in always succeeds here, one frame later, whereas the real platform can report
        /// failure.
        /// </summary>
        public void Authenticate(ILocalUser localUser, Action<bool> callback)
        {
            Debug.Log("PlayGames: sign-in");
            Engine.Later(() =>
            {
                user.authenticated = true;
                Debug.Log("PlayGames: signed in as " + user.userName);
                callback(true);
            });
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("PlayGames: report " + achievementID + " " + progress);
            Engine.Later(() =>
            {
                if (user.authenticated)
                {
                    double old;
                    achievements.TryGetValue(achievementID, out old);
                    achievements[achievementID] = Math.Max(old, progress);
                }
                callback(user.authenticated);
            });
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGames: achievements UI");
            Engine.Later(() => AchievementsUIShown = user.authenticated);
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public bool authenticated { get; internal set; }

        public string userName
        {
            // This is a fixed name, not the signed-in player's own.
            get { return authenticated ? "Local Player" : ""; }
        }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(this, callback);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                config.EnableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return config;
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    /// <summary>
    /// Each saved game is the file "SavedGame.NAME" beside the PlayerPrefs file; a new one reads empty.
    /// </summary>
    public class SavedGameClient
    {
        readonly ILocalUser user;

        internal SavedGameClient(ILocalUser user)
        {
            this.user = user;
        }

        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        static string FilePath(ISavedGameMetadata game)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            return Path.Combine(Application.persistentDataPath, "SavedGame." + game.Filename);
        }

        /// <summary>
        /// source is a GooglePlayGames.BasicApi.DataSource; that enum lives with the plugin files in
        /// src/, which this assembly cannot see.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, Enum source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("PlayGames: open saved game " + filename);
            Engine.Later(() =>
            {
                if (user.authenticated)
                {
                    callback(SavedGameRequestStatus.Success, new Metadata { Filename = filename });
                }
                else
                {
                    callback(SavedGameRequestStatus.AuthenticationError, null);
                }
            });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            Debug.Log("PlayGames: read saved game " + metadata.Filename);
            Engine.Later(() =>
            {
                string path = FilePath(metadata);
                completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
            });
        }

        /// <summary>
        /// updateForMetadata is ignored; the plugin applies its description and played time.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("PlayGames: write saved game " + metadata.Filename + " (" + updatedBinaryData.Length + " bytes)");
            Engine.Later(() =>
            {
                File.WriteAllBytes(FilePath(metadata), updatedBinaryData);
                callback(SavedGameRequestStatus.Success, metadata);
            });
        }
    }
}
