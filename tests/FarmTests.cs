/*
 * End-to-end tests of the farm game and its parts. Farm builds a whole scene: screens,
 * GumManManager with two levels, a field of plants, the player and the tomb. Tests drive it by
 * calling screen methods and by sending OnTriggerEnter2D to the player. Deliver waits for food to
 * spawn, carries the first piece found to the tomb and runs a frame, and most tests finish levels
 * this way. The in-game screen's one-second startUpTime is why tests wait 1.1 s after StartGame
 * before the round counts as Running. Further tests cover the dpad, movement speed and bounds,
 * GumMan paths, character purchases and tile sorting.
 */
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test gets a fresh host and empty PlayerPrefs from EngineTest, so best scores, trophies and
/// saved characters start from nothing.
/// </summary>
public class FarmTests : EngineTest
{
    /// <summary>
    /// Each food prefab carries the Pickup tag, a Food component holding its nutrient, and a
    /// Collider2D, which is what Touch passes to the player.
    /// </summary>
    static GameObject Food(string name, NutrionType type)
    {
        GameObject food = Host.Prefab(name);
        food.tag = "Pickup";
        food.AddComponent<Food>().foodType = type;
        food.AddComponent<Collider2D>();
        return food;
    }

    /// <summary>
    /// The tag (Tomb or GumMan) decides how the player reacts when this collider is sent to it.
    /// </summary>
    static Collider2D Touching(string name, string tag)
    {
        GameObject thing = Scenes.Obj(name);
        thing.tag = tag;
        return thing.AddComponent<Collider2D>();
    }

