/*
 * Rebuilds each scene's objects by hand whenever the engine loads a scene. Register hooks
 * SceneManager.sceneLoaded and runs the builder whose key matches the loaded scene's name, so a
 * scene listed in build without a builder loads empty. Every builder starts with Manager, then
 * adds its screen's components and fills their fields with child objects made through Obj and Add.
 * Open loads a scene and calls Host.Frames(2), and Screen lists the shown texts for the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of the app's scenes as the scenes hold them, whenever the engine loads one.
/// </summary>
public static class Scenes
{
    public static readonly string[] build = { "Opening", "StartScenes", "Comprehension", "Question", "ScienceActivity", "ScienceQuiz", "AdinkraCards", "KnowingGhanaCards", "Match31", "UserAccount", "MainGame" };
    public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        ["Opening"] = Opening,
        ["StartScenes"] = StartScenes,
        ["Comprehension"] = Comprehension,
        ["Question"] = Question,
    };

    /// <summary>Loads the scene at once, building its objects, and runs its first frame.</summary>
    public static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frames(2);
    }

    public static void Register()
    {
        // Host gets a copy of build as its scene list.
        Host.buildScenes = build.ToList();
        // Each call adds another handler, so Register must run once; a second call would build
        // every scene's objects twice.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (builders.TryGetValue(scene.name, out Action builder))
                builder();
        };
    }

    /// <summary>
    /// The object is parented before SetActive, and with active false it stays hidden, so
    /// GameObject.Find does not see it.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the new component rather than the object; the object is reached through its
    /// gameObject.
    /// </summary>
    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    /// <summary>A dialog that moves in and out with the GUI animation.</summary>
    public static GameObject Dialog(string name, GameObject parent = null)
    {
        // Dialogs start inactive, so none is on screen until something activates it.
        GameObject dialog = Obj(name, parent, false);
        dialog.AddComponent<GUIAnimFREE>();
        return dialog;
    }

    /// <summary>An option button with its Text child, as the quizzes find them.</summary>
    public static Button Option(string name, GameObject parent)
    {
        // The Text sits on a child named Text, not on the button's own object.
        Button button = Add<Button>(name, parent);
        Add<Text>("Text", button.gameObject);
        return button;
    }

    /// <summary>The manager that every scene holds, with its dialogs.</summary>
    public static GameManager Manager()
    {
        // All dialogs hang under one Canvas; the loading and level-request dialogs start active,
        // while contentLockedScreen, unlockLevelDialog and the three Dialog ones start hidden.
        GameObject canvas = Obj("Canvas");
        var manager = Obj("GameManager").AddComponent<GameManager>();
        manager.loadingScreen.loadingDialog = Obj("loadingDialog", canvas);
        manager.loadingScreen.loadingBar = Add<Image>("loadingBar", manager.loadingScreen.loadingDialog);
        manager.loadLevelDialog.levelRequestDialog = Obj("levelRequestDialog", canvas);
        manager.loadLevelDialog.levelText = Add<Text>("levelRequestText", manager.loadLevelDialog.levelRequestDialog);
        manager.contentLockedScreen = Obj("contentLockedScreen", canvas, false);
        manager.match3Dialog = Dialog("match3Dialog", canvas);
        manager.unlockAdinkraCard = Dialog("unlockAdinkraCard", canvas);
        manager.unlockTourismAndAdinkraCard = Dialog("unlockTourismAndAdinkraCard", canvas);
        manager.unlockLevelDialog = Obj("unlockLevelDialog", canvas, false);
        return manager;
    }

    static void Opening()
    {
        Manager();
        Obj("Splash").AddComponent<SplashScript>();
    }

    static void StartScenes()
    {
        Manager();
        Add<Text>("coins").gameObject.AddComponent<setCoinsAmount>();
        Add<Text>("level").gameObject.AddComponent<setLevel>();
        GameObject home = Obj("home");
        GameObject levels = Obj("levels", home);
        // Buttons level1 to level5 in order; the same list goes to StartUIManager and SetUnlocked,
        // so both act on the same Button objects.
        var buttons = Enumerable.Range(1, 5).Select(i => Add<Button>("level" + i, levels)).ToList();
        var menu = Obj("UIManager").AddComponent<StartUIManager>();
        menu.levelButtons = buttons;
        // Both family screens start hidden and carry GUIAnimFREE so they can be moved in.
        menu.ananseFamilyMain = Obj("ananseFamilyMain", home, false);
        menu.ananseFamilyMain.AddComponent<GUIAnimFREE>();
        menu.ananseLockedFamilyScreens = Obj("ananseLockedFamilyScreens", home, false);
        menu.ananseLockedFamilyScreens.AddComponent<GUIAnimFREE>();
        levels.AddComponent<SetUnlocked>().levelButtons = buttons;
        var tracker = Obj("ScreenTracker").AddComponent<ScreenTracker>();
        tracker.firstScreenObject = home;
        // The quit dialog has no parent and starts hidden.
        tracker.quitGameDialog = Obj("quitGameDialog", null, false);
        tracker.gameObject.AddComponent<ToggleGameobjectActive>();
    }

    static void Comprehension()
    {
        Manager();
        var page = Obj("passage");
        page.AddComponent<Image>();
        page.AddComponent<AudioSource>();
        var script = page.AddComponent<passageScript>();
        var textWrap = Obj("textWrap", page);
        // The wrap around the passage text gets a fixed size of 600 by 400.
        textWrap.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 400);
        script.passage = Add<Text>("passageText", textWrap);
        script.heading = Add<Text>("heading", page);
        script.levelText = Add<Text>("levelText", page);
        script.adinkraToken = Add<Text>("tokens", page);
        script.popupSound = Add<AudioSource>("popupSound", page);
        script.canvasAudio = Add<AudioSource>("canvasAudio", page);
        script.selectActivitySound = Add<AudioSource>("selectActivitySound", page);
        script.headphoneSound = Add<AudioSource>("headphoneSound", page);
        Add<Button>("continueBtn", page);
        GameObject popup = Obj("activity_popup", page);
        // select_activity comes first in the list, then headphones; both are built active under
        // activity_popup.
        script.objects = new List<GameObject> { Obj("select_activity", popup), Obj("headphones", popup) };
    }

    /// <summary>A quiz screen: its options, buttons and the named popups.</summary>
    public static GameObject QuizPage(string[] popups)
    {
        // The page's four options, optionA to optionD, each get a Text child; each name in popups
        // becomes an active child of the popups object.
        var page = Obj("quiz");
        page.AddComponent<Image>();
        page.AddComponent<AudioSource>();
        foreach (string option in new[] { "optionA", "optionB", "optionC", "optionD" })
            Option(option, page);
        Add<Button>("continueBtn", page);
        Add<Button>("restartBtn", page);
        GameObject popup = Obj("popups", page);
        foreach (string name in popups)
            Obj(name, popup);
        return page;
    }

    static void Question()
    {
        Manager();
        // Program checks level_complete and match3_unlocked by name once the quiz ends.
        GameObject page = QuizPage(new[] { "correct", "incorrect", "level_complete", "level_unlocked", "match3_unlocked" });
        var script = page.AddComponent<questionScript>();
        // Unlike the popups, science and playMatch3 start hidden.
        script.science = Obj("science", page, false);
        script.playMatch3 = Obj("playMatch3", page, false);
        script.question = Add<Text>("question", page);
        script.levelText = Add<Text>("levelText", page);
        script.adinkraToken = Add<Text>("tokens", page);
        script.correctSound = Add<AudioSource>("correctSound", page);
        script.incorrectSound = Add<AudioSource>("incorrectSound", page);
        script.levelCompleteSound = Add<AudioSource>("levelCompleteSound", page);
        script.levelUnlockedSound = Add<AudioSource>("levelUnlockedSound", page);
        script.match3UnlockedSound = Add<AudioSource>("match3UnlockedSound", page);
    }

    /// <summary>Every active Text of the scene that shows something, as the player sees it.</summary>
    public static string Screen()
    {
        // FindObjectsOfType skips inactive objects, so texts of hidden dialogs are left out, and
        // so are texts that are empty. A Text named level showing 1 comes out as "  level: 1".
        var shown = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "")
            .Select(t => "  " + t.name + ": " + t.text);
        // The active scene's name heads the list in brackets, such as [Question], followed by one
        // line per Text.
        return "[" + SceneManager.GetActiveScene().name + "]\n" + string.Join("\n", shown);
    }
}
