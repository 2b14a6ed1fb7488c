/*
 * Tests of GPS sign-in, saving and screenshots against the Google Play stub. The stub's slots are
 * static, so whatever one GPS instance commits is what the next instance selects and loads when it
 * signs in.
 */
using System;
using System.IO;
using GooglePlayGames.BasicApi.SavedGame;
using Mahjong;
using Xunit;

public class GPSTests
{
    [Fact]
    public void SignInSetsGPsuccess()
    {
        Settings.GS.GPsuccess = false;
        new GPS();
        Assert.True(Settings.GS.GPsuccess);
    }

    [Fact]
    public void SignInPicksSlotAndLoadsItsBytes()
    {
        GPS gps = new GPS();
        byte[] bytes = { 1, 2, 3 };
        // Settings.sgm is the slot picked at sign-in. The save goes there, and clearing Stats and
        // sgm afterwards shows that the next sign-in restores both from that slot.
        gps.SaveGame(Settings.sgm, bytes, TimeSpan.FromMinutes(5));
        Settings.GS.Stats = null;
        Settings.sgm = null;

        gps = new GPS();
        Assert.Equal(bytes, Settings.GS.Stats);
        Assert.Equal(TimeSpan.FromMinutes(5), Settings.sgm.TotalTimePlayed);

        // nieudany odczyt zostawia statystyki
        gps.OnSavedGameDataRead(SavedGameRequestStatus.BadInputError, new byte[] { 9 });
        Assert.Equal(bytes, Settings.GS.Stats);
    }

    [Fact]
    public void SaveGameCommitsToTheChosenSlot()
    {
        GPS gps = new GPS();
        ISavedGameMetadata slot = Settings.sgm;
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            gps.SaveGame(slot, new byte[] { 7 }, TimeSpan.FromSeconds(42));
            Assert.Contains("Game Saved to Google Play Cloud", log.ToString());
            Assert.Equal(slot.Filename, Settings.sgm.Filename);
            Assert.StartsWith("Saved game at ", Settings.sgm.Description);
            Assert.Equal(TimeSpan.FromSeconds(42), Settings.sgm.TotalTimePlayed);

            // bez zapisu nic nie trafia do chmury
            log.GetStringBuilder().Clear();
            // With no slot nothing is committed and nothing is logged.
            gps.SaveGame(null, new byte[] { 8 }, TimeSpan.FromSeconds(43));
            Assert.Equal("", log.ToString());
        }
        finally
        {
            Console.SetOut(stdout);
        }
        // A fresh sign-in loads the bytes from the last real commit, 7, not the 8 sent without a
        // slot.
        new GPS();
        Assert.Equal(new byte[] { 7 }, Settings.GS.Stats);
    }

    [Fact]
    public void ScreenshotIs1024By700()
    {
        // With the default 1024 by 768 screen the screenshot texture is 1024 by 700.
        UnityEngine.Texture2D shot = new GPS().getScreenshot();
        Assert.Equal(1024, shot.width);
        Assert.Equal(700, shot.height);

        // a narrow screen reads all of its width, a wide one no more than the texture
        UnityEngine.Screen.width = 720;
        Assert.Equal(700, new GPS().getScreenshot().read.height);
        UnityEngine.Screen.width = 2048;
        Assert.Equal(1024, new GPS().getScreenshot().read.width);
        // Screen is static and shared by all tests, so its width is put back.
        UnityEngine.Screen.width = 1024;
    }
}
