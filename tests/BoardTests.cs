/*
 * xUnit tests of board building and play against the stub scene. The scene is a static list, and
 * Settings is static too, so the tests must run one at a time. Each test first resets one theme's
 * pattern objects through Theme. It then builds a board from a fixed level and seed, so the same
 * board comes out on every run. Its checks cover brick and scene counts, pair removal, hints,
 * covering and simulation.
 */
using System.Linq;
using Mahjong;
using UnityEngine;
using Xunit;

// testy dzielą scenę i Settings
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoardTests
{
    // scena jak w Unity: 36 wzorów cegielków z tagiem motywu, bez klonów z innych testów
    public static BricksDispatch Theme(int typ)
    {
        string tag = new BricksDispatch().GameTags[typ];
        // Clearing the tag first drops clones left by earlier tests, so a scene count under this
        // tag is 36 plus this test's own clones.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) UnityEngine.Object.Destroy(go);
        for (int i = 0; i < 36; i++) new GameObject(tag + i).tag = tag;
        return new BricksDispatch(typ);
    }

    [Fact]
    public void NewBoardHasEvenTypesAndSceneClones()
    {
        BricksDispatch bd = Theme(1);
        bd.CreateGame(6, 3, false);

        // poziom 6 ma tyle warstw co 5: 90 + 56 + 30 + 12 + 2
        Assert.Equal(190, bd.ItemsCount);
        Assert.Equal(190, bd.BrickSetCount);
        // Every type must occur an even number of times, so each brick has a partner to be removed
        // with.
        Assert.All(bd.BrickSet.GroupBy(b => b.iTyp), g => Assert.Equal(0, g.Count() % 2));
        Assert.All(bd.BrickSet, b => Assert.Equal("ch_brick", b.gBrick.tag));
        // Each of the 190 bricks has a clone under ch_brick, plus the 36 pattern objects.
        Assert.Equal(190 + 36, GameObject.FindGameObjectsWithTag("ch_brick").Length);
        Assert.True(bd.MovesCount > 0);
    }

    [Fact]
    public void CompareRemovesAFreePairOfOneTypeOnly()
    {
        BricksDispatch bd = Theme(0);
        bd.CreateGame(1, 1, false);
        OneBrick a = bd.ReturnBrick(bd.ReturnMovesArray[0]);
        OneBrick b = bd.ReturnBrick(bd.ReturnMovesArray[1]);
        OneBrick other = bd.ReturnBrick(bd.ReturnMovesArray[2]);
        // Picks a brick with two live neighbours whose type also has a free brick, so the failed
        // match below is due to blocking and not to type.
        OneBrick blocked = bd.BrickSet.First(x => x.iKoledzy == 2 && bd.BrickSet.Any(f => f.iKoledzy < 2 && f.iTyp == x.iTyp));
        OneBrick free = bd.BrickSet.First(f => f.iKoledzy < 2 && f.iTyp == blocked.iTyp);
        int koledzy = bd.BrickSet.Sum(x => x.iKoledzy);

        // inny typ albo cegielek z dwoma sąsiadami: nic się nie zmienia
        Assert.False(bd.CompareSelectedBricks(a, other));
        Assert.False(bd.CompareSelectedBricks(free, blocked));
        Assert.Equal(90, bd.BrickSetCount);
        Assert.Equal(koledzy, bd.BrickSet.Sum(x => x.iKoledzy));

        // The brick after a in BrickSet is expected to lose one live neighbour once a dies.
        OneBrick next = bd.BrickSet[a.iLP + 1];
        int nextKoledzy = next.iKoledzy;
        Assert.True(bd.CompareSelectedBricks(a, b));
        Assert.True(a.isDead && b.isDead);
        Assert.Equal(88, bd.BrickSetCount);
        Assert.Equal(nextKoledzy - 1, next.iKoledzy);
        // Only the first 2 * IsMoveOn entries are live hints; a's ID must not be among them.
        Assert.DoesNotContain(a.iID, bd.ReturnMovesArray.Take(2 * bd.IsMoveOn()));
    }

    [Fact]
    public void HintsNameFreePairsOnTop()
    {
        BricksDispatch bd = Theme(2);
        // Level 2 has two layers, 90 + 56 = 146 bricks, built without scene objects.
        bd.CreateGame(2, 7, true);
        int[] ruchy = bd.ReturnMovesArray;
        for (int i = 0; i < 2 * bd.MovesCount; i += 2)
        {
            OneBrick a = bd.ReturnBrick(ruchy[i]), b = bd.ReturnBrick(ruchy[i + 1]);
            Assert.Equal(a.iTyp, b.iTyp);
            Assert.True(a.iKoledzy < 2 && b.iKoledzy < 2 && bd.isItOnTop(a) && bd.isItOnTop(b));
        }
        Assert.Null(bd.ReturnBrick(-1));

        // cegielek 11 (x 1, y 1) leży pod pierwszym z drugiej warstwy, 90
        OneBrick under = bd.BrickSet[11], cover = bd.BrickSet[90];
        Assert.False(bd.isItOnTop(under));
        Assert.True(bd.isItOnTop(cover));
        cover.isDead = true;
        Assert.True(bd.isItOnTop(under));

        int t = under.iTyp, n = bd.BrickSet.Count(b => b.iTyp == t);
        // The expected values fit the type's item count halved with integer division: n + 1 items
        // still give n / 2 pairs, and n + 2 give n / 2 + 1.
        Assert.Equal(n / 2, bd.CountPairs(t));
        bd.AddPairItem(t);
        Assert.Equal(n / 2, bd.CountPairs(t));
        bd.AddPairItem(t);
        Assert.Equal(n / 2 + 1, bd.CountPairs(t));
    }

    [Fact]
    public void SimulationMakesNoSceneObjectsAndCountsBricksLeft()
    {
        BricksDispatch bd = Theme(3);
        bd.CreateGame(1, 1, true);
        // A simulated board adds no clones, so only the 36 patterns carry the tag.
        Assert.Equal(36, GameObject.FindGameObjectsWithTag("gr_brick").Length);
        Assert.All(bd.BrickSet, b => Assert.Null(b.gBrick));

        int left = bd.SimulateLevel(false);
        Assert.True(left > 0);
        // The returned count equals the bricks still in the set. With seed 1 the simulation stalls
        // with bricks left, while seed 37 clears this level.
        Assert.Equal(bd.BrickSetCount, left);
        Assert.Equal(0, bd.IsMoveOn());

        bd.CreateGame(1, 37, true);
        Assert.Equal(0, bd.SimulateLevel(false));
        Assert.All(bd.BrickSet, b => Assert.True(b.isDead));
    }

    [Fact]
    public void KillThemAllDestroysTheBoard()
    {
        BricksDispatch bd = Theme(1);
        bd.CreateGame(2, 1, false);
        bd.KillThemAll();
        Assert.Equal(36, GameObject.FindGameObjectsWithTag("ch_brick").Length);
        // The clones are gone from the scene, but the set count stays at 146, the size of the
        // level 2 board.
        Assert.Equal(146, bd.BrickSetCount);
    }

    [Fact]
    public void StartPlaysASeedThatTheSimulationClears()
    {
        Theme(2);
        GameStart gs = new GameObject("GameStart").AddComponent<GameStart>();
        gs.Theme = 2;
        gs.Level = 3;
        Settings.GS.GPsuccess = false;
        gs.Start();

        // GPsuccess comes from the sign-in that Start performs before building any board.
        Assert.True(Settings.GS.GPsuccess);
        // Level 3 has three layers: 90 + 56 + 30 = 176.
        Assert.Equal(176, gs.bd.ItemsCount);
        Assert.All(gs.bd.BrickSet, b => Assert.NotNull(b.gBrick));
        // The same seed rebuilds the same board, so simulating it again must clear it.
        gs.bd.CreateGame(3, gs.Seed, true);
        Assert.Equal(0, gs.bd.SimulateLevel(false));
    }
}
