/*
 * Connects the game to Google Play Games saved games. The constructor configures and activates the
 * platform and signs the user in; on success it sets Settings.GS.GPsuccess and opens the
 * saved-game picker. Choosing a save runs a callback chain of open, read and then
 * Settings.StatsLoadGPS, and keeps the save's metadata in Settings.sgm. SaveGame writes bytes back
 * against given metadata, and a successful write replaces Settings.sgm and shows a notice.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Mahjong
{
    public class GPS
    {
        public GPS()
        {
            // Saved games are enabled here; the later SavedGame calls depend on it.
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

            PlayGamesPlatform.InitializeInstance(config);

            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate the Google Play Games platform
            PlayGamesPlatform.Activate();

            // Sign-in is asynchronous: the lambda runs later, and the picker appears only after a
            // successful sign-in.
            Social.localUser.Authenticate(
            success =>
            {
                if (success)
                {
                    Debug.Log("zalogowano do googleplay");
                    Settings.GS.GPsuccess = true;
                    ShowSelectUI();
                }
                else
                {
                    Settings.GS.GPsuccess = false;
                }
            });
        }

        private void ShowSelectUI()
        {
            uint maxNumToDisplay = 5;
            bool allowCreateNew = true;
            bool allowDelete = true;

            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            // Shows at most five saves and lets the player create or delete entries; the choice
            // arrives in OnSavedGameSelected.
            savedGameClient.ShowSelectSavedGameUI("Select saved game",
                maxNumToDisplay,
                allowCreateNew,
                allowDelete,
                OnSavedGameSelected);
        }

        public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
        {
            // Cancelling or any other status does nothing.
            if (status == SelectUIStatus.SavedGameSelected)
            {
                // The chosen metadata is kept in Settings.sgm before the file is opened.
                Settings.sgm = game;
                OpenSavedGame(game.Filename);
            }
            else {
            }
        }

        public void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // The description embeds the local time of the save.
            builder = builder
                .WithUpdatedPlayedTime(totalPlaytime)
                .WithUpdatedDescription("Saved game at " + DateTime.Now);

            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            // Writes the bytes asynchronously; OnSavedGameWritten receives the outcome.
            savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
        }

        public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                Settings.sgm = game;
                UIhelper uih = new UIhelper();
                uih.ShowSomeInfo("Game Saved to Google Play Cloud");
            }
            else
            {
            }
        }

        private void OpenSavedGame(string filename)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            // When cached and cloud versions conflict, the one with the longest play time is kept
            // automatically; data may come from the cache or the network.
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
        }

        public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                // Only a successfully opened save is read; failures are ignored.
                LoadGameData(game);
            }
            else
            {
            }
        }

        /// <summary>
        /// Reads the lower left 1024x700 of the screen, or as much of it as the screen holds.
        /// </summary>
        public Texture2D getScreenshot()
        {
            // Create a 1024x700 texture screenshot
            Texture2D screenShot = new Texture2D(1024, 700);
            // Read screen contents into the texture
            screenShot.ReadPixels(new Rect(0, 0, Math.Min(Screen.width, 1024), Math.Min(Screen.height, 700)), 0, 0);
            // ReadPixels copies from the current render target into the texture's lower left
            // corner.
            return screenShot;
        }

        public void LoadGameData(ISavedGameMetadata game)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
        }

        public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                Debug.Log("Czytam statystki z googlePlay");
                // The raw bytes go to Settings.StatsLoadGPS, the last step of the load chain.
                Settings.StatsLoadGPS(data);
            }
            else
            {
            }
        }
    }
}
