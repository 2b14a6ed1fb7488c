using UnityEngine;

namespace Mahjong
{
    /// <summary>
    /// Pojedynczy cegielek planszy
    /// </summary>
    public class OneBrick
    {
        //obiekt na scenie, w symulacji null
        public GameObject gBrick;
        public int iID;
        //indeks w BrickSet
        public int iLP;
        public int iTyp;
        public int iPozX;
        public int iPozY;
        //żywi sąsiedzi w rzędzie, wolny gdy mniej niż 2
        public int iKoledzy;
        public bool isDead = false;
    }
}