    /// <summary>The farm scene: its screens, GumManManager with two levels, the field, the player and the tomb.</summary>
    static void Farm()
    {
        GameObject canvas = Scenes.Obj("Canvas");
        var ui = Scenes.Obj("UIManager").AddComponent<UIManager>();
        ui.startScreen = Scenes.Obj("startScreen", canvas).AddComponent<StartScreen>();
        // The in-game screen starts inactive. Its startUpTime of 1 is the delay that tests wait
        // out with 1.1 s.
        ui.inGameUI = Scenes.Obj("inGame", canvas, false).AddComponent<InGameScreen>();
        ui.inGameUI.startUpTime = 1;
        ui.inGameUI.topBar = Scenes.Add<GUIAnimFREE>("topBar", ui.inGameUI.gameObject);
        ui.inGameUI.levelText = Scenes.Add<GUIAnimFREE>("levelBanner", ui.inGameUI.gameObject);
        ui.inGameUI.level = ui.inGameUI.levelText.gameObject.AddComponent<Text>();
        ui.inGameUI.Timer = Scenes.Add<Text>("timer", ui.inGameUI.gameObject);
        var counter = ui.inGameUI.foodCounter = Scenes.Add<FoodCounter>("counters", ui.inGameUI.gameObject);
        // Each nutrient slot holds a child named Counter. Reflection assigns the slot to the
        // FoodCounter field with the same name, so these strings must match those field names
        // exactly.
        foreach (string nutrient in new[] { "proteins", "carbs", "vitamins", "minerals", "fats" })
        {
            GameObject slot = Scenes.Obj(nutrient, counter.gameObject);
            Scenes.Add<Text>("Counter", slot);
            typeof(FoodCounter).GetField(nutrient).SetValue(counter, slot);
        }
        ui.gameOverScreen = Scenes.Obj("gameOver", canvas, false).AddComponent<GameOverScreen>();
        ui.gameOverScreen.gameObject.AddComponent<GUIAnimFREE>();
        ui.gameOverScreen.scoreText = Scenes.Add<Text>("score", ui.gameOverScreen.gameObject);
        ui.gameOverScreen.Highscore = Scenes.Add<Text>("best", ui.gameOverScreen.gameObject);
        ui.leaderboardScreen = Scenes.Obj("leaderboards", canvas, false).AddComponent<LeaderboardScreen>();

        var manager = Scenes.Obj("GumManManager").AddComponent<GumManManager>();
        // Level one needs one protein and one carb and gives 30 s. Level two needs two fats and
        // adds 20 s.
        manager.levels.Add(new Level { numberOfProteins = 1, numberOfCarbs = 1, additionalTime = 30 });
        manager.levels.Add(new Level { numberOfFats = 2, additionalTime = 20 });

        var spawner = Scenes.Obj("field").AddComponent<FruitSpawner>();
        // A spawn every 0.1 s fills the field quickly while tests wait.
        spawner.timeBetweenSpawn = 0.1f;
        // Two columns of two plants give four plant positions, (x, y) for x and y in 0 and 1.
        spawner.plantColumns = Enumerable.Range(0, 2).Select(x =>
        {
            GameObject column = Scenes.Obj("column" + x);
            for (int y = 0; y < 2; y++)
                Scenes.Obj("plant", column).transform.position = new Vector3(x, y);
            return column;
        }).ToArray();
        spawner.Protein = Food("Protein", NutrionType.Protein);
        spawner.Carb = Food("Carb", NutrionType.Carbs);
        spawner.Vitamin = Food("Vitamin", NutrionType.Vitamins);
        spawner.Mineral = Food("Mineral", NutrionType.Minerals);
        spawner.Fat = Food("Fat", NutrionType.Fats);

        GameObject player = Scenes.Obj("player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<PlayerMovement>();
        player.AddComponent<Player>();
        player.AddComponent<PlayerCollisions>();

        // The five overlay fields are filled by reflection with child objects of the same names. A
        // delivery turns on the overlay for its nutrient, as the round test checks.
        var tomb = Touching("tomb", "Tomb").gameObject.AddComponent<Tomb>();
        tomb.isEnabled = true;
        tomb.activeDuration = 1;
        foreach (string overlay in new[] { "pOverlay", "cOverlay", "vOverlay", "mOverlay", "fOverlay" })
            typeof(Tomb).GetField(overlay).SetValue(tomb, Scenes.Obj(overlay, tomb.gameObject));
    }

    /// <summary>
    /// This imitates a trigger contact by sending OnTriggerEnter2D to the player directly, with no
    /// physics step.
    /// </summary>
    static void Touch(Collider2D collider) => Player.instance.SendMessage("OnTriggerEnter2D", collider);

    /// <summary>Picks up each food of the field and puts it in the tomb.</summary>
    static void Deliver(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Waits up to 500 frames for any food to appear, then carries on either way. If none
            // appeared, First throws on the empty result.
            for (int wait = 0; wait < 500 && !UnityEngine.Object.FindObjectsOfType<Food>().Any(); wait++)
                Host.Frames(1);
            // The player picks up the first food found and then touches the tomb. The frame after
            // lets the delivery take effect.
            Touch(UnityEngine.Object.FindObjectsOfType<Food>().First().GetComponent<Collider2D>());
            Touch(Find("tomb").GetComponent<Collider2D>());
            Host.Frames(1);
        }
    }

