// Test helper for the board: starts a level as the player does or a small board written in the
// test, drags squares and lists the fruit on the board.
using System.Collections.Generic;
using System.Linq;
using FruitGarden;
using UnityEngine;

public static class Board
{
    /// <summary>
    /// A returning player starts the level from the level list, gift box closed unopened; the
    /// random pieces are seeded so each level's board is the same every run.
    /// </summary>
    public static void Play(int level, int seed = 1)
    {
        Scene.Reset();
        Random.InitState(seed);
        Scene.LevelList(level);
        if (level > 1) Scene.Click("Levels/Level" + level + "/level");
        Scene.Click("GiftPage(Clone)/Frame/Button-Close");
    }

    /// <summary>
    /// Starts a board written as rows split by '|', cells by ' ', a cell's pieces by '+', a piece
    /// as id.color or id.color.hp; goals as id.color:count.
    /// </summary>
    public static void Start(string rows, string goals, int level = 3, int[] stars = null)
    {
        Scene.Load("HomePage", level);
        stars = stars ?? new[] { 10, 20, 1000 };
        var data = new LevelData
        {
            level = level, colorLimit = 4, genList = new List<GenData>(),
            star1 = stars[0], star2 = stars[1], star3 = stars[2],
            targetList = goals.Split(' ').Select(g => new TargetData
                { itemData = Piece(g.Split(':')[0]), count = int.Parse(g.Split(':')[1]) }).ToList(),
            board = rows.Split('|').Select(r => r.Split(' ').Select(c => c.Split('+').Select(Piece).ToList()).ToList()).ToList(),
        };
        LevelManager.Instance.StartGame(data);
        Host.Run(0.1f);
    }

    static BaseItemData Piece(string text)
    {
        int[] v = text.Split('.').Select(int.Parse).ToArray();
        return new BaseItemData(v[0], v[1], v.Length > 2 ? v[2] : 1);
    }

    public static Square At(int row, int col) { return LevelManager.Instance.GetSquare(row, col); }

    /// <summary>A finger drag on the square toward (dx, dy) on the screen, then the given seconds.</summary>
    public static void Drag(int row, int col, float dx, float dy, float run = 6)
    {
        Host.Drag(Host.Find("Board/Square_" + row + "_" + col), new Vector2(dx, dy));
        Host.Run(run);
    }

    /// <summary>A hit on the square, as every clear gives it, then the given seconds.</summary>
    public static void Hit(int row, int col, float run = 1)
    {
        At(row, col).OnInternalCrash(CrashType.NORMAL);
        Host.Run(run);
    }

    /// <summary>(row, col, colour) of every fruit on the board.</summary>
    public static List<(int row, int col, int color)> Fruit()
    {
        return LevelManager.Instance.GetAllSquares().Where(s => s.MiddleItem is MatchItem)
            .Select(s => (s.row, s.col, s.MiddleItem.color)).ToList();
    }
}
