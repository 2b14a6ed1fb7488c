/*
 * Signs in through GPS, then raises Seed by one and builds a simulated board until SimulateLevel
 * leaves no bricks. That seed is then rebuilt with scene objects, so Seed ends as the seed in
 * play.
 */
using UnityEngine;

namespace Mahjong
{
    /// <summary>
    /// Start gry: logowanie, potem plansza z seedem, który symulacja wyczyściła
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        public int Theme = 0;
        public int Level = 1;
        public int Seed = 0;

        public GPS gps;
        public BricksDispatch bd;

        public void Start()
        {
            gps = new GPS();
            bd = new BricksDispatch(Theme);
            do
            {
                Seed++;
                bd.CreateGame(Level, Seed, true);
            }
            while (bd.SimulateLevel(false) != 0);
            bd.CreateGame(Level, Seed, false);
        }
    }
}
