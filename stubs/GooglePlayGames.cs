// Stand-in for the Google Play Games plugin: sign-in always succeeds, and the cloud saves are
// slots kept in memory for as long as the process runs. ShowSelectSavedGameUI plays the player:
// it picks the first slot, or a new one when there is none and creating is allowed.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance;
        public static bool DebugLogEnabled;
        public ISavedGameClient SavedGame;

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            Instance = new PlayGamesPlatform();
            if (config.savedGames) Instance.SavedGame = new SavedGameClient();
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            // Calls back true at once, without any sign-in, unlike the plugin, where
            // authentication can fail or wait for the player.
            callback(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool savedGames;

        public class Builder
        {
            private PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                config.savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return config;
            }
        }
    }

    public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI }
    public enum SavedGameRequestStatus { Success, BadInputError }
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public string description;
        public TimeSpan playedTime;

        public class Builder
        {
            private SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedPlayedTime(TimeSpan time)
            {
                update.playedTime = time;
                return this;
            }

            public Builder WithUpdatedDescription(string description)
            {
                update.description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return update;
            }
        }
    }

    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string title, uint maxDisplay, bool allowCreate, bool allowDelete,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolution, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback);
        void CommitUpdate(ISavedGameMetadata game, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    public class Slot : ISavedGameMetadata
    {
        public string Filename { get; set; }
        public string Description { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
        public byte[] data = new byte[0];
    }

    public class SavedGameClient : ISavedGameClient
    {
        /// <summary>
        /// Slots are static, so every client in the process shares them, and they last only as long
        /// as the process, unlike the plugin's cloud saves.
        /// </summary>
        private static List<Slot> slots = new List<Slot>();

        private Slot Find(string filename)
        {
            return slots.Find(s => s.Filename == filename);
        }

        public void ShowSelectSavedGameUI(string title, uint maxDisplay, bool allowCreate, bool allowDelete,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            // Shows no UI and ignores title, maxDisplay and allowDelete. It picks the first slot,
            // or a new save0 slot that stays out of the list until
            // OpenWithAutomaticConflictResolution is called with that name.
            if (slots.Count > 0) callback(SelectUIStatus.SavedGameSelected, slots[0]);
            else if (allowCreate) callback(SelectUIStatus.SavedGameSelected, new Slot { Filename = "save0" });
            else callback(SelectUIStatus.UserClosedUI, null);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolution, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (Find(filename) == null) slots.Add(new Slot { Filename = filename });
            callback(SavedGameRequestStatus.Success, Find(filename));
        }

        public void ReadBinaryData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback)
        {
            callback(SavedGameRequestStatus.Success, Find(game.Filename).data);
        }

        public void CommitUpdate(ISavedGameMetadata game, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Slot slot = game == null ? null : Find(game.Filename);
            if (slot == null)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            slot.data = data;
            slot.Description = update.description;
            slot.TotalTimePlayed = update.playedTime;
            callback(SavedGameRequestStatus.Success, slot);
        }
    }
}