    [Fact]
    public void ARoundPlaysFromTheStartScreenToGameOverAndAgain()
    {
        Build(Farm);
        // A stored best of 15 is below the 30 this round reaches, so the game over screen should
        // replace it.
        PlayerPrefs.SetInt("bestscore", 15);
        One<StartScreen>().StartGame();
        Assert.False(Find("startScreen"));
        GumManManager manager = GumManManager.instance;
        // The state is still Menu right after StartGame, because the 1 s startUpTime must pass
        // before Running.
        Assert.Equal(GameState.Menu, manager.gameState);
        Host.Seconds(1.1f);
        Assert.Equal(GameState.Running, manager.gameState);
        // 30s is level one's additionalTime.
        Assert.Equal("30s", TextOf("timer"));

        // Five seconds give the field time to spawn food.
        Host.Seconds(5);
        Food food = UnityEngine.Object.FindObjectsOfType<Food>().First();
        Touch(food.GetComponent<Collider2D>());
        // A picked-up food is parented to the player.
        Assert.Equal(Player.instance.transform, food.transform.parent);
        Touch(Find("tomb").GetComponent<Collider2D>());
        Host.Frames(1);
        Assert.True(Find(food.foodType == NutrionType.Protein ? "pOverlay" : "cOverlay"));
        // The counter for the delivered kind drops from 1 to 0, and the delivery scores 10.
        Assert.Equal("0", Find(food.foodType == NutrionType.Protein ? "proteins" : "carbs").transform.Find("Counter").GetComponent<Text>().text);
        Assert.Equal(10, manager.score);

        // Delivering the other level-one food completes the level. The 20 s bonus pushes timeLeft
        // above 40: about 30 - 6 + 20 = 44.
        Deliver(1);
        Assert.Equal(2, manager.currentLevel);
        Assert.Equal("Level 2", TextOf("levelBanner"));
        Assert.True(manager.timeLeft > 40);
        Host.Seconds(1.1f);
        // Only fats are expected in the field now, so one delivery leaves 1 fat.
        Deliver(1);
        Assert.Equal(1, manager.fatsLeft);

        // Touching GumMan ends the round. Three deliveries at 10 each make 30, which beats the
        // stored 15 and becomes the new best.
        Touch(Touching("gumman", "GumMan"));
        Assert.Equal(GameState.GameOver, manager.gameState);
        Assert.Equal("30", TextOf("score"));
        Assert.Equal("Best: 30", TextOf("best"));
        Assert.Equal(30, PlayerPrefs.GetInt("bestscore"));
        // Two more seconds leave GameOver unchanged, so an ended round does not restart by itself.
        Host.Seconds(2);
        Assert.Equal(GameState.GameOver, manager.gameState);

        // Second round: exit to the start screen, start again and finish level one with two
        // deliveries.
        One<GameOverScreen>().Exit();
        One<StartScreen>().StartGame();
        Host.Seconds(1.1f);
        Deliver(2);
        Assert.Equal(2, manager.currentLevel);
        Touch(Touching("gumman", "GumMan"));
        // Retry resets to level 1 with score 0 and totalFood 2 (level one's protein plus carb). It
        // also clears the field and restores movement speed 100.
        One<GameOverScreen>().Retry();
        Host.Frames(1);
        Assert.Equal((1, 0, 2), (manager.currentLevel, manager.score, manager.totalFood));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Food>());
        Assert.Equal(100, Player.instance.getController().movementSpeed);
        // After a retry, the start-up delay applies again before the round is Running.
        Host.Seconds(1.1f);
        Assert.Equal(GameState.Running, manager.gameState);
        Deliver(2);
        Assert.Equal(2, manager.currentLevel);
    }

    [Fact]
    public void TheClockEndsTheRoundAndTheGameOverPanelLeadsOn()
    {
        Build(Farm);
        One<StartScreen>().StartGame();
        // The 1.1 s start-up plus the full 30 s of level one runs the clock out.
        Host.Seconds(1.1f + 30);
        Assert.Equal(GameState.GameOver, GumManManager.instance.gameState);
        Assert.Equal("0s", TextOf("timer"));
        // Nothing was delivered and no best score was stored, so the best shown is 0.
        Assert.Equal("Best: 0", TextOf("best"));

        GameOverScreen panel = One<GameOverScreen>();
        panel.ShowLeaderboards();
        Assert.True(Find("leaderboards"));
        One<LeaderboardScreen>().HideLeaderboard();
        panel.gameObject.SetActive(true);
        // Exit from the game over panel should bring back the start screen and hide gameOver.
        panel.Exit();
        Assert.True(Find("startScreen"));
        Assert.False(Find("gameOver"));
    }

    [Fact]
    public void FoodDeliveredBeforeItsKindIsSpawnedAgainDoesNotStopTheSpawns()
    {
        Build(Farm);
        // Level one is replaced with three proteins. A protein may be delivered before the next
        // one spawns, and the level must still complete.
        GumManManager.instance.levels[0] = new Level { numberOfProteins = 3 };
        One<StartScreen>().StartGame();
        Host.Seconds(1.1f);
        Deliver(3);
        Assert.Equal(2, GumManManager.instance.currentLevel);
    }

    [Fact]
    public void ASecondCopyOfAFarmScreenLeavesTheFirstInCharge()
    {
        Build(Farm);
        One<StartScreen>().StartGame();
        Host.Seconds(1.1f);
        Touch(Touching("gumman", "GumMan"));
        GameOverScreen panel = One<GameOverScreen>();
        panel.ShowLeaderboards();
        One<LeaderboardScreen>().HideLeaderboard();
        // The current singleton of each screen and manager is recorded before any copies are
        // added.
        Object[] first = { InGameScreen.instance, UIManager.instance, GameOverScreen.instance, LeaderboardScreen.instance, FruitSpawner.instance, GumManManager.instance };
        // A full copy of the in-game screen and one new component of each other type are added.
        // After a frame, each static instance must still point at the original.
        Object.Instantiate(InGameScreen.instance.gameObject);
        GameObject copies = Scenes.Obj("copies");
        // Skip(1) leaves out InGameScreen, which was already copied as a whole object above.
        foreach (System.Type type in first.Skip(1).Select(o => o.GetType()))
            copies.AddComponent(type);
        Host.Frames(1);
        Assert.Equal(first, new Object[] { InGameScreen.instance, UIManager.instance, GameOverScreen.instance, LeaderboardScreen.instance, FruitSpawner.instance, GumManManager.instance });
        // Retry must still start a running round while the copies are present.
        panel.Retry();
        Host.Seconds(1.1f);
        Assert.Equal(GameState.Running, GumManManager.instance.gameState);
    }

    [Fact]
    public void AShortColumnLeavesItsRowEmptyAndAFullFieldWaitsForAFreePlant()
    {
        Build(() =>
        {
            Farm();
            // A third plant in column0 at (0, 2) makes that column longer than column1, so row 2
            // has a plant in one column only.
            Scenes.Obj("plant", Find("column0")).transform.position = new Vector3(0, 2);
        });
        // Six fats need more food than the five plant positions can hold at once.
        GumManManager.instance.levels[0] = new Level { numberOfFats = 6, additionalTime = 60 };
        One<StartScreen>().StartGame();
        Host.Seconds(1.1f + 10);
        Food[] field = Object.FindObjectsOfType<Food>();
        // After 10 s the field holds five foods, one per plant, each at a different position. The
        // sixth can appear only after a plant is freed.
        Assert.Equal(5, field.Length);
        Assert.Equal(5, field.Select(f => f.transform.position).Distinct().Count());
        // Each delivery frees a plant, so all six fats can spawn and be brought in.
        Deliver(6);
        Assert.Equal(2, GumManManager.instance.currentLevel);
        // Level two spawns for 2 s before the round ends, so Retry has food to clear.
        Host.Seconds(1.1f + 2);
        Touch(Touching("gumman", "GumMan"));
        One<GameOverScreen>().Retry();
        Host.Frames(1);
        Assert.Empty(Object.FindObjectsOfType<Food>());
    }

    /// <summary>
    /// Each arrow is a DpadAxis at a fixed screen position with its axis name and sign. Each test
    /// case presses exactly on one arrow.
    /// </summary>
    static DpadAxis Arrow(GameObject dpad, string axis, float value, Vector2 at)
    {
        var rect = Scenes.Obj(axis + value, dpad).AddComponent<RectTransform>();
        rect.position = at;
        var arrow = rect.gameObject.AddComponent<DpadAxis>();
        arrow.AxisName = axis;
        arrow.AxisMultiplier = value;
        return arrow;
    }

    /// <summary>
    /// Each row presses one arrow: right gives direction 1 and (1, 0), left gives 3 and (-1, 0), up
    /// gives 0 and (0, 1), down gives 2 and (0, -1).
    /// </summary>
    [Theory]
    [InlineData(200, 100, 1, 1, 0)]
    [InlineData(0, 100, 3, -1, 0)]
    [InlineData(100, 200, 0, 0, 1)]
    [InlineData(100, 0, 2, 0, -1)]
    public void DpadArrowsMoveThePlayerUntilThePointerComesUp(float x, float y, int direction, int dx, int dy)
    {
        Dpad dpad = null;
        Build(() =>
        {
            Farm();
            GameObject dpadObject = Scenes.Obj("dpad");
            dpad = dpadObject.AddComponent<Dpad>();
            dpad.DpadAxis = new[]
            {
                Arrow(dpadObject, "Horizontal", 1, new Vector2(200, 100)), Arrow(dpadObject, "Horizontal", -1, new Vector2(0, 100)),
                Arrow(dpadObject, "Vertical", 1, new Vector2(100, 200)), Arrow(dpadObject, "Vertical", -1, new Vector2(100, 0)),
            };
        });
        var body = Player.instance.GetComponent<Rigidbody2D>();
        // pointerId 3 identifies the press. Only a pointer-up with the same id should stop the
        // player.
        dpad.OnPointerDown(new PointerEventData { position = new Vector2(x, y), pointerId = 3 });
        Host.Frames(5);
        Assert.Equal(direction, Player.instance.GetComponent<Animator>().GetInteger("Direction"));
        Assert.Equal(new Vector2(dx, dy) * 2, body.velocity);
        // Velocity is 2 per axis unit, and five frames moving 0.2 means 0.02 s per frame.
        Assert.Equal(new Vector2(dx, dy) * 0.2f, (Vector2)Player.instance.transform.position, new Vector2Comparer());
        // Halving timeScale must not change the velocity set on the body.
        Time.timeScale = 0.5f;
        Host.Frames(1);
        Assert.Equal(new Vector2(dx, dy) * 2, body.velocity);
        // A release from a different pointer, id 4, leaves the movement going.
        dpad.OnPointerUp(new PointerEventData { pointerId = 4 });
        Host.Frames(1);
        Assert.NotEqual(Vector2.zero, body.velocity);
        dpad.OnPointerUp(new PointerEventData { pointerId = 3 });
        Host.Frames(1);
        Assert.Equal(Vector2.zero, body.velocity);
    }

    /// <summary>
    /// Treats vectors within 0.05 as equal. GetHashCode returns a constant so hashing never
    /// separates vectors that are nearly equal.
    /// </summary>
    class Vector2Comparer : System.Collections.Generic.IEqualityComparer<Vector2>
    {
        public bool Equals(Vector2 a, Vector2 b) => (a - b).magnitude < 0.05f;
        public int GetHashCode(Vector2 v) => 0;
    }

    [Fact]
    public void PlayerStopsAtTheBoundsAndSpeedsUpWithEachLevel()
    {
        Build(Farm);
        var movement = Player.instance.getController();
        // Level 1 runs at speed 100, as the retry check shows, so going to level 2 should raise
        // the speed to 115.
        GumManManager.instance.currentLevel = 2;
        Player.instance.goToNextLevel();
        // With no axis input and the player placed at x 7, one frame should leave the Animator
        // speed at 0.
        Player.instance.transform.position = new Vector3(7, 0);
        Assert.Equal(0, CnInputManager.GetAxis("Horizontal"));
        Host.Frames(1);
        Assert.Equal(115, movement.movementSpeed);
        Assert.Equal(0, movement.GetComponent<Animator>().speed);
    }

    [Fact]
    public void GumManLoopsItsPathAndTurnsToFaceItsWay()
    {
        GummanMovement walker = null;
        Build(() =>
        {
            Scenes.Obj("GumManManager").AddComponent<GumManManager>();
            GameObject gumman = Scenes.Obj("gumman");
            gumman.AddComponent<SpriteRenderer>();
            gumman.AddComponent<WallAvoidance>();
            walker = gumman.AddComponent<GummanMovement>();
            // The path runs from (2, 0) back to the origin, with a 0.5 s linger at each node.
            walker.pathNodes = new[] { new Vector2(2, 0), Vector2.zero };
            walker.lingerAtNodes = true;
            walker.lingerDuration = 0.5f;
        });
        var sprite = walker.GetComponent<SpriteRenderer>();
        Host.Seconds(0.5f);
        Assert.True(sprite.flipX);
        int legs = 0;
        // legs counts arrivals. Even legs wait for x above 1.9 (the node at 2) and odd legs for x
        // below 0.1 (the origin). At each arrival flipX must be true after an odd count and false
        // after an even one, and up to 500 frames are allowed for three legs.
        for (int i = 0; i < 500 && legs < 3; i++)
        {
            Host.Frames(1);
            float x = walker.transform.position.x;
            if (legs % 2 == 0 ? x > 1.9f : x < 0.1f)
                Assert.Equal(++legs % 2 == 1, sprite.flipX);
        }
        Assert.Equal(3, legs);

        // A Wall-tagged object 0.5 ahead in x, with velocity pointing at it, should produce
        // steering with negative x, away from the wall.
        GameObject wall = Scenes.Obj("wall");
        wall.tag = "Wall";
        wall.transform.position = new Vector3(walker.transform.position.x + 0.5f, 0);
        walker.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
        Assert.True(walker.GetComponent<WallAvoidance>().getSteering().x < 0);
    }

    [Fact]
    public void GumManWalksInAndStartsTheRoundAtTheEndOfItsPath()
    {
        Build(() =>
        {
            Scenes.Obj("GumManManager").AddComponent<GumManManager>();
            // gumman is built inactive and activated only after its path nodes and positions are
            // set.
            GameObject gumman = Scenes.Obj("gumman", null, false);
            gumman.AddComponent<GumManMoveScript>().pathNodes = new[] { Scenes.Obj("a").transform, Scenes.Obj("b").transform };
            gumman.transform.position = new Vector3(-1, 0);
            Find("a").transform.position = new Vector3(0, 1);
            Find("b").transform.position = new Vector3(1, 1);
            gumman.SetActive(true);
        });
        // One second in, the walk is unfinished and the state is still Menu. By six seconds the
        // walker has reached b at (1, 1) and started the round.
        Host.Seconds(1);
        Assert.Equal(GameState.Menu, GumManManager.instance.gameState);
        Host.Seconds(5);
        Assert.Equal(GameState.Running, GumManManager.instance.gameState);
        Assert.True(Vector2.Distance(Find("gumman").transform.position, new Vector2(1, 1)) < 0.05f);
    }

    [Fact]
    public void CharactersAreBoughtWithTrophiesAndKept()
    {
        CharacterSelect select = null;
        // Each call rebuilds the character screen in a new Test scene, so later calls show what
        // was saved.
        void Screen() => Build(() =>
        {
            select = Scenes.Obj("characters").AddComponent<CharacterSelect>();
            select.characterTrophies = Scenes.Add<Text>("trophies");
            // Seven characters at 40 trophies each. With none bought, the test expects model6, the
            // last one, as the selected player.
            for (int i = 0; i < 7; i++)
                select.playerCharacter.Add(new CharacterSelect.Character { model = Scenes.Obj("model" + i), price = 40, buyButton = Scenes.Obj("buy" + i), selectButton = Scenes.Obj("select" + i, null, false) });
        });
        Screen();
        Assert.Equal("model6", select.player().name);
        // 70 trophies buy character 2 for 40, leaving 30. That is too few for character 3, so the
        // balance stays 30.
        PlayerPrefs.SetInt("Trophies", 70);
        select.buyCharacter(2);
        Assert.Equal("30", select.characterTrophies.text);
        select.buyCharacter(3);
        Assert.Equal(30, PlayerPrefs.GetInt("Trophies"));
        select.selectCharacter(2);
        Assert.Equal("model2", select.player().name);

        // On reopening, the bought character 2 shows its select button and character 3 still shows
        // its buy button.
        Screen();
        Assert.True(Find("select2") && !Find("buy2"));
        Assert.True(Find("buy3") && !Find("select3"));
        // Overwriting CharacterData.dat with text that is not JSON makes the next screen offer
        // character 2 for sale again.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "CharacterData.dat"), "not json");
        Screen();
        Assert.True(Find("buy2"));
    }

    [Fact]
    public void TilesPutThePlayerBehindOrInFront()
    {
        Build(() =>
        {
            Scenes.Obj("player").AddComponent<Player>();
            GameObject tile = Scenes.Obj("tile");
            tile.AddComponent<SpriteRenderer>();
            tile.AddComponent<Tile>();
            // The tile sits at y 1. With the player at y 0 the tile is on AboveCrop, and moving
            // the player to y 0.9 must switch it to BelowCrop after a frame.
            tile.transform.position = new Vector3(0, 1);
        });
        var tile = One<Tile>().GetComponent<SpriteRenderer>();
        Assert.Equal("AboveCrop", tile.sortingLayerName);
        Player.instance.transform.position = new Vector3(0, 0.9f);
        Host.Frames(1);
        Assert.Equal("BelowCrop", tile.sortingLayerName);
    }
}
