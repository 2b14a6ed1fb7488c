using System;
using UnityEngine;

namespace Mahjong
{
    /// <summary>
    /// Buduje plansze: warstwy cegielków i ich typy, jeden seed daje jedną plansze
    /// </summary>
    public class LevelConstructor
    {
        public int ItemsShowCount = 0;
        public int TypesUsed = 0;
        public int[] pary;

        private GameObject[] parents;
        private System.Random rnd;

        public LevelConstructor(GameObject[] parents, int seed)
        {
            this.parents = parents;
            rnd = new System.Random(seed);
            pary = new int[parents.Length];
        }

        /// <summary>
        /// Warstwa za warstwą, rząd za rzędem, od lewej; każda warstwa jest mniejsza
        /// o jeden cegielek z każdej strony od tej pod nią
        /// </summary>
        public OneBrick[] CreateLevel(int level, bool simulation)
        {
            int warstwy = Math.Min(level, 5);
            for (int w = 0; w < warstwy; w++) ItemsShowCount += (10 - 2 * w) * (9 - 2 * w);
            TypesUsed = Math.Min(parents.Length, ItemsShowCount / 2);

            // pary biorą typy po kolei, potem seed tasuje je po miejscach
            int[] typy = new int[ItemsShowCount];
            for (int i = 0; i < ItemsShowCount; i++) typy[i] = i / 2 % TypesUsed;
            for (int i = ItemsShowCount - 1; i > 0; i--)
            {
                int j = rnd.Next(i + 1);
                int t = typy[i];
                typy[i] = typy[j];
                typy[j] = t;
            }

            OneBrick[] bricks = new OneBrick[ItemsShowCount];
            int lp = 0;
            for (int w = 0; w < warstwy; w++)
                for (int y = w; y < 9 - w; y++)
                    for (int x = w; x < 10 - w; x++)
                    {
                        OneBrick br = new OneBrick();
                        br.iID = lp;
                        br.iLP = lp;
                        br.iTyp = typy[lp];
                        br.iPozX = x;
                        br.iPozY = y;
                        br.iKoledzy = (x > w ? 1 : 0) + (x < 9 - w ? 1 : 0);
                        if (!simulation) br.gBrick = UnityEngine.Object.Instantiate(parents[br.iTyp], new Vector3(x, y, w), Quaternion.identity);
                        pary[br.iTyp]++;
                        bricks[lp++] = br;
                    }
            return bricks;
        }
    }
}
