// Builds the few objects a test needs, as a level's scene holds them.
using UnityEngine;

// The engine stand-in is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Level
{
    public static readonly Vector3 Right = new Vector3(1, 0, 0), Left = new Vector3(-1, 0, 0);

    /// <summary>Loads the level, with a camera in front of it.</summary>
    public static void Load(string name)
    {
        Host.Load(name);
        GameObject camera = Obj("Camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -100);
    }

    /// <summary>An object with a sprite, and a box collider when a size is given.</summary>
    public static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged", float size = 0)
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        gameObject.AddComponent<tk2dSprite>();
        if (size > 0)
            gameObject.AddComponent<BoxCollider>().size = new Vector3(size, size, 2);
        return gameObject;
    }

    /// <summary>A button of that kind at (x, 0), named by it.</summary>
    public static T Button<T>(float x = 0) where T : MonoBehaviour, new() => Obj(typeof(T).Name, x, 0, size: 18).AddComponent<T>();

    /// <summary>Presses at (x, 0) and gives the level loaded at the end of the frame.</summary>
    public static string Press(float x = 0)
    {
        Host.Press(x, 0);
        Host.Frames(1);
        return Application.loadedLevelName;
    }

    /// <summary>A piece of the chain, named by its tag, pointing left and right, on the chains given.</summary>
    public static T Piece<T>(string tag, float x, float y, params int[] numbers) where T : MonoBehaviour, new()
    {
        T piece = Obj(tag, x, y, tag: tag, size: 18).AddComponent<T>();
        dynamic fields = piece;
        fields.raycastDirection = new[] { Right, Left };
        fields.deleteList.AddRange(numbers);
        return piece;
    }

    /// <summary>General with BS, the fader prefab (its number hidden) and an empty hooks root.</summary>
    public static General General(tk2dSprite button = null)
    {
        GameObject fader = Obj("Fader", size: 1000);
        fader.SetActive(false);
        GameObject number = Obj("Number", parent: fader.transform);
        number.AddComponent<tk2dTextMesh>().color = new Color(1, 1, 1, 0);
        fader.AddComponent<Fader>().nC = number.AddComponent<numberControl>();
        GameObject gameObject = Obj("General");
        gameObject.AddComponent<BS>().button = button ?? gameObject.GetComponent<tk2dSprite>();
        var general = gameObject.AddComponent<General>();
        general.faderPrefab = fader.transform;
        general.hooksRoot = Obj("Hooks").transform;
        return general;
    }

    /// <summary>A hook with its bar 40 below, single parts 10 apart on it, and a killer 40 to the right.</summary>
    public static HookControl Hook(General general, float x, float y, int parts)
    {
        GameObject hook = Obj("Hook", x, y, general.hooksRoot, "Hook", 18);
        GameObject bar = Obj("Bar", 0, -40, hook.transform);
        for (int i = 0; i < parts; i++)
            Obj("Part", -10 * i, 0, bar.transform, "HookPart", 4);
        GameObject killer = Obj("Killer", 40, -40, hook.transform, size: 10);
        killer.GetComponent<BoxCollider>().isTrigger = true;
        killer.AddComponent<HookPartKiller>();
        var control = hook.AddComponent<HookControl>();
        control.hiderAnimator = Obj("Hider", parent: hook.transform).AddComponent<tk2dSpriteAnimator>();
        control.movingPart = bar.transform;
        control.deleteNumber = 1;
        return control;
    }
}
