/*
 * Builds five levels by making objects, adding components and wiring their fields, and registers
 * them with Engine by name. It then reads lines of "frames keys..." from the console, runs that
 * many frames with those keys held, and prints the time, the level name and each active object's
 * position, plus its alpha when it has one. Loading is deferred: LoadLevel only marks a level, and
 * the next Frame builds it by calling its method here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Does the engine's part: builds each level's objects and runs frames from typed input.
public static class Program
{
    public static void Main(string[] args)
    {
        // Levels must be filled first, because LoadLevel looks the name up in Engine.Levels and
        // only logs a message when it is not there.
        AddLevels();
        // This only marks the level as pending, and its objects are built at the start of the
        // first Frame. A first input of "0" therefore prints an empty level name and no objects.
        Application.LoadLevel(args.Length > 0 ? args[0] : "Intro");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A line such as "30 RightArrow Space" holds both keys for 30 frames. Key names must
            // match KeyCode members exactly, and a negative count passes the check but runs no
            // frames.
            if (words.Length == 0 || !int.TryParse(words[0], out int frames) || !words.Skip(1).All(w => Enum.TryParse(w, out KeyCode _)))
            {
                Console.WriteLine("expected: frames [KeyCode ...]");
                continue;
            }
            KeyCode[] keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
            for (int i = 0; i < frames; i++)
                Engine.Frame(keys);
            // Each frame adds 1/60 s to Time.time, so 60 frames advance t by 1.00.
            Console.WriteLine($"t={Time.time:0.00} level: {Application.loadedLevelName}");
            // Objects under an inactive parent, such as Block 2 in Gameplay Test, are left out
            // because FindObjectsOfType skips them.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                // A SpriteRenderer's alpha wins over a GUITexture's, and an object with neither
                // prints no alpha.
                float? alpha = t.GetComponent<SpriteRenderer>()?.color.a ?? t.GetComponent<GUITexture>()?.color.a;
                Console.WriteLine($"  {t.name} ({t.position.x:0.00}, {t.position.y:0.00})" + (alpha == null ? "" : $" alpha {alpha:0.00}"));
            }
        }
    }

    public static void AddLevels()
    {
        // Clearing first stops repeated calls, one per test, from adding the levels twice. The
        // order fixes each build index, from 0 for Intro to 4 for Level2, and LoadLevel(int)
        // depends on it.
        Engine.Levels.Clear();
        Engine.Levels.AddRange(new (string, Action)[] { ("Intro", Intro), ("Calibration 1", Calibration), ("Gameplay Test", Gameplay),
            ("Level1", () => Level("Layer 2", 4f, true)), ("Level2", () => Level("Layer 1", 6f, false)) });
    }

    /// <summary>
    /// The GameObject constructor registers the object with Engine, so it belongs to the level
    /// being built as soon as it exists.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z = 0f)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Bounds are centred on the origin, so bounds.max is half the size. Sprite(1, 1) gives max
    /// (0.5, 0.5), the half-width that ButtonBehaviour tests the player against.
    /// </summary>
    static Sprite Sprite(float width, float height) => new Sprite { bounds = new Bounds(new Vector3(), new Vector3(width, height, 0)) };

    static void Intro()
    {
        Make("Main Camera", 0, 0, -10).AddComponent<Camera>();
        Make("CurrentImage", 0.5f, 0.5f).AddComponent<GUITexture>();
        Make("Intro", 0, 0).AddComponent<IntroScene>().Images = new List<Texture2D> { new Texture2D(256, 128), new Texture2D(256, 128) };
        Make("Heads", 0, 0).AddComponent<HeadScroller>().Faces = new[] { Make("Face 1", 0, 2), Make("Face 2", 20, 2), Make("Face 3", 40, 2) };
    }

    static void Calibration()
    {
        Make("Main Camera", 0, 0, -10).AddComponent<Camera>();
        GameObject fader = Make("Fader", 0, 0);
        GUITexture overlay = fader.AddComponent<GUITexture>();
        (overlay.texture, overlay.color, overlay.enabled) = (new Texture2D(1, 1), Color.black, true);
        fader.AddComponent<SceneFadeInOut>();
        Make("ReferencePicture", 0, 0).AddComponent<Renderer>();
        Make("Calibration", 0, 0).AddComponent<CalibrateScene>();
    }

    static void Gameplay()
    {
        GameplayTest test = Make("Gameplay Test", 0, 0).AddComponent<GameplayTest>();
        (test.level1, test.level2) = (Make("Level 1", 0, 0), Make("Level 2", 0, 0));
        Make("Block 1", 0, 0).transform.parent = test.level1.transform;
        Make("Block 2", 0, 0).transform.parent = test.level2.transform;
        // While Level 2 is inactive, its child Block 2 is hidden from GameObject.Find and
        // FindObjectsOfType.
        test.level2.SetActive(false);
    }

    // The player starts at x -3 on ground from -6 to 8, the button is at 0, the door at 5 before a
    // surface black on its left half.
    static void Level(string doorLayer, float surfaceX, bool withButton)
    {
        Make("Main Camera", 0, 0, -10).AddComponent<Camera>();
        GameObject player = Make("Player", -3, 0);
        // A default Collider is a 1×1×1 box, so the player's box spans y -0.5 to 0.5.
        player.AddComponent<Collider>();
        player.AddComponent<CharacterController2D>();
        player.AddComponent<Animator>();
        player.AddComponent<PlayerTester>().AudioClips = new[] { new AudioClip { name = "step 1", length = 0.6f }, new AudioClip { name = "step 2", length = 0.6f } };
        // Centred at y -1 with height 1, the ground's top is at y -0.5, exactly where the player's
        // bottom starts.
        Make("Ground", 1, -1).AddComponent<Collider>().size = new Vector3(14, 1, 1);

        // With no button, the door gets an empty array rather than null.
        ButtonBehaviour[] buttons = new ButtonBehaviour[withButton ? 1 : 0];
        if (withButton)
        {
            GameObject button = Make("Button", 0, 0);
            button.AddComponent<SpriteRenderer>().sprite = Sprite(1, 1);
            (buttons[0] = button.AddComponent<ButtonBehaviour>()).Player = player;
        }

        GameObject door = Make("Door", 5, 0.5f);
        // NameToLayer maps "Layer 1" to 8 and "Layer 2" to 9.
        door.layer = LayerMask.NameToLayer(doorLayer);
        door.AddComponent<SpriteRenderer>().sprite = Sprite(2, 3);
        DoorBehaviour doorBehaviour = door.AddComponent<DoorBehaviour>();
        (doorBehaviour.Player, doorBehaviour.Buttons) = (player, buttons);
        doorBehaviour.ClosedSprite = Sprite(2, 3);
        doorBehaviour.WinSound = new AudioClip { name = "win", length = 1f };

        // At z -5, the surface's box spans z -5.5 to -4.5. CharacterController2D skips colliders
        // whose z range misses the player's z of 0, so the player never stands on it.
        GameObject surface = Make("Surface", surfaceX, 0.5f, -5);
        // The 4-wide box spans x 2 to 6 in Level1 and x 4 to 8 in Level2. The door at x 5
        // therefore sits three quarters of the way across in Level1 and one quarter across in
        // Level2, over different halves of the 2-pixel texture.
        surface.AddComponent<MeshCollider>().size = new Vector3(4, 4, 1);
        Texture2D texture = new Texture2D(2, 1);
        texture.SetPixel(0, 0, Color.black);
        texture.SetPixel(1, 0, Color.white);
        surface.AddComponent<Renderer>().material.mainTexture = texture;

        GameObject platform = Make("Platform", 0, 4);
        platform.AddComponent<Collider>().size = new Vector3(2, 0.5f, 1);
        MovingPlatformBehaviour moving = platform.AddComponent<MovingPlatformBehaviour>();
        (moving.Target1, moving.Target2) = (Make("Target1", -3, 4), Make("Target2", 3, 4));

        // The trigger spans x -19 to 21 and y -6 to -4, below the whole ground. Being a trigger,
        // it is ignored by CharacterController2D and reported through OnTriggerEnter by
        // Engine.Frame.
        Collider trigger = Make("Restart", 1, -5).AddComponent<Collider>();
        (trigger.size, trigger.isTrigger) = (new Vector3(40, 2, 1), true);
        trigger.gameObject.AddComponent<RestartLevel>();
    }
}
