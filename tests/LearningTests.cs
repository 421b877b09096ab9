/*
 * Tests of the learning activities. The constructor registers builders for ScienceActivity,
 * ScienceQuiz and the two card scenes, each laying out the page objects and references its script
 * reads; Comprehension, Question and StartScenes come from the app's registered scenes. Tests open
 * a scene by name, call the script's button methods directly, and check popups by looking them up
 * by name. GameObject.Find only finds active objects, so a successful lookup means the popup is
 * showing. Tokens and unlock counts are read back through PlayerPrefs and GameManager. The later
 * tests build single components (spelling bee, tips, video, country map, match-3 board) with Build
 * and drive them through Host frames, key presses and SendMessage.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Scene builders are added per test instance on top of the scenes that EngineTest restores.
/// </summary>
public class LearningTests : EngineTest
{
    /// <summary>
    /// The base constructor runs first and restores the app's scenes, so these four entries are
    /// added after it and last only for this test.
    /// </summary>
    public LearningTests()
    {
        Scenes.builders["ScienceActivity"] = ScienceActivity;
        Scenes.builders["ScienceQuiz"] = ScienceQuiz;
        Scenes.builders["AdinkraCards"] = () => Cards<cardScript>();
        Scenes.builders["KnowingGhanaCards"] = () => Cards<knowingGhana>();
    }

    static void ScienceActivity()
    {
        Scenes.Manager();
        var page = Scenes.Obj("activity");
        page.AddComponent<Image>();
        page.AddComponent<AudioSource>();
        var script = page.AddComponent<scienceactivityScript>();
        script.levelText = Scenes.Add<Text>("levelText", page);
        script.adinkraToken = Scenes.Add<Text>("tokens", page);
        script.levelCompleteSound = Scenes.Add<AudioSource>("levelCompleteSound", page);
        script.scienceQues = Scenes.Add<Button>("scienceQues", page).gameObject;
        script.passageQues = Scenes.Add<Button>("passageQues", page).gameObject;
        // The popup children are looked up by name, as level_complete is in the step test.
        GameObject popup = Scenes.Obj("popups", page);
        foreach (string name in new[] { "correct", "incorrect", "level_complete", "level_unlocked" })
            Scenes.Obj(name, popup);
    }

    static void ScienceQuiz()
    {
        Scenes.Manager();
        // QuizPage creates the page with these popup names. restartBtn is then found by name, so
        // QuizPage must create it.
        GameObject page = Scenes.QuizPage(new[] { "correct", "incorrect", "level_complete", "level_unlocked", "end" });
        var script = page.AddComponent<scienceQuizScript>();
        script.question = Scenes.Add<Text>("question", page);
        script.levelText = Scenes.Add<Text>("levelText", page);
        script.adinkraToken = Scenes.Add<Text>("tokens", page);
        script.restartBtn = Find("restartBtn");
        script.correctSound = Scenes.Add<AudioSource>("correctSound", page);
        script.incorrectSound = Scenes.Add<AudioSource>("incorrectSound", page);
        script.levelUnlockedSound = Scenes.Add<AudioSource>("levelUnlockedSound", page);
    }

    static void Cards<T>() where T : MonoBehaviour
    {
        Scenes.Manager();
        var page = Scenes.Obj("cards");
        page.AddComponent<Image>();
        page.AddComponent<AudioSource>();
        // dynamic lets one builder set fields of the same names on both cardScript and
        // knowingGhana. A missing field would fail only at run time.
        dynamic script = page.AddComponent<T>();
        script.adinkraToken = Scenes.Add<Text>("tokens", page);
        script.correctSound = Scenes.Add<AudioSource>("correctSound", page);
        script.lockedSound = Scenes.Add<AudioSource>("lockedSound", page);
        GameObject textWrap = Scenes.Obj("textWrap", page);
        textWrap.AddComponent<RectTransform>();
        script.passage = Scenes.Add<Text>("description", textWrap);
        GameObject popup = Scenes.Obj("popups", page);
        Scenes.Obj("end", popup);
        Scenes.Obj("locked", popup);
    }

    [Fact]
    public void PassageIsReadSectionBySectionThenOffersTheActivities()
    {
        Scenes.Open("Comprehension");
        var reading = One<passageScript>();
        Assert.StartsWith("Long ago", TextOf("passageText"));
        Assert.Equal("section1", reading.GetComponent<Image>().sprite.name);
        Assert.True(reading.GetComponent<AudioSource>().isPlaying);
        Assert.True(Find("headphones"));
        // After 2.1 s the activity popup is still not shown while the first section plays.
        Host.Seconds(2.1f);
        Assert.False(Find("activity_popup"));

        reading.nextPassSection();
        reading.nextPassSection();
        Assert.Equal("section3", reading.bgImage.sprite.name);
        Assert.True(reading.GetComponent<RectTransform>() == null && Find("textWrap").transform.localPosition.y < 0);
        reading.prevPassSection();
        Assert.StartsWith("He carried", TextOf("passageText"));
        reading.restartPassSection();
        // restartPassSection returns to index 0. Three nexts then pass the third and last section
        // and open select_activity.
        Assert.Equal(0, reading.currentPassSection);
        reading.nextPassSection();
        reading.nextPassSection();
        reading.nextPassSection();
        Assert.True(Find("select_activity"));
        reading.loadComprehension();
        // Scene loads take a few frames, so five are run before the scene name is checked.
        Host.Frames(5);
        Assert.Equal("Question", Scene);
    }

    [Fact]
    public void EscapeOnTheFirstSectionGoesBackToThePreviousScene()
    {
        Scenes.Open("StartScenes");
        // The passage is entered from StartScenes through loadLevel(1), so Escape on the first
        // section should lead back there.
        GameManager.gameManager.loadLevel(1);
        Host.Seconds(1.2f);
        Host.Press(KeyCode.Escape);
        Host.Seconds(1.2f);
        Assert.Equal("StartScenes", Scene);
    }

    static questionScript Questions()
    {
        Scenes.Open("Question");
        return One<questionScript>();
    }

    [Fact]
    public void QuestionsCheckAnswersAndAPerfectRunOffersMatch3()
    {
        questionScript quiz = Questions();
        Assert.Equal("What did Father Ananse hide in the pot?", quiz.question.text);
        Assert.Equal("His wisdom", Find("optionB").transform.Find("Text").GetComponent<Text>().text);
        // A wrong answer shows incorrect and earns no token.
        quiz.checkAnswer("His gold");
        Assert.True(Find("incorrect"));
        Assert.Equal(0, quiz.token);
        // Answers are compared without regard to case: his wisdom is accepted for the option His
        // wisdom.
        foreach (string answer in new[] { "his wisdom", "Forest", "Ntikuma", "A great rock", "Men" })
        {
            quiz.checkAnswer(answer);
            Assert.True(Find("correct"));
            Assert.True(Find("continueBtn").GetComponent<Button>().interactable);
            quiz.closePopups();
            quiz.nextQuestion();
        }
        Assert.True(Find("level_complete"));
        Assert.Equal(5, PlayerPrefs.GetInt("tokens"));
        // Five correct answers give five tokens, and about 4 s later the match-3 unlock appears.
        Host.Seconds(4.1f);
        Assert.True(Find("match3_unlocked"));
        Assert.True(quiz.playMatch3.activeSelf);
        quiz.openMatch3();
        Assert.True(GameManager.gameManager.match3Dialog.activeSelf);
    }

    [Fact]
    public void RestartTakesBackOnlyThisRunsTokensAndASkipRulesOutTheBonus()
    {
        PlayerPrefs.SetInt("tokens", 10);
        questionScript quiz = Questions();
        quiz.checkAnswer("His wisdom");
        quiz.nextQuestion();
        quiz.checkAnswer("Forest");
        // Starting from 10 tokens, the two answered questions add tokens that restart takes back.
        // A second restart takes no more, so the count returns to 10.
        quiz.restart();
        quiz.restart();
        Assert.Equal(10, quiz.token);
        Assert.Equal("What did Father Ananse hide in the pot?", quiz.question.text);
        Assert.Equal("His wisdom", Find("optionB").transform.Find("Text").GetComponent<Text>().text);
        Assert.True(Find("optionB").GetComponent<Button>().interactable);

        foreach (string answer in new[] { "His wisdom", "Forest", "Ntikuma", "A great rock", "Men" })
        {
            quiz.checkAnswer(answer);
            quiz.nextQuestion();
        }
        Host.Seconds(4.1f);
        Assert.True(Find("match3_unlocked"));

        // Restart takes back the 5 tokens of the perfect run. After a skip, four correct answers
        // give 10 + 4 = 14, and only level_complete is offered, not the match-3 bonus.
        quiz.restart();
        quiz.skip();
        foreach (string answer in new[] { "Forest", "Ntikuma", "A great rock", "Men" })
        {
            quiz.checkAnswer(answer);
            quiz.nextQuestion();
        }
        Host.Seconds(4.1f);
        Assert.True(Find("level_complete"));
        Assert.Equal(14, PlayerPrefs.GetInt("tokens"));
        quiz.loadScience();
        Host.Frames(5);
        Assert.Equal("ScienceActivity", Scene);
    }

    [Fact]
    public void ScienceActivityStepsThroughItsImagesWithQuizButtonsWhereDataExists()
    {
        Scenes.Open("ScienceActivity");
        var activity = One<scienceactivityScript>();
        Assert.Equal(3, activity.imageSprites.Length);
        Assert.True(activity.scienceQues.GetComponent<Button>().interactable);
        Assert.True(activity.passageQues.GetComponent<Button>().interactable);
        activity.nextStep();
        activity.nextStep();
        // Two nexts from step1 reach step3, prev returns to step2, and two more nexts pass the end
        // to level_complete.
        Assert.Equal("step3", activity.bgImage.sprite.name);
        activity.prevStep();
        Assert.Equal("step2", activity.bgImage.sprite.name);
        activity.nextStep();
        activity.nextStep();
        Assert.True(Find("level_complete"));
        activity.loadQuiz();
        Host.Frames(5);
        Assert.Equal("ScienceQuiz", Scene);
    }

    [Fact]
    public void ScienceQuizSavesEachTokenAndEnds()
    {
        Scenes.Open("ScienceQuiz");
        var quiz = One<scienceQuizScript>();
        Assert.Equal("What does a seed need to grow?", quiz.question.text);
        quiz.checkAnswer("Sand");
        Assert.True(Find("incorrect"));
        // Answers are matched without regard to case here too: water matches Water.
        quiz.checkAnswer("water");
        quiz.nextQuestion();
        quiz.checkAnswer("Leaf");
        // Each correct answer is saved to PlayerPrefs at once, giving 2.
        Assert.Equal(2, PlayerPrefs.GetInt("tokens"));
        quiz.restart();
        quiz.restart();
        // Restart takes both tokens back to 0, and repeating it leaves 0.
        Assert.Equal(0, PlayerPrefs.GetInt("tokens"));
        Assert.Equal("Water", Find("optionB").transform.Find("Text").GetComponent<Text>().text);
        Assert.True(Find("optionB").GetComponent<Button>().interactable);
        foreach (string answer in new[] { "Water", "Leaf" })
        {
            quiz.checkAnswer(answer);
            quiz.nextQuestion();
        }
        // Skipping the third question ends the quiz with end shown and the two earned tokens.
        quiz.skip();
        Assert.True(Find("end"));
        Assert.Equal("2", TextOf("tokens"));
    }

    [Theory]
    [InlineData(2, "locked")]
    [InlineData(3, "end")]
    [InlineData(4, "end")]
    public void AdinkraCardsStopAtTheUnlockedCount(int unlocked, string popup)
    {
        PlayerPrefs.SetInt("adinkra", unlocked);
        Scenes.Open("AdinkraCards");
        var cards = One<cardScript>();
        for (int i = 0; i < 3; i++)
            cards.nextStep();
        // currentStep stops one below the smaller of the unlocked count and the 3 cards. With 2
        // unlocked it stays at 1 and shows locked; with 3 or 4 it reaches 2 and shows end.
        Assert.Equal(System.Math.Min(unlocked, 3) - 1, cards.currentStep);
        Assert.True(Find(popup));
        cards.restart();
        // restart returns to the first card, adinkrahene.
        Assert.Equal("adinkrahene", cards.bgImage.sprite.name);
    }

    [Fact]
    public void KnowingGhanaShowsEachPlaceUpToTheTourismCount()
    {
        PlayerPrefs.SetInt("tourism", 2);
        Scenes.Open("KnowingGhanaCards");
        var places = One<knowingGhana>();
        Assert.StartsWith("Kakum National Park", places.passage.text);
        Assert.Equal("kakum", places.bgImage.sprite.name);
        places.nextStep();
        Assert.StartsWith("Cape Coast Castle", places.passage.text);
        places.nextStep();
        // A tourism count of 2 allows two places, so the third step shows locked.
        Assert.True(Find("locked"));
        places.prevStep();
        Assert.Equal("kakum", places.bgImage.sprite.name);

        // The raised count is read on the following steps. Four nexts end at index 3 with end
        // shown, so there are four places.
        PlayerPrefs.SetInt("tourism", 5);
        for (int i = 0; i < 4; i++)
            places.nextStep();
        Assert.Equal(3, places.currentStep);
        Assert.True(Find("end"));
    }

    [Fact]
    public void SpellingBeePlaysTheWordThenChecksTheAnswer()
    {
        ReadWords bee = null;
        Build(() =>
        {
            Scenes.Obj("BackgroundImage");
            bee = Scenes.Obj("bee").AddComponent<ReadWords>();
            bee.wordAsset = Resources.Load<TextAsset>("words");
            bee.sentenceAsset = Resources.Load<TextAsset>("sentences");
            bee.inputText = Scenes.Add<InputField>("input");
            bee.inputText.placeholder = Scenes.Add<Text>("placeholder", bee.inputText.gameObject);
            bee.textImage = Scenes.Add<Image>("picture");
            bee.letterImage = Scenes.Add<Image>("letter");
            bee.sentencetext = Scenes.Add<Text>("sentence");
        });
        string word = bee.currentWordItem;
        // The picture sprite has the word's name and the letter sprite has its first letter.
        Assert.Equal(word, bee.textImage.sprite.name);
        Assert.Equal(word.Substring(0, 1), bee.letterImage.sprite.name);
        bee.inputText.text = word;
        bee.buttonpressed();
        // A correct answer first shows Task incompleted. After 0.6 s it shows the word's sentence
        // and an Ans: placeholder.
        Assert.Equal("Task incompleted", bee.sentencetext.text);
        Host.Seconds(0.6f);
        Assert.Equal(bee.sentences[bee.currentWord], bee.sentencetext.text);
        Assert.Equal("Ans:", ((Text)bee.inputText.placeholder).text);

        bee.inputText.text = "";
        bee.buttonpressed();
        // An empty answer clears the field and resets the placeholder.
        Assert.Equal(("", "Type answer here"), (bee.inputText.text, ((Text)bee.inputText.placeholder).text));
        bee.inputText.text = "wrong";
        bee.checkWord();
        // checkWord with a wrong answer keeps the same word.
        Assert.Equal(word, bee.currentWordItem);
        Host.Seconds(0.6f);
        bee.inputText.text = word.ToUpper();
        // Upper case is accepted. The second correct press clears the input and the sentence and
        // plays audio.
        bee.buttonpressed();
        Assert.Equal("", bee.inputText.text);
        Assert.Equal("", bee.sentencetext.text);
        Assert.True(bee.audiosource.isPlaying);
    }

    [Fact]
    public void TipIsTypedWithItsIconThenClosesAfterFourSeconds()
    {
        TipScreen tips = null;
        // A fresh Sprite, so the check compares by reference.
        var icon = new Sprite();
        Build(() =>
        {
            // Starts inactive until its fields and one tip are set, so activation shows that tip
            // with them in place.
            tips = Scenes.Obj("tips", null, false).AddComponent<TipScreen>();
            tips.tipScreen = Scenes.Obj("tipScreen");
            tips.threatParent = Scenes.Obj("threat", tips.tipScreen);
            tips.imageUI = Scenes.Add<Image>("icon", tips.threatParent);
            tips.messageText = Scenes.Add<Text>("tip", tips.tipScreen);
            tips.tips.Add(new Tip { message = "Wash, then eat.", threatIcon = icon });
            tips.gameObject.SetActive(true);
        });
        Assert.Equal(icon, tips.imageUI.sprite);
        // The message is typed out over time: complete after 1 s, and the screen closes 4 s later.
        Host.Seconds(1);
        Assert.Equal("Wash, then eat.", tips.messageText.text);
        Host.Seconds(4);
        Assert.False(tips.tipScreen.activeSelf);

        // A tip that is not a new threat hides the threat icon area. The two-letter message is
        // fully typed within 0.2 s.
        tips.playNarrative(new Tip { message = "Hi", isNewThreat = false });
        Assert.True(tips.tipScreen.activeSelf);
        Assert.False(tips.threatParent.activeSelf);
        Host.Seconds(0.2f);
        Assert.Equal("Hi", tips.messageText.text);
    }

    [Fact]
    public void VideoIsDownloadedSavedAndPlayedFullScreen()
    {
        string source = Path.Combine(Application.persistentDataPath, "source.ogv");
        File.WriteAllBytes(source, new byte[] { 1, 2, 3 });
        VideoPlayback video = null;
        Build(() =>
        {
            video = Scenes.Obj("video").AddComponent<VideoPlayback>();
            video.url = "file://" + source;
            video.loadingText = Scenes.Add<Text>("loading");
        });
        // Each frame is preceded by a 10 ms real-time sleep so the download has time to finish, up
        // to 500 rounds.
        for (int i = 0; i < 500 && video.progress != "downloaded, playing..."; i++)
        {
            System.Threading.Thread.Sleep(10);
            Host.Frames(1);
        }
        // Exactly one video_*.ogv copy must be saved with the same bytes, and the log must show
        // full-screen playback from that path.
        string saved = Directory.GetFiles(Application.persistentDataPath, "video_*.ogv").Single();
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(saved));
        Assert.Contains("PlayFullScreenMovie file://" + saved, log);
        Assert.NotNull(video.GetComponent<AudioSource>());
    }

    [Fact]
    public void CountryShowsItsNameUnderThePointerAndItsPanelOnClick()
    {
        info country = null;
        Build(() =>
        {
            country = Scenes.Obj("Ghana").AddComponent<info>();
            Scenes.Obj("outline", country.gameObject);
            country.countryToEnable = Scenes.Obj("panel", null, false);
        });
        Input.mousePosition = new Vector3(500, 880);
        country.SendMessage("OnMouseEnter");
        Host.Frames(1);
        // x 350 centres the 300-wide label on the pointer x of 500. The label text is the country
        // object's name.
        Assert.Equal((new Rect(350, 240, 300, 60).ToString(), "Ghana"), (GUI.labels.Single().position.ToString(), GUI.labels.Single().text));
        // Hovering enlarges the outline child to 1.5 in x and y.
        Assert.Equal(new Vector3(1.5f, 1, 1), country.transform.GetChild(0).localScale);
        country.SendMessage("OnMouseDown");
        Assert.True(country.countryToEnable.activeSelf);
        // Escape closes the country panel.
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.False(country.countryToEnable.activeSelf);
        country.SendMessage("OnMouseExit");
        Host.Frames(1);
        Assert.Empty(GUI.labels);
        // Leaving clears the label, and the country's own scale stays at one.
        Assert.Equal(Vector3.one, country.transform.localScale);
    }

    static void Tap(GameController board, Vector2 cell)
    {
        // Converts a board cell to a screen point at 108 pixels per cell from (960, 540). For
        // example, cell (1, 2) is tapped at (1068, 756).
        Input.mousePosition = new Vector3(960 + cell.x * 108, 540 + cell.y * 108);
        board.SendMessage("OnMouseDown");
    }

    static void AssertShown(GameController board)
    {
        Host.Frames(1);
        // After a frame the scene must hold exactly 64 jewel objects. Each cell of the 8 by 8
        // board must show the copy of its kind's prefab at world position (x, y).
        Assert.Equal(64, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("jewel")));
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
            {
                Assert.Equal("jewel" + board.jewels[x, y] + "(Clone)", board.jewelObjects[x, y].name);
                Assert.Equal(new Vector3(x, y), board.jewelObjects[x, y].transform.position);
            }
    }

    [Fact]
    public void Match3TapsSwapJewelsAndReachingTheTargetUnlocksCardsOnce()
    {
        GameController board = null;
        Build(() =>
        {
            Scenes.Manager();
            Scenes.Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            var ui = Scenes.Obj("match3UI").AddComponent<Match3UI>();
            ui.requiredScore = 30;
            ui.scoreText = Scenes.Add<Text>("score");
            ui.scoreImage = Scenes.Add<Image>("scoreBar");
            ui.goToHomePanel = Scenes.Obj("home", null, false);
            ui.levelCompleteDialog = Scenes.Obj("levelComplete", null, false);
            board = Scenes.Obj("board").AddComponent<GameController>();
            // Five kinds with prefabs jewel0 to jewel4, so the name of each copy shows its kind.
            board.jewelPrefabs = Enumerable.Range(0, 5).Select(kind => Host.Prefab("jewel" + kind)).ToArray();
            ui.match3Controller = board;
            board.match3UI = ui;
        });
        Assert.Equal("0/30", TextOf("score"));
        AssertShown(board);

        board.match3UI.ShowClue();
        Vector2 from = board.hintFrom, to = board.hintTo;
        // ShowClue marks a swap from hintFrom to hintTo and enlarges the target jewel to 1.5.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), board.jewelObjects[(int)to.x, (int)to.y].transform.localScale);
        int[,] before = (int[,])board.jewels.Clone();
        // The first tap lands on column 0 or 7 in the hint's row, at least four cells from
        // hintFrom, and the second tap is on hintFrom. Two cells that far apart must not swap, so
        // the board stays as before.
        Tap(board, new Vector2(from.x >= 4 ? 0 : 7, from.y));
        Tap(board, from);
        Assert.Equal(before, board.jewels);
        Assert.False(Find("levelComplete"));
        // Tapping hintTo completes the hinted swap. The resulting score must reach the 30 target,
        // open the level dialog, and raise adinkra to 2 and tourism to 1.
        Tap(board, to);
        Assert.True(board.match3UI.score >= 30);
        Assert.Equal(board.match3UI.score + "/30", TextOf("score"));
        Assert.True(Find("levelComplete"));
        Assert.Equal(2, GameManager.gameManager.getAdinkraNum());
        Assert.Equal(1, GameManager.gameManager.getTourismNum());
        AssertShown(board);
        Assert.Equal(Vector3.one, board.jewelObjects[(int)to.x, (int)to.y].transform.localScale);

        board.match3UI.ShowClue();
        int score = board.match3UI.score;
        Tap(board, board.hintFrom);
        Tap(board, board.hintTo);
        // A second hinted swap after completion adds no score, and calling updateScore again does
        // not unlock more, so adinkra stays 2.
        Assert.Equal(score, board.match3UI.score);
        board.match3UI.updateScore();
        Assert.Equal(2, GameManager.gameManager.getAdinkraNum());

        board.match3UI.RefreshBoard();
        // RefreshBoard deals a layout different from the one saved before the swaps.
        Assert.NotEqual(before, board.jewels);
        AssertShown(board);
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        // Escape opens the home panel.
        Assert.True(Find("home"));
    }
}
