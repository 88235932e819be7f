// One test for each job in shared/JOBS.md, driven from its start through the scripts.
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the scripts through Host frames and presses, then reads what they left on
/// objects, in PlayerPrefs and in the sound list.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from an empty scene at frame
    /// 0 with no PlayerPrefs, held keys, quit request or sounds.
    /// </summary>
    public JobTests() { Host.Reset(); }

    /// <summary>
    /// Builds the menu's start button at (x, 0) with an inactive fader2 prefab. The caller must
    /// load a level with a camera first.
    /// </summary>
    internal static StartGame Menu(float x)
    {
        GameObject fader = Level.Obj("Fader2");
        fader.SetActive(false);
        fader.AddComponent<fader2>();
        var start = Level.Button<StartGame>(x);
        start.faderPrefab = fader.transform;
        return start;
    }

    [Fact]
    public void LevelStartSavesTheLevelFlashesItsNumberAndLetsPressesThroughFromHalfway()
    {
        PlayerPrefs.SetInt("max", 2);
        PlayerPrefs.SetInt("restart", 0);
        Level.Load("3");
        Level.General();
        // A plain target under the cover, with an 18 box at the origin and no behaviour. Only its
        // name tells the ray's hit apart from the cover.
        Level.Obj("Button", size: 18);
        // No frame has run yet when these are read. Max 2 has been raised to the loaded level 3.
        Assert.Equal(3, PlayerPrefs.GetInt("current"));
        Assert.Equal(3, PlayerPrefs.GetInt("max"));
        Host.Seconds(0.1);
        var number = GameObject.Find("Number").GetComponent<tk2dTextMesh>();
        Assert.Equal("3", number.text);
        Assert.True(number.color.a > 0.5f);
        // 0.1 + 1.54 seconds is 5 + 77 = 82 frames.
        Host.Seconds(1.54);
        // At 82 frames the cover still takes the press; one frame later the ray reaches the button
        // beneath it.
        Assert.Equal("Fader", Host.Press(0, 0).name);
        Host.Frames(1);
        Assert.Equal("Button", Host.Press(0, 0).name);
    }

    [Fact]
    public void SignalRunsAlongCablesSwitchesAndAntennaGroupsToTheHook()
    {
        Level.Load("3");
        General general = Level.General();
        Level.Piece<StartSignal>("Starter", 0, 0, 1);
        Level.Piece<CableChecker>("Cable", 20, 0, 1);
        // Pointing down as well sends the signal to the moving piece at (40, -30) below the
        // switch, besides along the cable.
        Level.Piece<Switch>("Switch", 40, 0, 1).raycastDirection = new[] { Level.Right, Level.Left, new Vector3(0, -1, 0) };
        Level.Piece<CableChecker>("Cable", 60, 0, 1);
        // A moving piece below the switch and one left of the second antenna.
        HookMove[] moving =
        {
            Level.Obj("Moving", 40, -30, size: 18).AddComponent<HookMove>(), Level.Obj("Moving", 60, -100, size: 18).AddComponent<HookMove>(),
        };
        // Only the upper antenna at (80, 0) has a cable leading to it. The lower one at (80,
        // -100), in the same group, is expected to play too and carry the signal to the cable and
        // the hook at y -100.
        Transform group = Level.Obj("Antennas").AddComponent<AntenasControl>().transform;
        Antena[] antennas = { Level.Piece<Antena>("Antena", 80, 0, 1), Level.Piece<Antena>("Antena", 80, -100, 1) };
        foreach (Antena antenna in antennas)
        {
            antenna.transform.parent = group;
            // The animator is set after Piece so the test can read whether each antenna played.
            antenna.animat = antenna.gameObject.AddComponent<tk2dSpriteAnimator>();
        }
        Level.Piece<CableChecker>("Cable", 100, -100, 1);
        HookControl hook = Level.Hook(general, 120, -100, 1);
        // 60 frames pass before the press, as in every test here that presses after Level.General.
        Host.Seconds(1.2);
        Host.Press(0, 0);
        Assert.All(antennas, antenna => Assert.True(antenna.animat.playing));
        Assert.All(moving, piece => Assert.True(piece.go));
        Assert.Equal("BarOpen", hook.hiderAnimator.clip);
    }

    [Fact]
    public void SwitchTurnsAQuarterClockwiseUnlessTheLevelIsEnding()
    {
        Level.Load("3");
        General general = Level.General();
        var turn = Level.Piece<Switch>("Switch", 40, 0, 1);
        Host.Seconds(1.2);
        // The press turns right (1, 0) into down (0, -1) and the sprite to -90 degrees.
        Host.Press(40, 0);
        Assert.Equal(new Vector3(0, -1, 0), turn.raycastDirection[0]);
        Assert.Equal(-90, turn.transform.eulerAngles.z);
        // Once Ending(true) is called, a further press leaves the switch as it is.
        general.Ending(true);
        Host.Press(40, 0);
        Assert.Equal(new Vector3(0, -1, 0), turn.raycastDirection[0]);
    }

    [Fact]
    public void BarRollsItsPartsAndGroupsIntoTheKillerThenClosesAndKicksTheChain()
    {
        Level.Load("3");
        General general = Level.General();
        var cable = Level.Piece<CableChecker>("Cable", 80, 0, 1);
        HookControl hook = Level.Hook(general, 100, 0, 1);
        // A group two levels below the bar, 20 behind the single part from Level.Hook. The whole
        // group is expected to go inactive at once.
        GameObject group = Level.Obj("Group", -20, 0, hook.movingPart);
        GameObject inner = Level.Obj("Inner", parent: group.transform);
        Level.Obj("Part", 0, 0, inner.transform, "HookPart", 4);
        Level.Obj("Part", -5, 0, inner.transform, "HookPart", 4);
        hook.tit = Level.Obj("Title").AddComponent<title>();
        new GameObject("MasterAudio").AddComponent<AudioControl>();
        // One frame first lets every behaviour's Start run, since Host sends Start at the top of a
        // frame, before Go is called.
        Host.Frames(1);
        hook.Go(cable.gameObject);
        Host.Frames(1);
        // After one frame the bar has moved to x 5.
        Assert.Equal(5, hook.movingPart.localPosition.x);
        // 0.8 seconds is 40 frames, enough for the bar to roll its parts out and close.
        Host.Seconds(0.8);
        Assert.False(group.activeSelf);
        // Child 0 is the part that Level.Hook made first.
        Assert.False(hook.movingPart.GetChild(0).gameObject.activeSelf);
        Assert.Equal("BarClose", hook.hiderAnimator.clip);
        Assert.True(hook.hiderAnimator.GetComponent<tk2dSprite>().color.a <= 0);
        Assert.True(hook.tit.GetComponent<tk2dSprite>().color.a <= 0);
        // The cable is on chain 1, which is the hook's deleteNumber, so closing fades it out.
        Assert.False(cable.gameObject.activeSelf);
        // "roll" is asked for first and is stopped by the end; "rollend" comes after it.
        Assert.Equal(new[] { "roll", "rollend" }, MasterAudio.Sounds.Select(s => s.name));
        Assert.True(MasterAudio.Sounds[0].stopped);
    }

    [Fact]
    public void KickFadesOutEveryPieceOfTheChain()
    {
        Level.Load("3");
        Level.General();
        // The row runs cable, switch, cable, grouped antenna and start signal, 20 apart, all on
        // chain 1.
        var first = Level.Piece<CableChecker>("Cable", 0, 0, 1);
        Transform group = Level.Obj("Antennas").AddComponent<AntenasControl>().transform;
        var antenna = Level.Piece<Antena>("Antena", 60, 0, 1);
        antenna.transform.parent = group;
        MonoBehaviour[] chain =
        {
            first, Level.Piece<Switch>("Switch", 20, 0, 1), Level.Piece<CableChecker>("Cable", 40, 0, 1),
            antenna, Level.Piece<StartSignal>("Starter", 80, 0, 1),
        };
        Host.Frames(1);
        // One Kick(1) on the first cable is expected to pass through every kind of piece, leaving
        // all of them inactive after 20 frames.
        first.Kick(1);
        Host.Seconds(0.4);
        Assert.All(chain, piece => Assert.False(piece.gameObject.activeSelf));
    }

    [Fact]
    public void LastHookFadesTheScreenAndLoadsTheNextLevel()
    {
        Level.Load("3");
        General general = Level.General();
        // Two bare objects under hooksRoot count as hooks; nothing else about them is read.
        Level.Obj("Hook", parent: general.hooksRoot);
        Level.Obj("Hook", parent: general.hooksRoot);
        Host.Seconds(1.2);
        general.StartCoroutine(general.RemoveOneHook());
        Host.Seconds(1.2);
        general.StartCoroutine(general.RemoveOneHook());
        // After the second removal, 45 frames bring the cover fully in while level "3" is still
        // loaded.
        Host.Seconds(0.9);
        Assert.True(GameObject.Find("Fader").GetComponent<tk2dSprite>().color.a >= 1);
        Assert.Equal("3", Application.loadedLevelName);
        // 10 more frames load level "4".
        Host.Seconds(0.2);
        Assert.Equal("4", Application.loadedLevelName);
        // Single: the first removal plays nothing, and the last one plays "levelFinished".
        Assert.Equal("levelFinished", MasterAudio.Sounds.Single().name);
    }

    internal static (General, HookControl, lifesControl) Collision()
    {
        // The bar's part sits at world (100, -40). The wall's trigger edge at (120, -40) spans x
        // 117 to 123, between the part and the killer at (140, -40), so the rolling part meets the
        // edge first.
        Level.Load("3");
        General general = Level.General();
        // Three life transforms, so a test can see which one is hidden.
        var lifes = Level.Obj("Lifes").AddComponent<lifesControl>();
        lifes.life1 = Level.Obj("Life", parent: lifes.transform).transform;
        lifes.life2 = Level.Obj("Life", parent: lifes.transform).transform;
        lifes.life3 = Level.Obj("Life", parent: lifes.transform).transform;
        HookControl hook = Level.Hook(general, 100, 0, 1);
        GameObject edge = Level.Obj("Edge", 0, 0, Level.Obj("Wall", 120, -40).transform, size: 6);
        edge.GetComponent<BoxCollider>().isTrigger = true;
        edge.AddComponent<PartCollision>();
        Host.Seconds(1.2);
        // Go(null) starts the bar with no piece passed in.
        hook.Go(null);
        return (general, hook, lifes);
    }

    [Fact]
    public void CollisionStopsTheBarTakesALifeAndRewindsIt()
    {
        var (general, hook, lifes) = Collision();
        // After 5 frames a life has been taken and the start is blocked.
        Host.Seconds(0.1);
        Assert.Equal(2, lifes.GetLife());
        Assert.True(general.IsBBlocked());
        // 25 frames later life2 is hidden, the bar is back at 0 with the BarBack clip, and the
        // start is free again.
        Host.Seconds(0.5);
        Assert.False(lifes.life2.gameObject.activeSelf);
        Assert.True(lifes.life3.gameObject.activeSelf);
        Assert.Equal(0, hook.movingPart.localPosition.x);
        Assert.Equal("BarBack", hook.hiderAnimator.clip);
        Assert.False(general.IsBBlocked());
        Assert.False(general.GetFault());
    }

    [Fact]
    public void RollingBarBlocksTheStartFromLevelFortyUntilItIsDone()
    {
        // levelsOff 1 is what the level 40 intro leaves once played, as
        // LevelFortyIntroPlaysOnceThenSnapsToPlace checks. No intro panel is built here.
        PlayerPrefs.SetInt("levelsOff", 1);
        Level.Load("40");
        var starter = Level.Piece<StartSignal>("Starter", 0, 0, 1);
        // The starter's sprite is BS's button, so blocking greys it to red 0.5.
        General general = Level.General(starter.GetComponent<tk2dSprite>());
        var moving = Level.Obj("Moving", 20, 0, size: 18).AddComponent<HookMove>();
        var cable = Level.Piece<CableChecker>("Cable", 80, 0, 1);
        HookControl hook = Level.Hook(general, 100, 0, 1);
        Host.Seconds(1.2);
        hook.Go(cable.gameObject);
        Assert.True(general.IsBBlocked());
        Assert.Equal(0.5f, starter.GetComponent<tk2dSprite>().color.r);
        // While the start is blocked, a press on the starter does not reach the moving piece to
        // its right.
        Host.Press(0, 0);
        Assert.False(moving.go);
        // 40 frames later the bar is done, the sprite is white again, and the same press moves the
        // piece.
        Host.Seconds(0.8);
        Assert.False(general.IsBBlocked());
        Assert.Equal(1, starter.GetComponent<tk2dSprite>().color.r);
        Host.Press(0, 0);
        Assert.True(moving.go);
    }

    [Fact]
    public void MovingPieceSlidesOnTheSignalAndStopsOnACollision()
    {
        Level.Load("3");
        Level.General();
        Level.Piece<StartSignal>("Starter", 0, 0, 1);
        var moving = Level.Obj("Moving", 20, 0, size: 18).AddComponent<HookMove>();
        // The trigger edge is a child 20 to the right, so it moves with the piece, starting at
        // world x 40.
        GameObject edge = Level.Obj("Edge", 20, 0, moving.transform, size: 6);
        edge.GetComponent<BoxCollider>().isTrigger = true;
        edge.AddComponent<PartCollision>();
        // A HookPart-tagged block at (60, 0) whose box spans x 58 to 62.
        Level.Obj("Block", 60, 0, tag: "HookPart", size: 4);
        Host.Seconds(1.2);
        Host.Press(0, 0);
        // One frame moves the piece from x 20 to 22.
        Host.Frames(1);
        Assert.Equal(22, moving.transform.position.x);
        Host.Seconds(0.5);
        Assert.False(moving.go);
        // At x 36 the edge spans 53 to 59 and is the first to overlap the block's 58 to 62. At x
        // 34 the edge would end at 57.
        Assert.Equal(36, moving.transform.position.x);
    }

    [Fact]
    public void ArrowsLoadTheNextAndThePreviousLevel()
    {
        // Going right from level 5 gives "6". Going left from level 6 gives "5".
        PlayerPrefs.SetInt("current", 5);
        PlayerPrefs.SetInt("max", 7);
        Level.Load("5");
        Level.Button<Arrows>();
        Host.Frames(1);
        Assert.Equal("6", Level.Press());
        Level.Load("6");
        Level.Button<Arrows>().left = true;
        Host.Frames(1);
        Assert.Equal("5", Level.Press());
    }

    [Fact]
    public void MenuStartsAndResumesTheSavedLevel()
    {
        Level.Load("3");
        Level.General();
        // Loading "3" with General saves current 3 before the menu loads, and PlayerPrefs outlive
        // Host.Load.
        Level.Load("menu");
        Menu(0);
        Host.Frames(1);
        // The menu asks for "t1" in its first frame.
        Assert.Equal("t1", MasterAudio.Sounds.Single().name);
        Host.Press(0, 0);
        // 55 frames after the press, the saved level "3" is loaded.
        Host.Seconds(1.1);
        Assert.Equal("3", Application.loadedLevelName);
        Level.Load("main");
        // goToMain loads the saved level within one frame.
        Level.Obj("Main").AddComponent<goToMain>();
        Host.Frames(1);
        Assert.Equal("3", Application.loadedLevelName);
    }

    [Fact]
    public void ButtonsLoadTheirLevelsAndResetProgress()
    {
        Level.Load("3");
        Level.General();
        Level.Load("menu");
        // With level 3 saved, rightTest loads "4".
        Level.Button<rightTest>();
        Assert.Equal("4", Level.Press());
        Level.Load("menu");
        // Reset at x 0 and start at x 40, pressed in that order, make the start load "1".
        Level.Button<ResetGame>();
        Menu(40);
        Host.Frames(1);
        Host.Press(0, 0);
        Host.Press(40, 0);
        Host.Seconds(1.1);
        Assert.Equal("1", Application.loadedLevelName);
        Level.Load("ending");
        Level.Button<endingButton>();
        // The ending's button loads "1".
        Assert.Equal("1", Level.Press());
        Level.Load("7");
        Level.Button<RestartLevel>();
        Assert.Equal("7", Level.Press());
        // Nothing named RestartLevel is left, because loading emptied the scene.
        Assert.Null(GameObject.Find("RestartLevel"));
    }

    [Fact]
    public void ExitAndEscapeQuit()
    {
        Level.Load("3");
        Level.General();
        // The exit button stands at x 40, clear of the General object at the origin.
        Level.Button<Exit>(40);
        Host.Seconds(1.2);
        Host.Press(40, 0);
        Assert.True(Application.quitAsked);
        // Reset clears the quit request, so the Escape case shows quitting on its own.
        Host.Reset();
        Level.Load("3");
        Level.General();
        Host.Hold(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Application.quitAsked);
    }

    internal static level40 Panel()
    {
        // The intro panel at (50, 0), with an anchor, an Animation and three fully transparent
        // dots.
        GameObject panel = Level.Obj("Panel", 50, 0);
        var intro = panel.AddComponent<level40>();
        intro.anchor = panel.AddComponent<tk2dCameraAnchor>();
        panel.AddComponent<Animation>();
        intro.kropka1 = Level.Obj("Dot").GetComponent<tk2dSprite>();
        intro.kropka2 = Level.Obj("Dot").GetComponent<tk2dSprite>();
        intro.kropka3 = Level.Obj("Dot").GetComponent<tk2dSprite>();
        intro.kropka1.color = intro.kropka2.color = intro.kropka3.color = new Color(1, 1, 1, 0);
        return intro;
    }

    [Fact]
    public void LevelFortyIntroPlaysOnceThenSnapsToPlace()
    {
        Level.Load("40");
        Level.General();
        level40 intro = Panel();
        // 2.2 seconds is 110 frames, enough for the whole first-visit intro.
        Host.Seconds(2.2);
        Assert.True(intro.kropka3.color.a > 0.99f);
        Assert.False(intro.anchor.enabled);
        Assert.True(intro.GetComponent<Animation>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("levelsOff"));
        Assert.Equal(1, GameObject.Find("Fader").GetComponent<tk2dSprite>().color.a);
        // The second load keeps PlayerPrefs, so levelsOff 1 makes the panel snap to the origin
        // with its dots shown after one frame.
        Level.Load("40");
        intro = Panel();
        Host.Frames(1);
        Assert.Equal(new Vector3(0, 0, 0), intro.transform.position);
        Assert.Equal(1, intro.kropka1.color.a);
        Assert.False(intro.anchor.enabled);
    }

    [Fact]
    public void LivesPanelSlidesOutAndBackIn()
    {
        Level.Load("3");
        var lifes = Level.Obj("Lifes").AddComponent<lifesControl>();
        // The container starts at local x -30. 35 frames of GoOut bring it to 0, and 35 of GoIn
        // bring it back.
        lifes.cont = Level.Obj("Container", -30, 0, lifes.transform).transform;
        lifes.StartCoroutine(lifes.GoOut());
        Host.Seconds(0.7);
        Assert.Equal(0, lifes.cont.localPosition.x);
        lifes.StartCoroutine(lifes.GoIn());
        Host.Seconds(0.7);
        Assert.Equal(-30, lifes.cont.localPosition.x);
    }

    [Fact]
    public void SoundRequestsWithinFiveHundredthsOfASecondAreDropped()
    {
        Level.Load("3");
        var audio = new GameObject("MasterAudio").AddComponent<AudioControl>();
        // Requests come at frames 0, 0, 2 and 3, that is 0, 0, 0.04 and 0.06 seconds. Only the
        // first and the one 0.06 after it give a sound, both named "fail".
        audio.StartCoroutine(audio.PlayEnder());
        audio.StartCoroutine(audio.PlayClickUp());
        Host.Frames(2);
        audio.StartCoroutine(audio.PlayClickUp());
        Assert.Single(MasterAudio.Sounds);
        Host.Frames(1);
        audio.StartCoroutine(audio.PlayClickUp());
        Assert.Equal(new[] { "fail", "fail" }, MasterAudio.Sounds.Select(s => s.name));
    }

    [Fact]
    public void TitleFadesOutAndTheRoombaHides()
    {
        Level.Load("3");
        var name = Level.Obj("Title").AddComponent<title>();
        var roomba = Level.Obj("Roomba").AddComponent<flyingRoomba>();
        // One frame lets Start run before Hide. 25 frames fade the title to alpha 0 or below, and
        // Finished hides the roomba at once.
        Host.Frames(1);
        name.StartCoroutine(name.Hide());
        Host.Seconds(0.5);
        Assert.True(name.GetComponent<tk2dSprite>().color.a <= 0);
        roomba.Finished();
        Assert.False(roomba.gameObject.activeSelf);
    }
}
