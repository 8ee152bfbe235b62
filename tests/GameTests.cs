using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Console.SetOut(log);
        Program.AddLevels();
    }

    /// <summary>
    /// The level is built at the start of this frame, and its Awake, Start and first Update run in
    /// the same frame.
    /// </summary>
    static void Load(string level) { Application.LoadLevel(level); Engine.Frame(); }

    /// <summary>
    /// Passing no keys releases all of them, which is what makes GetKeyUp fire in the next frame.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys) { for (int i = 0; i < frames; i++) Engine.Frame(keys); }

    static Transform Find(string name) => GameObject.Find(name).transform;

    static float Highest(int frames, Func<float> value)
    {
        float highest = float.MinValue;
        // The value is read before each frame, so the state left by the last frame run is never
        // sampled.
        for (int i = 0; i < frames; i++, Engine.Frame()) highest = Math.Max(highest, value());
        return highest;
    }

    [Fact]
    public void IntroFadesEachImageToHalfThenLoadsCalibrationOrSkipsOnAnyKey()
    {
        Load("Intro");
        // Over 500 frames, the image's alpha must peak at about 0.5 while the level is still
        // Intro.
        Assert.InRange(Highest(500, () => Find("CurrentImage").guiTexture.color.a), 0.49f, 0.51f);
        Assert.Equal("Intro", Application.loadedLevelName);
        Run(60);
        Assert.Equal("Calibration 1", Application.loadedLevelName);
        Load("Intro");
        Run(1, KeyCode.Return);
        Assert.Equal("Calibration 1", Application.loadedLevelName);
    }

    [Fact]
    public void FacesDriftLeftAndWrapPastTheScreenEdge()
    {
        Load("Intro");
        // Counting the build frame, 60 frames have run. Face 1 started at x 0 and is expected at
        // -5, then 30 frames later at 52.5, beyond Face 3's start at 40.
        Run(59);
        Assert.Equal(-5f, Find("Face 1").position.x, 2);
        Run(30);
        Assert.Equal(52.5f, Find("Face 1").position.x, 2);
    }

    [Fact]
    public void ReleasingSpaceReinitialisesTheSensorWithoutFading()
    {
        Load("Calibration 1");
        Run(120);
        Run(5, KeyCode.Space);
        // Space is still held here, so no key-up has happened yet. The next frame without keys
        // makes GetKeyUp(Space) true.
        Assert.DoesNotContain("reinitialised", log.ToString());
        Run(1);
        Assert.Contains("Kinect sensor reinitialised", log.ToString());
        Assert.False(Find("Fader").guiTexture.enabled);
    }

    [Fact]
    public void AnyOtherKeyFadesToBlackThenLoadsLevel1()
    {
        Load("Calibration 1");
        Transform picture = Find("ReferencePicture");
        Run(120);
        Run(1, KeyCode.A);
        Run(100);
        Assert.InRange(Find("Fader").guiTexture.color.a, 0.5f, 0.95f);
        // The reference picture's material alpha is expected to track the fader's alpha exactly.
        Assert.Equal(Find("Fader").guiTexture.color.a, picture.renderer.material.color.a);
        Run(30);
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void PlayerOnTheButtonActivatesIt()
    {
        Load("Level1");
        Run(30, KeyCode.RightArrow);
        Assert.True(Find("Button").GetComponent<ButtonBehaviour>().IsActivated);
    }

    [Fact]
    public void UnlockedDoorFadesItsClosedSpriteAndLeadsToTheNextLevel()
    {
        Load("Level1");
        Run(75, KeyCode.RightArrow);
        Run(60);
        // Splitting on "sound: win" gives two parts exactly when the win sound was logged once.
        Assert.Equal(2, log.ToString().Split("sound: win").Length);
        // The closed sprite lives on an object with the default name, one made with the
        // parameterless GameObject constructor.
        Assert.True(Find("New Game Object").GetComponent<SpriteRenderer>().color.a <= 0f);
        Assert.Equal("Level1", Application.loadedLevelName);
        Run(60);
        Assert.Equal("Level2", Application.loadedLevelName);
        // Level2's door has no buttons and stands on "Layer 1" over black; no level follows it.
        Run(75, KeyCode.RightArrow);
        Run(125);
        // Index 5 is one past Level2's index 4, and this message is the form LoadLevel(int) logs.
        Assert.Contains("Level 5 couldn't be loaded", log.ToString());
    }

    [Fact]
    public void DoorStaysShutWhileLockedOrOverTheWrongColour()
    {
        Load("Level1");
        // Standing at the door without touching the button leaves Level1's door locked, so its
        // sprite must stay opaque.
        Find("Player").position = Find("Door").position;
        Run(90);
        Assert.Equal(1f, Find("New Game Object").GetComponent<SpriteRenderer>().color.a);
        // "Layer 1" asks for black behind the door, "Layer 2" for anything else.
        Load("Level1");
        // Level1's door at x 5 is over the white right half of a surface spanning x 2 to 6.
        // Level2's door is over the black left half of one spanning x 4 to 8. Swapping the layers
        // gives each door the colour it rejects.
        Find("Door").gameObject.layer = LayerMask.NameToLayer("Layer 1");
        Run(75, KeyCode.RightArrow);
        Load("Level2");
        Find("Door").gameObject.layer = LayerMask.NameToLayer("Layer 2");
        Run(75, KeyCode.RightArrow);
        Assert.DoesNotContain("sound: win", log.ToString());
    }

    [Fact]
    public void PlayerRunsFacesJumpsAndLands()
    {
        Load("Level1");
        Transform player = Find("Player");
        Animator animator = player.GetComponent<Animator>();
        Run(1, KeyCode.LeftArrow);
        Assert.True(player.localScale.x < 0f);
        Run(10, KeyCode.RightArrow);
        Assert.True(player.position.x > -2.5f && player.localScale.x > 0f);
        Assert.Equal(Animator.StringToHash("Run"), animator.playing);
        Assert.Contains("sound: step", log.ToString());
        Run(1, KeyCode.Space);
        Assert.Equal(Animator.StringToHash("Jump"), animator.playing);
        Assert.InRange(Highest(90, () => player.position.y), 2.85f, 3.05f);
        // The player's bottom at y - 0.5 rests on the ground's top at -0.5, so landing brings y
        // back to 0.
        Assert.Equal(0f, player.position.y, 3);
        Assert.Equal(Animator.StringToHash("Idle"), animator.playing);
    }

    [Fact]
    public void PlatformShuttlesTowardTarget1First()
    {
        Load("Level1");
        Run(90);
        Assert.Equal(-3f, Find("Platform").position.x, 2);
        Run(60);
        Assert.Equal(-1f, Find("Platform").position.x, 1);
    }

    [Fact]
    public void FallingIntoTheTriggerReloadsTheLevel()
    {
        Load("Level1");
        Transform player = Find("Player");
        // Walking left carries the player past the ground's end at x -6, where nothing stops the
        // fall toward the trigger at y -6 to -4.
        Run(70, KeyCode.LeftArrow);
        Assert.True(player.position.y < -3f);
        Run(10);
        // A reload builds new objects, so the player found now differs from the one held and
        // starts again at y 0.
        Assert.NotSame(player, Find("Player"));
        Assert.Equal(0f, Find("Player").position.y, 2);
    }

    [Fact]
    public void SpaceSwapsTheActiveLevelRoot()
    {
        Load("Gameplay Test");
        Run(2, KeyCode.Space);
        Assert.Null(GameObject.Find("Block 1"));
        Assert.NotNull(GameObject.Find("Block 2"));
    }
}
