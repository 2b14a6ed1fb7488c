using GooglePlayGames.BasicApi.SavedGame;

namespace Mahjong
{
    /// <summary>
    /// Ustawienia i statystyki gracza
    /// </summary>
    public class Settings
    {
        public static bool DebugON = false;
        public static Settings GS = new Settings();
        //wybrany zapis w chmurze
        public static ISavedGameMetadata sgm;

        public bool GPsuccess = false;
        //statystyki to bajty zapisu z googleplay
        public byte[] Stats = new byte[0];

        public static void StatsLoadGPS(byte[] data)
        {
            GS.Stats = data;
        }
    }
}
