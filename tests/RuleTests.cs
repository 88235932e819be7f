// The rules that the jobs rest on, related cases grouped.
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Each test gets a fresh instance, and so an emptied engine state.
    /// </summary>
    public RuleTests() { Host.Reset(); }

    [Fact]
    public void NumberDoesNotFlashInLevelOneNorAfterARestartWhichIsThenCleared()
    {
        // Level "1" with restart 0 and level "3" with restart 1. In both cases the number keeps
        // the alpha 0 that Level.General gives it, and after 1.2 s restart is back to 0.
        foreach (var (level, restart) in new[] { ("1", 0), ("3", 1) })
        {
            PlayerPrefs.SetInt("restart", restart);
            Level.Load(level);
            Level.General();
            Host.Seconds(0.1);
            Assert.Equal(0, GameObject.Find("Number").GetComponent<tk2dTextMesh>().color.a);
            Host.Seconds(1.1);
            Assert.Equal(0, PlayerPrefs.GetInt("restart"));
        }
    }

    /// <summary>
    /// A cable on the given chains, pointing left and right.
    /// </summary>
    static CableChecker Cable(float x, float y, params int[] numbers) => Level.Piece<CableChecker>("Cable", x, y, numbers);

    [Fact]
    public void KickLeavesOtherChainsFadesTheFacingArmOfATriplePieceAndStopsAtBlockedDirections()
    {
        Level.Load("3");
        // A piece on chains 1 and 2 loses 1 and stays, and passes the kick on.
        CableChecker shared = Cable(20, 0, 1, 2), beyond = Cable(40, 0, 1);
        // A triple piece on two chains loses the arm facing the kick, and all arms when it goes.
        CableChecker triple = Cable(20, 100, 1, 2);
        // The arms are the triple piece's children, so they fade apart from the piece itself.
        triple.triple = true;
        triple.left = Level.Obj("Arm", parent: triple.transform).transform;
        triple.right = Level.Obj("Arm", parent: triple.transform).transform;
        triple.up = Level.Obj("Arm", parent: triple.transform).transform;
        triple.down = Level.Obj("Arm", parent: triple.transform).transform;
        // A blocked direction passes nothing on.
        CableChecker blocked = Cable(0, 200, 1), spared = Cable(20, 200, 1);
        // Right is blocked, so a kick on this cable should leave spared, 20 to its right,
        // untouched.
        blocked.blockTriplePieceFade = Level.Right;
        // Each kicked cable stands 20 left of shared, triple and blocked's neighbour, on rows y 0,
        // 100 and 200.
        CableChecker[] kicked = { Cable(0, 0, 1), Cable(0, 100, 1), blocked };
        Host.Frames(1);
        foreach (CableChecker cable in kicked)
            cable.Kick(1);
        Host.Seconds(0.4);
        // Kick(1) removed 1 from shared's list and left 2, so shared stays active. beyond, on
        // chain 1 only, went.
        Assert.Equal(new[] { 2 }, shared.deleteList);
        Assert.True(shared.gameObject.activeSelf);
        Assert.False(beyond.gameObject.activeSelf);
        // The kick came from the left, so only the left arm faded.
        Assert.False(triple.left.gameObject.activeSelf);
        Assert.True(triple.right.gameObject.activeSelf);
        Assert.True(spared.gameObject.activeSelf);
        // Kick(2) takes the triple piece's last chain, so the whole piece goes and its other arms
        // fade too.
        triple.Kick(2);
        Host.Seconds(0.4);
        Assert.False(triple.gameObject.activeSelf);
        Assert.True(triple.right.GetComponent<tk2dSprite>().color.a <= 0);
    }

    [Fact]
    public void TweenedBarStepsByItsPartCountOverTweensValue()
    {
        Level.Load("3");
        HookControl hook = Level.Hook(Level.General(), 100, 0, 3);
        hook.tweens = true;
        Host.Frames(1);
        hook.Go(null);
        Host.Frames(1);
        // With three parts and tweens on, the bar is at 2 after one frame, against 5 untweened in
        // BarRollsItsPartsAndGroupsIntoTheKillerThenClosesAndKicksTheChain.
        Assert.Equal(2, hook.movingPart.localPosition.x);
    }

    [Fact]
    public void WithNoLifeLeftTheLevelEndsAndReloadsAsARestart()
    {
        var (general, hook, lifes) = JobTests.Collision();
        // With no life left before the hit, 5 frames end the level with BarOpen. 75 frames later
        // "3" is loaded again, restart is 1, and General went with the old scene.
        lifes.lifes = 0;
        Host.Seconds(0.1);
        Assert.True(general.GetEnding());
        Assert.Equal("BarOpen", hook.hiderAnimator.clip);
        Host.Seconds(1.5);
        Assert.Equal("3", Application.loadedLevelName);
        Assert.Null(GameObject.Find("General"));
        Assert.Equal(1, PlayerPrefs.GetInt("restart"));
    }

    [Fact]
    public void AfterLevelFiftyTheEndingLoadsAndTheGameIsMarkedEnded()
    {
        Level.Load("50");
        General general = Level.General();
        Level.Obj("Hook", parent: general.hooksRoot);
        Host.Frames(1);
        general.StartCoroutine(general.RemoveOneHook());
        // After the last hook of level "50", 55 frames load "ending" and set ended to 1.
        Host.Seconds(1.1);
        Assert.Equal("ending", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("ended"));
    }

    /// <summary>
    /// Loads the level with one arrow and runs a frame, so its Start has run.
    /// </summary>
    static Arrows Arrow(string level, bool left)
    {
        Level.Load(level);
        var arrow = Level.Button<Arrows>();
        arrow.left = left;
        Host.Frames(1);
        return arrow;
    }

    [Fact]
    public void ArrowsWrapBetweenOneAndFiftyAndHideAtTheEndsUntilTheGameIsFinished()
    {
        PlayerPrefs.SetInt("current", 50);
        PlayerPrefs.SetInt("max", 50);
        // With current and max both 50, the arrows at either end are hidden. Once ended is 1,
        // right from 50 wraps to "1" and left from 1 wraps to "50".
        Assert.False(Arrow("50", false).gameObject.activeSelf);
        Assert.False(Arrow("1", true).gameObject.activeSelf);
        PlayerPrefs.SetInt("ended", 1);
        Arrow("50", false);
        Assert.Equal("1", Level.Press());
        Arrow("1", true);
        Assert.Equal("50", Level.Press());
    }
}
