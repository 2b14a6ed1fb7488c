/*
 * Holds the bricks of one board and works out which pairs can still be removed. The constructor
 * picks the scene objects tagged for a theme. CreateGame has LevelConstructor build the bricks and
 * per-type counters, then IsMoveOn scans for free pairs, keeping them in sparowane and their ids
 * in ruchy. CompareSelectedBricks removes a matching pair, updates the neighbour counters and
 * rescans through RemovePair. SimulateLevel repeats this by itself to test whether the board can
 * be cleared. CreateGame must run before any query, because the arrays and counts it sets are what
 * each scan reads.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Mahjong
{
    /// <summary>
    /// Klasa sluząca do zarządzania zasobami gry. Tu będą tworzone poszczególne mahjonigi
    /// </summary>
    public class BricksDispatch
    {
        //cegielki
        public OneBrick[] BrickSet = new OneBrick[200];
        public static int InitCount = 0;
        [UnityEngine.SerializeField]
        public string[] GameTags = new string[] { "az_brick", "ch_brick", "eg_brick", "gr_brick" };

        public GameObject[] ParentBricks;

        private int init_count = 0;
        private int moves_count = 0;
        /// <summary>
        /// Static, so the last constructed instance sets the value ParentsCount returns for every
        /// instance.
        /// </summary>
        private static int type_count = 0;
        private int selected_theme;
        private int used_parents;

        /// <summary>
        /// Ids of the bricks found by the latest IsMoveOn, two per free pair, in the same order as
        /// sparowane; only the leading entries are rewritten on each scan.
        /// </summary>
        private int[] ruchy = new int[199];
        /// <summary>
        /// Per-type counter checked by SzukajPary; CreateGame swaps in the LevelConstructor array,
        /// so later changes through AddPairItem and RemovePair land in that same array.
        /// </summary>
        private int[] pary = new int[199];

        /// <summary>
        /// Free bricks from the latest scan, laid out so that entries i and i + 1 share a type.
        /// </summary>
        private List<OneBrick> sparowane = new List<OneBrick>();

        public BricksDispatch()
        {
        }

        /// <summary>
        /// glówna klasa uruchamiająca plansze - udostępnia inne funkcje
        /// i przechowuje informacje o przemieszczeniach na planszy
        /// </summary>
        public BricksDispatch(int typ)
        {
            // typ indexes GameTags, so it must be 0 to 3; the matching tagged scene objects become
            // the parents the level is built from.
            ParentBricks = GameObject.FindGameObjectsWithTag(GameTags[typ]);
            selected_theme = typ;
            type_count = ParentBricks.Length;
   
            InitCount++;
            if(Settings.DebugON) Debug.Log(ToString() + " Initialization no: " + InitCount.ToString());
        }
        
        /// <summary>
        /// Ilość obiektóœ, typów i ruchomych ciegielków
        /// </summary>
        public int ItemsCount { get { 
            return init_count;
        } }
         
        public int ParentsCount { get { 
            return type_count;
        } }

        public int MovesCount { get { 
            return moves_count;
        } } 

        public string Current_Tag { get { 
            return GameTags[selected_theme];
        } } 

        public int[] ReturnMovesArray
        {
            get { return ruchy; }
        } 

        public int BrickSetCount {
            get{
                int result = 0;
                for (int i = 0; i < init_count; i++)
                    if(!BrickSet[i].isDead) result++;
                return result;
            }
        }
        
        /// <summary>
        /// Wygenerowanie planszy do gry oraz testowe liczenie ruchów
        /// </summary>
        public void CreateGame(int level, int seed, bool simulation)
        {
            LevelConstructor lc = new LevelConstructor(this.ParentBricks, seed);
            BrickSet = lc.CreateLevel(level, simulation);

            init_count = lc.ItemsShowCount;
            pary = lc.pary;
            used_parents = lc.TypesUsed;
            
            if(Settings.DebugON) Debug.Log(ToString() + "Game Start, count: " + init_count);
            sparowane.Clear();
            moves_count = IsMoveOn();
        }

        public void AddPairItem(int typ)
        {
            pary[typ]+=1;
        }

        /// <summary>
        /// sprawdza odpowiednik dla obieku, dodatkowo aktualizuje tablicę ruchy i listę sparowanych
        /// </summary>
        public int IsMoveOn()
        {
            // SzukajPary yields either two free bricks of a type or null, so sprw grows by whole
            // pairs. Example: if types 0 and 2 each have a free pair, sprw holds four bricks,
            // ruchy gets four ids and the method returns 2.
            var sprw = new List<OneBrick>();
            int nieparzyste;
            int lb = 0;
            for (int i = 0; i < used_parents; i++)
            {
                List<OneBrick> para = SzukajPary(i);
                if (para != null) sprw.AddRange(para);
            }
            foreach (OneBrick br in sprw)
            {
                ruchy[lb] = br.iID;
                lb++;
            }
            sparowane = sprw;
            return Math.DivRem(sprw.Count, 2, out nieparzyste);
        }

        /// <summary>
        /// Szukam ruchu dla cegielka
        /// </summary>
        private List<OneBrick> SzukajPary(int typp)
        {
            int licznik = 0;
            var SpB = new List<OneBrick>();
            if (pary[typp] > 0)
            {
                for (int i = 0; i < init_count; i++)
                {
                    // A brick qualifies when it is alive, of this type, its iKoledzy counter is
                    // below two and no live brick lies above it; licznik stops the search at two.
                    if (!BrickSet[i].isDead && BrickSet[i].iTyp == typp && licznik < 2 && BrickSet[i].iKoledzy < 2 && isItOnTop(BrickSet[i]))
                    {
                        SpB.Add(BrickSet[i]);
                        licznik++;
                    }
                }
                // A single free brick of a type gives no move, so it is treated the same as none.
                if (licznik > 1) return SpB; else return null;
            }
            else return null;

        }

        /// <summary>
        /// Symulacja ruchu dla każdej pary
        /// </summary>
        public int SimulateLevel(bool realgame)
        {
            int it = BrickSetCount;
            bool limit = false;
            while (BrickSetCount > 0)
            {
                if (sparowane.Count < 2 || limit) break;
                // Each successful comparison calls RemovePair, which rescans and replaces
                // sparowane, so the loop goes on over the refreshed list.
                for (int i = 0; i < sparowane.Count; i = i + 2)
                {
                    if (CompareSelectedBricks(sparowane[i], sparowane[i + 1])) it = it - 2;
                    else
                    {
                        if(Settings.DebugON) Debug.Log(ToString() + "Coś poszło nie tak: " + i.ToString() + " " + sparowane[i].iTyp.ToString() + "|" + sparowane[i + 1].iTyp.ToString());
                        limit = true;
                    }
                }
                IsMoveOn();
            }
            if(Settings.DebugON) Debug.Log(ToString() + "BrickSet count: " + BrickSetCount + " bcc: " + it.ToString());
            // Returns the live bricks left; zero means the simulated play cleared the board.
            return BrickSetCount;
        }

        private void RemovePair(int types)
        {
            // Two bricks of the type have left the board, so the counter drops by two before the
            // rescan.
            pary[types] -= 2;
            IsMoveOn();
        }

        public int CountPairs(int index)
        {
            int lb = 0;
            return Math.DivRem(pary[index], 2, out lb);
        }
           
        /// <summary>
        /// Sprawdzenie czy klocek jest na wierzchu cegielków
        /// </summary>
        public bool isItOnTop(OneBrick br)
        {
            OneBrick[] sprw = new OneBrick[5];
            int liczba = 0;
            for (int i = 0; i < init_count; i++)
            {
                if (!BrickSet[i].isDead && BrickSet[i].iPozX == br.iPozX && BrickSet[i].iPozY == br.iPozY)
                {
                    sprw[liczba] = BrickSet[i];
                    liczba++;
                }
            }
            // Live bricks at br's position are gathered in array order, so the highest index
            // counts as on top: if indices 4, 9 and 12 share a spot, only 12 is. br must itself be
            // live, and a spot may hold at most five live bricks.
            return br == sprw[liczba - 1];
        }

        /// <summary>
        /// zwraca obiekt cgielka
        /// </summary>
        public OneBrick ReturnBrick(int id)
        {
            if(Settings.DebugON) Debug.Log(ToString() + " Szukam id: " + id.ToString());
            try
            {
                // Array.Find returns null when no id matches; a null slot reached before a match
                // throws inside the delegate, which is caught below and also gives null.
                return Array.Find(BrickSet, delegate(OneBrick b) { return b.iID == id; });
            }
            catch (NullReferenceException e)
            {
                if(Settings.DebugON) Debug.Log("ReturnBrick null eerror [p:" + id.ToString() + "]\r\n" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Comparing of two selecting blocks
        /// </summary>
        public bool CompareSelectedBricks(OneBrick bSelected0, OneBrick bSelected1)
        {
            int stop = 0;
                int p0 = bSelected0.iLP;
                int p1 = bSelected1.iLP;

                // A brick is playable only while its iKoledzy counter is below two; stop counts
                // how many of the two pass.
                if (bSelected0.iKoledzy < 2) stop++;
                if (bSelected1.iKoledzy < 2) stop++;
                // iLP is used as the index into BrickSet, and the bounds checks keep neighbours
                // within 0 to init_count - 1. Example: removing bricks 5 and 6 lowers the counters
                // of slots 4, 6, 5 and 7.
                if (bSelected0.iTyp == bSelected1.iTyp && stop == 2)
                {
                    //odejmowanie licznika koledzów dla uwolnionych klocków
                    if (p0 - 1 >= 0) BrickSet[p0 - 1].iKoledzy--;
                    if (p0 + 1 < init_count) BrickSet[p0 + 1].iKoledzy--;
                    if (p1 - 1 >= 0) BrickSet[p1 - 1].iKoledzy--;
                    if (p1 + 1 < init_count) BrickSet[p1 + 1].iKoledzy--;

                    // Dead bricks drop out of every later scan and count; their GameObjects stay
                    // until KillThemAll.
                    BrickSet[p0].isDead = true;
                    BrickSet[p1].isDead = true;
                    RemovePair(bSelected0.iTyp);
                    if(Settings.DebugON) Debug.Log(ToString() + "Compare bricks: stop= " + stop.ToString());
                    return true;
                }
                if(Settings.DebugON) Debug.Log(ToString() + "Compare bricks: stop= " + stop.ToString());
                return false;
        }

        /// <summary>
        /// Usunięcie klockĂłw z sceny :P
        /// </summary>
        public void KillThemAll()
        {
            for (int i = 0; i < init_count; i++)
            {
                // Destroys only the scene objects; the brick data stays in BrickSet.
                UnityEngine.Object.Destroy(BrickSet[i].gBrick);
            }
        }
      
    }
}
