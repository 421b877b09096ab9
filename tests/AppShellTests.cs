/*
 * Drives the app's shell scenes under a simulated engine clock and checks what a player would see:
 * scene switches, menu and dialog states, saved progress and coins, sound and the account screen.
 * Each test opens a scene with Scenes.Open, often after swapping in a builder that creates only
 * the objects under test. It then advances time with Host.Seconds, Host.Frames or Host.Press and
 * asserts on scene names, PlayerPrefs, UI text and active flags. Objects captured inside a builder
 * lambda are set only when Scenes.Open runs that builder, so the helpers return them after
 * opening. Find, One, TextOf, Scene, Build and log come from the EngineTest base.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class AppShellTests : EngineTest
{
    [Fact]
    public void OpeningLoadsStartScenesBehindTheLoadingDialog()
    {
        Scenes.Open("Opening");
        Assert.True(Find("loadingDialog"));
        Image bar = GameManager.gameManager.loadingScreen.loadingBar;
        // Time is advanced first so that sampling starts while the load is under way rather than
        // before it.
        Host.Seconds(0.9f);
        var fills = new List<float>();
        // One sample is taken per frame, for at most 25 frames, stopping once the scene has
        // changed; the increment runs Host.Frames(1) after each sample. At least one sample
        // strictly between 0 and 1 proves the bar was seen part-filled rather than jumping from
        // empty to full.
        for (int i = 0; i < 25 && Scene == "Opening"; i++, Host.Frames(1))
            fills.Add(bar.fillAmount);
        Assert.Contains(fills, f => f > 0 && f < 1);
        Assert.Equal("StartScenes", Scene);
        // The label is read a frame after the switch, which gives the new scene's scripts a frame
        // to fill it.
        Host.Frames(1);
        Assert.Equal("Level 1", TextOf("level"));
    }

    static StoryNarrator Splash(bool alwaysFirst)
    {
        StoryNarrator narrator = null;
        // This replaces the Splash builder, so Scenes.Open builds only these objects. narrator is
        // assigned inside the lambda and stays null until Scenes.Open runs it.
        Scenes.builders["Splash"] = () =>
        {
            var splash = Scenes.Obj("splash").AddComponent<SplashScreen>();
            splash.isAlwaysFirstGame = alwaysFirst;
            splash.waitTime = 1;
            GameObject parent = Scenes.Obj("imageParent");
            parent.AddComponent<RectTransform>();
            splash.movingImage = Scenes.Obj("movingImage", parent).AddComponent<RectTransform>();
            GameObject story = Scenes.Obj("story", null, false);
            story.AddComponent<AudioSource>();
            story.AddComponent<CanvasGroup>();
            narrator = splash.storyNarrator = story.AddComponent<StoryNarrator>();
            narrator.splash = splash;
            narrator.messageText = Scenes.Add<Text>("message", story);
            narrator.messageImage = Scenes.Add<Image>("image", story);
            narrator.canvasGroup = narrator.messageImage.gameObject.AddComponent<CanvasGroup>();
            // There is a single three-character message with a half-second wait, so the typing and
            // the hand-over to the next scene stay within a few simulated seconds.
            narrator.messageList.Add(new Message { message = "Hi.", waitTime = 0.5f, storyImage = new Sprite() });
        };
        Scenes.Open("Splash");
        return narrator;
    }

    [Fact]
    public void StoryIsTypedLetterByLetterThenMainGameLoadsAndALaterLaunchSkipsIt()
    {
        StoryNarrator narrator = Splash(false);
        // Right after opening, only the first letter is expected to be shown; by 0.3 s later all
        // three letters of "Hi." are expected.
        Assert.Equal("H", narrator.messageText.text);
        Host.Seconds(0.3f);
        Assert.Equal("Hi.", narrator.messageText.text);
        Assert.True(narrator.canvasGroup.alpha > 0);
        Host.Seconds(6);
        Assert.Equal("MainGame", Scene);

        // The second launch runs after the first one has finished. With isAlwaysFirstGame false,
        // the story is expected to stay inactive and the splash is expected to move on to MainGame
        // once its one-second waitTime has passed, which the 1.2 s below covers.
        narrator = Splash(false);
        Assert.False(narrator.gameObject.activeSelf);
        Host.Seconds(1.2f);
        Assert.Equal("MainGame", Scene);
    }

    [Fact]
    public void MenuButtonsFollowTheUnlockedCountAndItsScreensToggle()
    {
        PlayerPrefs.SetInt("ananselock", 1);
        Scenes.Open("StartScenes");
        var menu = One<StartUIManager>();
        // Only the first of the five level buttons is expected to be interactable in this state.
        Assert.Equal(new[] { true, false, false, false, false }, menu.levelButtons.Select(b => b.interactable));

        GameObject next = Scenes.Obj("nextScreen", null, false);
        // While the family content is locked, asking for the next screen is expected to show the
        // locked screen and leave the target inactive. After unlockAnanseFamily, the same call
        // activates the target.
        menu.nextAnanseFamilyScreen(next);
        Assert.True(menu.ananseLockedFamilyScreens.activeSelf);
        Assert.False(next.activeSelf);
        GameManager.gameManager.unlockAnanseFamily();
        menu.nextAnanseFamilyScreen(next);
        Assert.True(next.activeSelf);
        menu.closeAnanseFamilyScreen();
        Assert.False(menu.ananseLockedFamilyScreens.activeSelf);
        Assert.True(menu.ananseFamilyMain.activeSelf);

        menu.toggleContentLockedScreen();
        Assert.True(GameManager.gameManager.contentLockedScreen.activeSelf);
        menu.returnHome();
        Host.Seconds(1.2f);
        // returnHome reloads StartScenes after a delay, so a new StartUIManager replaces the old
        // one. The reference must be fetched again before further calls.
        Assert.NotSame(menu, One<StartUIManager>());
        menu = One<StartUIManager>();
        // Index 6 is expected to lead to AdinkraCards one frame later.
        menu.LoadScene(6);
        Host.Frames(1);
        Assert.Equal("AdinkraCards", Scene);
    }

    [Fact]
    public void ComprehensionBeyondTheReleasedLevelsShowsTheContentLockedScreen()
    {
        PlayerPrefs.SetInt("compLevel", 2);
        // The builder creates only the manager, so the check runs on opening. A compLevel of 2 is
        // expected to count as past the released levels and to bring up the content-locked screen.
        Scenes.builders["Comprehension"] = () => Scenes.Manager();
        Scenes.Open("Comprehension");
        Assert.True(GameManager.gameManager.contentLockedScreen.activeSelf);
    }

    [Fact]
    public void SceneTravelKeepsTheLevelAndThePreviousScene()
    {
        Scenes.builders["UserAccount"] = () => Scenes.Manager();
        Scenes.Open("StartScenes");
        GameManager.gameManager.loadLevel(1);
        // Scene loads started by the manager take effect after a delay; the 1.2 s waits throughout
        // this test cover it.
        Host.Seconds(1.2f);
        Assert.Equal("Comprehension", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("level"));

        GameManager.gameManager.loadPreviousLevel();
        Host.Seconds(1.2f);
        Assert.Equal("StartScenes", Scene);
        GameManager.gameManager.loadAccountSettings();
        Host.Seconds(1.2f);
        Assert.Equal("UserAccount", Scene);
        GameManager.gameManager.loadStartLevel();
        Host.Seconds(1.2f);
        Assert.Equal("StartScenes", Scene);

        PlayerPrefs.SetInt("compLevel", 4);
        GameManager.gameManager.resetLockedContent();
        // resetLockedContent is expected to drop compLevel back to 1 at once and then return to
        // StartScenes after the usual delay.
        Assert.Equal(1, PlayerPrefs.GetInt("compLevel"));
        Host.Seconds(1.2f);
        Assert.Equal("StartScenes", Scene);

        GameObject panel = Find("home");
        GameManager.gameManager.toggleGameObject(panel);
        Assert.False(panel.activeSelf);
        GameManager.gameManager.quitGame();
        GameManager.gameManager.openHttpLink("https://example.org/");
        // Quitting and opening a link only leave entries in the test log, which is what these two
        // checks rely on.
        Assert.Contains("Application.Quit", log);
        Assert.Contains("OpenURL https://example.org/", log);

        GameManager.gameManager.unlockMatch3();
        GameManager.gameManager.loadMatch3();
        // Match3 loads later than the other scenes: the scene is still StartScenes after 2.5 s and
        // is Match31 by 4 s in total.
        Host.Seconds(2.5f);
        Assert.Equal("StartScenes", Scene);
        Host.Seconds(1.5f);
        Assert.Equal("Match31", Scene);
    }

    [Fact]
    public void LoadPreviousLevelOnAFirstRunOnlyLogs()
    {
        Scenes.Open("StartScenes");
        GameManager.gameManager.loadPreviousLevel();
        Host.Seconds(1.5f);
        Assert.Equal("StartScenes", Scene);
        // With no scene visited before, loadPreviousLevel is expected to stay put and only log.
        Assert.Contains("no previous scene to load", log);
    }

    [Fact]
    public void ProgressAndCoinsAreKept()
    {
        // This static count caps the unlocks below at three levels.
        GameManager.RELEASED_LEVELS = 3;
        Scenes.Open("StartScenes");
        GameManager manager = GameManager.gameManager;
        manager.unlockNextLevel();
        manager.unlockNextLevel();
        // Starting from level 1, two unlocks give compLevel 3. A third unlock stays at 3 because
        // RELEASED_LEVELS is 3.
        Assert.Equal(3, PlayerPrefs.GetInt("compLevel"));
        manager.unlockNextLevel();
        Assert.Equal(3, manager.NUM_COMPREHENSION_UNLOCKED_LEVELS);
        manager.loadStartLevel();
        Host.Seconds(1.2f);
        Assert.NotSame(manager, GameManager.gameManager);
        // After the reload, the new scene's SetUnlocked is expected to enable exactly the first
        // three buttons, matching the three unlocked levels.
        Assert.Equal(new[] { true, true, true, false, false }, One<SetUnlocked>().levelButtons.Select(b => b.interactable));
        manager = GameManager.gameManager;

        manager.lockLevels();
        Assert.True(manager.checkLevelsLocked());
        manager.unlockLevels();
        Assert.False(manager.checkLevelsLocked());
        manager.unlockAnanseFamily();
        manager.setUnlockLevels();
        Assert.False(manager.ananseLocked);

        manager.updateCoins(5);
        manager.updateCoins(-2);
        // The coin changes add up, 5 + (-2) = 3, and the total is shown in the coins label as well
        // as returned by getCoins.
        Assert.Equal("3", TextOf("coins"));
        Assert.Equal(3, manager.getCoins());
    }

    [Fact]
    public void CardsUnlockWithTheirDialogAndScoresGoToTheLeaderboards()
    {
        Scenes.Open("StartScenes");
        GameManager manager = GameManager.gameManager;
        manager.unlockOneAdinkraCard();
        Assert.True(manager.unlockAdinkraCard.activeSelf);
        Assert.True(manager.unlockAdinkraCard.GetComponent<GUIAnimFREE>().movedIn);
        manager.unlockAdinkraTourismCard(2);
        Assert.True(manager.unlockTourismAndAdinkraCard.activeSelf);
        // One card from unlockOneAdinkraCard plus two from unlockAdinkraTourismCard(2) give an
        // Adinkra count of 3. The tourism count of 2 is expected as the latest score reported to
        // the tourism leaderboard.
        Assert.Equal(3, manager.getAdinkraNum());
        Assert.Equal(2, manager.getTourismNum());
        IScore[] reported = null;
        Social.LoadScores(manager.TOURISM_LEADERBOARDS_ID, scores => reported = scores);
        Assert.Equal(2, reported.Last().value);

        manager.unlockMatch3();
        Assert.True(manager.match3Dialog.GetComponent<GUIAnimFREE>().movedIn);
    }

    [Fact]
    public void SoundTogglesMuteTheListenerAndTheSources()
    {
        Scenes.Open("StartScenes");
        GameManager.gameManager.toggleAudio();
        // toggleAudio flips the global listener volume between 0 and 1.
        Assert.Equal(0, AudioListener.volume);
        GameManager.gameManager.toggleAudio();
        Assert.Equal(1, AudioListener.volume);

        AudioManager audio = null;
        Build(() =>
        {
            audio = Scenes.Obj("audio").AddComponent<AudioManager>();
            var clip = Resources.Load<AudioClip>("Audio/cat");
            audio.soundtrack = Scenes.Add<AudioSource>("soundtrack");
            audio.buttonClick = Scenes.Add<AudioSource>("click");
            // Only the click source gets a clip, so it is the only one whose isPlaying can show
            // whether a play call went through.
            audio.buttonClick.clip = clip;
            audio.turnSFX = Scenes.Add<AudioSource>("turn");
            audio.jumpSFX = Scenes.Add<AudioSource>("jump");
            audio.newHighscoreSFX = Scenes.Add<AudioSource>("highscore");
            Scenes.Obj("start").AddComponent<StartScreen>();
        });
        One<StartScreen>().toggleSound();
        // StartScreen.toggleSound is expected to mute the AudioManager's sources. While they are
        // muted, playButtonClick is expected not to start the click.
        Assert.True(audio.soundtrack.mute && audio.jumpSFX.mute);
        audio.playButtonClick();
        Assert.False(audio.buttonClick.isPlaying);
        // toggleMute returns the new muted state: false here, because it unmutes after toggleSound
        // muted. The click then plays.
        Assert.False(audio.toggleMute());
        audio.playButtonClick();
        Assert.True(audio.buttonClick.isPlaying);
    }

    [Fact]
    public void ScreensArePushedAndPoppedAndGoingHomeLeavesTheFirstScreen()
    {
        Scenes.Open("StartScenes");
        var screens = new[] { "a", "b", "c" }.Select(n => Scenes.Obj(n, null, false)).ToArray();
        var toggle = One<ToggleGameobjectActive>();
        foreach (GameObject screen in screens)
            toggle.toggleActive(screen);
        ScreenTracker tracker = ScreenTracker.screenTracker;
        // The three pushed screens sit on top of one entry already present in StartScenes, giving
        // a depth of 4.
        Assert.Equal(4, tracker.screenDepth);

        // Escape is handled on the next frame, popping only the top screen and leaving a depth of
        // 3.
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.False(screens[2].activeSelf);
        Assert.Equal(3, tracker.screenDepth);

        toggle.toggleActive(screens[2]);
        // Descending to the start screen is expected to deactivate every pushed screen and leave
        // only the bottom entry.
        tracker.descendToLastStartScreen(null);
        Assert.All(screens, s => Assert.False(s.activeSelf));
        Assert.Equal(1, tracker.screenDepth);
        Assert.Single(tracker.screenObjects);

        toggle.toggleActive(screens[0]);
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.False(screens[0].activeSelf);
        // Popping the last pushed screen leaves the home panel visible.
        Assert.True(Find("home"));

        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        // At the bottom of the stack, Escape opens the quit dialog instead of popping, and a
        // second Escape closes it.
        Assert.True(tracker.quitGameDialog.activeSelf);
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.False(tracker.quitGameDialog.activeSelf);

        GameObject panel = Scenes.Dialog("panel");
        toggle.toggleMoveIn(panel);
        // Moving a dialog in pushes it like a screen, and moving it out pops it again.
        Assert.Equal(2, tracker.screenDepth);
        toggle.toggleMoveOut(panel);
        Assert.False(panel.GetComponent<GUIAnimFREE>().movedIn);
        Assert.Equal(1, tracker.screenDepth);
        // The simple variants are checked only for their animation state, not for any depth
        // change.
        toggle.simpleToggleActive(panel);
        toggle.simpleToggleMoveOut(panel);
        Assert.False(panel.GetComponent<GUIAnimFREE>().movedIn);
    }

    static useracc Account()
    {
        useracc account = null;
        // This builds a minimal UserAccount scene. account is assigned only when Scenes.Open runs
        // the builder.
        Scenes.builders["UserAccount"] = () =>
        {
            account = Scenes.Obj("account").AddComponent<useracc>();
            account.userName = Scenes.Add<Text>("userName");
            account.codeTextField = Scenes.Add<InputField>("code");
            account.profilePicture = Scenes.Add<Image>("picture");
            account.profilePictureLoading = Scenes.Obj("pictureLoading");
            account.checkingDialog = Scenes.Dialog("checking");
            account.failureDialog = Scenes.Dialog("failure");
            account.succesDialog = Scenes.Dialog("success");
        };
        Scenes.Open("UserAccount");
        return account;
    }

    [Fact]
    public void AccountShowsTheUserAndTheVoucherServerRefusesACode()
    {
        useracc account = Account();
        Assert.Equal(Social.localUser.userName, account.userName.text);

        account.codeTextField.text = "ABCDE12345";
        account.checkVoucher();
        Assert.True(account.checkingDialog.activeSelf);
        // The voucher check finishes outside the simulated clock, so the loop sleeps real time: 10
        // ms per frame for up to 500 frames, about 5 s. It stops as soon as the code field has
        // been cleared.
        for (int i = 0; i < 500 && account.codeTextField.text != ""; i++)
        {
            System.Threading.Thread.Sleep(10);
            Host.Frames(1);
        }
        Assert.Equal("", account.codeTextField.text);
        // The failure dialog is expected within 1.6 s of the reply and hidden again 3.2 s later.
        // The success dialog never shows.
        Host.Seconds(1.6f);
        Assert.True(account.failureDialog.activeSelf);
        Host.Seconds(3.2f);
        Assert.False(account.failureDialog.activeSelf);
        Assert.False(account.succesDialog.activeSelf);
    }

    [Fact]
    public void AnEmptyVoucherCodeAsksForOne()
    {
        useracc account = Account();
        account.checkVoucher();
        // With an empty code, focus moves to the field and no check starts.
        Assert.True(account.codeTextField.isFocused);
        Assert.False(account.checkingDialog.activeSelf);
    }

    [Fact]
    public void SaveDataRoundTrips()
    {
        Scenes.Open("StartScenes");
        GameData data = Scenes.Obj("data").AddComponent<GameData>();
        data.saveGameName = Path.Combine(Application.persistentDataPath, "save");
        data.highScore = 42;
        // LevelData takes levelNumber, score and coinAmount, in the order the round trip below
        // reads them back.
        data.SaveLevelsData(LevelTypes.Comprehension, new LevelData(1, 2, 3));
        data.SaveLevelsData(LevelTypes.SpellingBees, new LevelData(4, 50, 3));
        data.highScore = data.lastComprehensionLevels = data.lastSpellingBeesLevels = 0;
        data.LoadLevelsData();
        // After the fields are zeroed, loading is expected to restore each type's last level, 1
        // and 4, and a high score of 50. That is the SpellingBees score, not the 42 set earlier
        // nor the Comprehension score of 2.
        Assert.Equal((50, 1, 4), (data.highScore, data.lastComprehensionLevels, data.lastSpellingBeesLevels));

        data.setLevelData(new LevelData(2, 30, 7));
        LevelData read = data.readBytesData(data.getLevelData());
        Assert.Equal((2, 30, 7), (read.levelNumber, read.score, read.coinAmount));
        // Bytes holding a DOCTYPE with an entity declaration are expected to make readBytesData
        // throw instead of returning data.
        Assert.ThrowsAny<System.Exception>(() => data.readBytesData(System.Text.Encoding.UTF8.GetBytes("<!DOCTYPE x [<!ENTITY e 'x'>]><LevelData/>")));
    }
}
