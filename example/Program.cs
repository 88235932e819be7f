// The host's part: loads level "1", builds what that scene holds as the editor would have set it,
// then plays it as a player would and prints each step as it reads it from the objects.
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Each chain piece is a tagged sprite with an 18 by 18 box centred at (x, y, 0). The pieces
    /// here stand 20 apart, so neighbouring boxes leave a gap of 2, and a press within 9 of a
    /// centre hits only that piece.
    /// </summary>
    static GameObject Piece(string name, string tag, float x, float y, Transform parent = null)
    {
        var piece = new GameObject(name) { tag = tag };
        piece.transform.parent = parent;
        piece.transform.localPosition = new Vector3(x, y, 0);
        piece.AddComponent<BoxCollider>().size = new Vector3(18, 18, 2);
        piece.AddComponent<tk2dSprite>();
        return piece;
    }

    static void Main()
    {
        Vector3 right = new Vector3(1, 0, 0), left = new Vector3(-1, 0, 0);
        // Loading empties the scene and clears any pending level, so everything built below
        // belongs to level "1". PlayerPrefs are kept.
        Host.Load("1");
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // Host.Press casts from the main camera's z along +z, so the camera must stand in front of
        // the pieces at z 0. Its MainCamera tag is what lets Camera.main find it.
        camera.transform.position = new Vector3(0, 0, -100);

        // The fader prefab, kept out of play: a cover with the level number as its child.
        var faderPrefab = new GameObject("Fader");
        // Host sends Start and Update only to behaviours whose object is active in the hierarchy,
        // so the Fader on this prefab never runs here itself.
        faderPrefab.SetActive(false);
        faderPrefab.AddComponent<tk2dSprite>();
        faderPrefab.AddComponent<BoxCollider>().size = new Vector3(1000, 1000, 1);
        var number = new GameObject("Number");
        number.transform.parent = faderPrefab.transform;
        number.AddComponent<tk2dTextMesh>();
        faderPrefab.AddComponent<Fader>().nC = number.AddComponent<numberControl>();

        // The chain: start signal, cable, switch turned away, cable, and the hook at the end.
        var starter = Piece("Starter", "Starter", 0, 0).AddComponent<StartSignal>();
        // The start signal looks only to its right. The 1 in its delete list puts it on chain 1,
        // the same number as the hook's deleteNumber.
        starter.raycastDirection = new[] { right };
        starter.deleteList.Add(1);
        var cable1 = Piece("Cable", "Cable", 20, 0).AddComponent<CableChecker>();
        var cable2 = Piece("Cable", "Cable", 60, 0).AddComponent<CableChecker>();
        foreach (CableChecker cable in new[] { cable1, cable2 })
        {
            // Cables look both ways, so the signal can pass through them in either direction.
            cable.raycastDirection = new[] { right, left };
            cable.deleteList.Add(1);
        }
        var turn = Piece("Switch", "Switch", 40, 0).AddComponent<Switch>();
        // Up and down miss the horizontal row. A press turns a switch a quarter clockwise, which
        // takes (0, 1) to (1, 0) and (0, -1) to (-1, 0), so one press lines it up with the cables.
        turn.raycastDirection = new[] { new Vector3(0, 1, 0), new Vector3(0, -1, 0) };
        turn.deleteList.Add(1);

        var hooksRoot = new GameObject("Hooks");
        GameObject hookObject = Piece("Hook", "Hook", 80, 0, hooksRoot.transform);
        var hider = new GameObject("Hider");
        hider.transform.parent = hookObject.transform;
        hider.AddComponent<tk2dSprite>();
        var bar = new GameObject("Bar");
        bar.transform.parent = hookObject.transform;
        bar.transform.localPosition = new Vector3(0, -40, 0);
        // Three parts stand at bar x 0, -10 and -20, each with a 4 by 4 box, so they reach the
        // killer one after another as the bar moves right.
        for (int i = 0; i < 3; i++)
            Piece("Part", "HookPart", -10 * i, 0, bar.transform).GetComponent<BoxCollider>().size = new Vector3(4, 4, 2);
        // The killer stands at the bar's height, 40 to the right of the hook, so the bar's parts
        // move towards it.
        GameObject killer = Piece("Killer", "Untagged", 40, -40, hookObject.transform);
        killer.GetComponent<BoxCollider>().isTrigger = true;
        killer.AddComponent<HookPartKiller>();
        var hook = hookObject.AddComponent<HookControl>();
        hook.hiderAnimator = hider.AddComponent<tk2dSpriteAnimator>();
        hook.movingPart = bar.transform;
        hook.deleteNumber = 1;

        var general = new GameObject("General");
        // BS greys this sprite while the start is blocked, so the start signal itself shows the
        // block.
        general.AddComponent<BS>().button = starter.GetComponent<tk2dSprite>();
        var generalScript = general.AddComponent<General>();
        generalScript.faderPrefab = faderPrefab.transform;
        generalScript.hooksRoot = hooksRoot.transform;
        new GameObject("Lifes").AddComponent<lifesControl>();
        new GameObject("MasterAudio").AddComponent<AudioControl>();
        // Only the four chain pieces are counted here; the hook is left out.
        MonoBehaviour[] chain = { starter, cable1, turn, cable2 };
        // Counts the bar's children whose own object is active, so a deactivated part drops out of
        // the count while it stays a child.
        int PartsLeft() => Enumerable.Range(0, bar.transform.childCount).Count(i => bar.transform.GetChild(i).gameObject.activeSelf);

        void Show(string step) => Console.WriteLine(
            $"{step}\n  level \"{Application.loadedLevelName}\", current {PlayerPrefs.GetInt("current")}, max {PlayerPrefs.GetInt("max")}" +
            $"; hook clip {hook.hiderAnimator.clip ?? "none"}; parts left {PartsLeft()}" +
            $"; pieces active {chain.Count(p => p.gameObject.activeSelf)} of {chain.Length}" +
            $"; sounds asked for [{string.Join(", ", MasterAudio.Sounds.Select(s => s.name))}]");

        Show("Level \"1\" built.");
        // 1.2 seconds is 60 frames of 0.02 seconds each, all run before any press is made.
        Host.Seconds(1.2);
        // Math.Max clamps an alpha that has faded below zero to 0 for printing.
        Console.WriteLine($"The fade-in is done: cover alpha {Math.Max(0, GameObject.Find("Fader").GetComponent<tk2dSprite>().color.a):0.00}, \"restart\" {PlayerPrefs.GetInt("restart")}.");
        Host.Press(0, 0);
        Host.Seconds(0.2);
        Show("Pressed the start signal with the switch turned away: the signal stops at the switch.");
        // The switch's box spans x 31 to 49, so a press at 40 reaches it and no cable.
        Host.Press(40, 0);
        Console.WriteLine($"Pressed the switch: it points {string.Join(" and ", turn.raycastDirection)}.");
        Host.Seconds(0.2);
        Host.Press(0, 0);
        Host.Frames(1);
        Show("Pressed the start signal again: the signal reaches the hook and the bar rolls.");
        // Each pass moves one frame on. The loop ends once no part is left or the loaded level is
        // no longer "1".
        for (int parts = 3; parts > 0 && Application.loadedLevelName == "1"; Host.Frames(1))
        {
            // The assignment inside the string sets parts to the new count, so each drop is
            // printed only once.
            if (PartsLeft() < parts)
                Console.WriteLine($"  a part reached the killer: {parts = PartsLeft()} left, bar at x {bar.transform.localPosition.x}");
        }
        // 0.3 seconds is 15 frames.
        Host.Seconds(0.3);
        Show("The bar is done: it closes and the chain fades out.");
        // 60 more frames. In the tests, a finished last hook fades the cover in and then loads the
        // level one higher, as "3" to "4".
        Host.Seconds(1.2);
        Show("The last hook is done: the screen faded and the next level loaded.");
    }
}
