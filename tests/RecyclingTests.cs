/*
 * Tests for a recycling mini-game whose scene is built in code. Recycling assembles a camera, a
 * manager with its screens, a spawner, a timer, a scorer and two bins. Sort stands in for a player
 * by sending drag, bin-trigger and release messages to a piece. Each test builds the scene, calls
 * startGame, advances simulated time through Host, and then checks which screens are shown, how
 * many pieces exist, the timer text and the score.
 */
using System.Linq;
using Lean;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RecyclingTests : EngineTest
{
    /// <summary>
    /// Builds the spawner's only template: a prefab named after the garbage type, tagged with that
    /// type, and given a pooled rigidbody.
    /// </summary>
    static GameObject Piece(GarbageTypesEnum kind)
    {
        GameObject piece = Host.Prefab(kind.ToString());
        piece.AddComponent<GarbagePiece>().garbageType = kind;
        piece.AddComponent<LeanPooledRigidbody>();
        return piece;
    }

    static void Recycling()
    {
        Scenes.Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        var manager = Scenes.Obj("manager").AddComponent<RecyclingGameManager>();
        manager.startScreen = Scenes.Obj("startScreen");
        manager.GameWinScreen = Scenes.Obj("winScreen", null, false);
        manager.GameOverScreen = Scenes.Obj("gameOverScreen", null, false);
        manager.pauseMenu = Scenes.Obj("pauseMenu", null, false);
        var spawner = Scenes.Obj("spawner").AddComponent<Spawner>();
        // One spawnable, with a single Plastic template and a single spawn point, so every spawned
        // piece is Plastic and starts at (0, 3).
        spawner.spawnables = new[] { new Spawnable { spawnObjects = new[] { Piece(GarbageTypesEnum.Plastic) }, spawnPoints = new[] { Scenes.Obj("point").transform } } };
        Find("point").transform.position = new Vector3(0, 3);
        var timer = Scenes.Obj("timer").AddComponent<Timer>();
        // With a start time of 5, the tests expect "0:4" after 1.1 seconds and "0:0" once 5
        // seconds have passed.
        timer.startTime = 5;
        timer.timer = timer.gameObject.AddComponent<Text>();
        var scorer = Scenes.Obj("scorer").AddComponent<Scorer>();
        // The first test expects one correct sort to fill the robot image to 0.5 and a second
        // correct sort to show the win screen.
        scorer.winScore = 20;
        scorer.mrRobotImage = Scenes.Add<Image>("robot");
        foreach (GarbageTypesEnum kind in new[] { GarbageTypesEnum.Plastic, GarbageTypesEnum.Paper })
        {
            var bin = Scenes.Obj(kind + "Bin").AddComponent<GarbageBin>();
            bin.garbageType = kind;
            bin.trashedSound = bin.gameObject.AddComponent<AudioSource>();
            // Sort looks up this collider to pass with OnTriggerEnter.
            bin.gameObject.AddComponent<Collider>();
        }
    }

    static GarbagePiece[] Pieces => Object.FindObjectsOfType<GarbagePiece>();

    static void Sort(GarbagePiece piece, string bin)
    {
        Input.mousePosition = new Vector3(960, 540);
        // The messages go in drag, bin-enter, release order, like a drop over the bin.
        piece.SendMessage("OnMouseDrag");
        piece.SendMessage("OnTriggerEnter", Find(bin).GetComponent<Collider>());
        piece.SendMessage("OnMouseUp");
    }

    [Fact]
    public void PiecesSortedIntoTheirBinsScoreUntilTheRoundIsWon()
    {
        Build(Recycling);
        RecyclingGameManager.recyclingGameManager.startGame();
        Assert.False(Find("startScreen"));
        Host.Seconds(1.1f);
        GarbagePiece piece = Pieces.Single();
        Assert.Equal(new Vector3(0, 3), piece.transform.position);
        Assert.Equal("0:4", TextOf("timer"));

        piece.GetComponent<Rigidbody>().velocity = Vector3.one;
        // A Plastic piece dropped in the paper bin scores nothing, and the piece is reset to the
        // origin, deactivated and stopped.
        Sort(piece, "PaperBin");
        Assert.Equal(Vector3.zero, piece.transform.position);
        Assert.Equal(0, One<Scorer>().currentScore);
        Assert.False(piece.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, piece.GetComponent<Rigidbody>().velocity);

        Host.Seconds(1);
        piece = Pieces.Single();
        // Entering and then leaving a bin before release must not sort the piece, so it stays
        // active.
        piece.SendMessage("OnTriggerEnter", Find("PaperBin").GetComponent<Collider>());
        piece.SendMessage("OnTriggerExit", Find("PaperBin").GetComponent<Collider>());
        piece.SendMessage("OnMouseUp");
        Assert.True(piece.gameObject.activeSelf);
        Sort(piece, "PlasticBin");
        Assert.Equal(0.5f, Find("robot").GetComponent<Image>().fillAmount);
        Host.Seconds(1);
        Sort(Pieces.Single(), "PlasticBin");
        Assert.True(Find("winScreen"));
        // After the win, spawning stops and the timer stays at "0:2".
        Host.Seconds(5);
        Assert.Empty(Pieces);
        Assert.Equal("0:2", TextOf("timer"));
        Assert.False(Find("gameOverScreen"));
    }

    [Fact]
    public void TheRoundEndsWhenTheClockShowsZero()
    {
        Build(Recycling);
        RecyclingGameManager.recyclingGameManager.startGame();
        // These steps fall on either side of the 5-second start time.
        Host.Seconds(4.9f);
        Assert.False(Find("gameOverScreen"));
        Host.Seconds(0.2f);
        Assert.True(Find("gameOverScreen"));
        Assert.Equal("0:0", TextOf("timer"));
        // After game over, both the piece count and the timer stay as they are.
        int pieces = Pieces.Length;
        Host.Seconds(3);
        Assert.Equal(pieces, Pieces.Length);
        Assert.Equal("0:0", TextOf("timer"));
    }

    [Fact]
    public void PauseStopsTimeAndTheMenuButtonsLoadTheirScenes()
    {
        Build(Recycling);
        RecyclingGameManager manager = RecyclingGameManager.recyclingGameManager;
        manager.startGame();
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Find("pauseMenu"));
        // While paused, no piece spawns even after 3 seconds.
        Host.Seconds(3);
        Assert.Empty(Pieces);
        manager.togglePauseButton();
        Assert.Equal(1, Time.timeScale);
        manager.togglePause(true);
        Assert.Equal(0, Time.timeScale);
        manager.restartGame();
        Host.Frames(1);
        Assert.Equal("Test", Scene);
        Assert.True(Find("startScreen"));
        Host.Frames(1);
        // The manager is fetched again after the reload, because the earlier reference belonged to
        // the previous scene.
        manager = RecyclingGameManager.recyclingGameManager;
        manager.startGame();
        Host.Seconds(1.1f);
        Assert.Equal("0:4", TextOf("timer"));
        Assert.Single(Pieces);
        manager.BackToStartMenu();
        Host.Frames(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("StartScenes", Scene);
    }
}
