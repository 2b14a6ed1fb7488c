// Gra w roli Unity: wczytuje scenę z cegielkami, dodaje GameStart, ustawia go jak inspektor
// (THEME LEVEL SEED z linii poleceń), woła Start i pokazuje plansze.
using System;
using Mahjong;
using UnityEngine;

class Program
{
    static void Main(string[] args)
    {
        // scena: 36 wzorów cegielków dla każdego tagu
        foreach (string tag in new BricksDispatch().GameTags)
            for (int i = 0; i < 36; i++)
                new GameObject(tag + i).tag = tag;

        GameStart gs = new GameObject("GameStart").AddComponent<GameStart>();
        gs.Theme = int.Parse(args[0]);
        gs.Level = int.Parse(args[1]);
        gs.Seed = int.Parse(args[2]);
        gs.Start();

        // typ cegielka na wierzchu w każdym miejscu, rząd w linii
        BricksDispatch bd = gs.bd;
        for (int y = 0; y < 9; y++)
        {
            string row = "";
            for (int x = 0; x < 10; x++)
            {
                OneBrick top = null;
                for (int i = 0; i < bd.ItemsCount; i++)
                    if (bd.BrickSet[i].iPozX == x && bd.BrickSet[i].iPozY == y && !bd.BrickSet[i].isDead) top = bd.BrickSet[i];
                row += top == null ? "  ." : string.Format("{0,3}", top.iTyp);
            }
            Console.WriteLine(row);
        }
        Console.WriteLine(bd.Current_Tag + " seed: " + gs.Seed + " items: " + bd.ItemsCount + " moves: " + bd.MovesCount + " GPsuccess: " + Settings.GS.GPsuccess);
    }
}
