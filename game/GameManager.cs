/*
 * Keeps the game's lasting progress in PlayerPrefs and drives scene changes, master volume, unlock
 * dialogs and leaderboard reports. Other components reach it through the static gameManager, which
 * each new Awake takes over. Awake hides the loading and level-request dialogs and reads the lock
 * flags and the comprehension unlock count. Every scene change goes through loadLevelAsync, which
 * shows the loading dialog, waits a second, then loads while filling the bar. Coins, adinkra and
 * tourism cards and unlocked levels are read and written straight to PlayerPrefs under the tag
 * strings, so changing a tag stops stored progress from being found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Upper bound for NUM_COMPREHENSION_UNLOCKED_LEVELS in unlockNextLevel; Start shows the
    /// locked-content screen in the Comprehension scene when the count is above it.
    /// </summary>
    public static int RELEASED_LEVELS = 1;
    public static GameManager gameManager;
    /// <summary>
    /// PlayerPrefs keys, hidden in the Inspector but public so GameData builds its keys from them
    /// through gameManager.
    /// </summary>
    [HideInInspector]
    public string PREVIOUS_SCENE_TAG = "previousScene";
    [HideInInspector]
    public string COINS_DATA_TAG = "coins";
    /// <summary>
    /// LEVEL_DATA_TAG holds the level chosen in loadLevel(int) and read by getLevel;
    /// LEVEL_NUM_DATA_TAG holds the count of unlocked comprehension levels.
    /// </summary>
    [HideInInspector]
    public string LEVEL_DATA_TAG = "level";
    [HideInInspector]
    public string LEVEL_NUM_DATA_TAG = "compLevel";
    [HideInInspector]
    public string SCORE_DATA_TAG = "score";
    /// <summary>
    /// Defaults only; setUnlockLevels in Awake overwrites both from PlayerPrefs.
    /// </summary>
    public bool ananseLocked = true;
    public bool levelsLocked = true;
    public string ANANSE_LOCKED_TAG = "ananselock";
    public string LEVELS_LOCKED_TAG = "levelslock";
    public string TOURISM_NUM_UNLOCKED_TAG = "tourism";
    public string ADINKRA_NUM_UNLOCKED_TAG = "adinkra";
    public LoadLevel loadLevelDialog;

    
    public LoadingScreen loadingScreen;
    private string levelToLoad;
    public LevelTypes currentLevelType;
    public Text currentLevelText;
    public Text currentCoinsText;
    public int unlockedAdinkraNum;
    public int unlockedTourismNUm;
    public bool muted;
    public bool musicMuted;
    public AudioSource[] musics;
    public bool sfxMuted;
    public AudioSource[] sfxs;
    public GameObject contentLockedScreen;
    public GameObject match3Dialog;
    public GameObject unlockAdinkraCard;
    public GameObject unlockTourismAndAdinkraCard;
    public GameObject unlockLevelDialog;
    /// <summary>
    /// Overwritten from PlayerPrefs in Awake through loadLevels; SetUnlocked uses it as the index
    /// of the first level button to disable.
    /// </summary>
    public int NUM_COMPREHENSION_UNLOCKED_LEVELS = 1;
    public int NUM_FREE_LEVELS_THRESHOLD = 1;

    /// <summary>
    /// Sent with each score to Social.ReportScore in reportLeaderBoardsScore.
    /// </summary>
    public string ADINKRA_LEADERBOARDS_ID = "YOUR_ADINKRA_LEADERBOARD_ID";
    public string TOURISM_LEADERBOARDS_ID = "YOUR_TOURISM_LEADERBOARD_ID";


    /// <summary>
    /// Destroys the component of any earlier instance and takes over gameManager, then hides both
    /// dialogs and loads the lock state before any Start runs.
    /// </summary>
    public void Awake()
    {
        if (gameManager != null)
            Destroy(gameManager);

        gameManager = this;

        loadingScreen.loadingDialog.SetActive(false);
        loadLevelDialog.levelRequestDialog.SetActive(false);
        setUnlockLevels();
    }

    private void Start()
    { 
        // With RELEASED_LEVELS 1, a stored count of 3 shows the screen here, while a count of 1
        // does not.
        if (SceneManager.GetActiveScene().name == "Comprehension" && NUM_COMPREHENSION_UNLOCKED_LEVELS > RELEASED_LEVELS)
        {
            Debug.Log("NUM_COMPREHENSION_UNLOCKED_LEVELS is " + NUM_COMPREHENSION_UNLOCKED_LEVELS);
            Debug.Log("GameManager.RELEASED_LEVELS is " + RELEASED_LEVELS);
            contentLockedScreen.SetActive(true);
        }

    }

    private void Update()
    {
    }

    /// <summary>
    /// Writes 1 as the unlocked count, then reloads the active scene through loadLevel, which also
    /// records it as the previous scene.
    /// </summary>
    public void resetLockedContent()
    {
        
        PlayerPrefs.SetInt(LEVEL_NUM_DATA_TAG, 1);
        loadLevel(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Writes the in-memory unlocked count back to PlayerPrefs whenever this component is disabled,
    /// which includes its scene being unloaded.
    /// </summary>
    private void OnDisable()
    {
        saveLevels();
    }

    /// <summary>
    /// Flips muted and applies it through checkAudio, which sets the global AudioListener volume to
    /// 0 or 1; musics, sfxs and their flags are not changed here.
    /// </summary>
    public void toggleAudio()
    {
        if (!muted)
        {
            muted = true;
        }
        else
        {
            muted = false;
        }
        checkAudio();
    }

     /// <summary>
     /// Judged by activeInHierarchy, so an object under an inactive parent counts as inactive and
     /// gets SetActive(true) even when its own flag is already on.
     /// </summary>
     public void toggleGameObject(GameObject gameobject)
    { 
        if(gameobject.activeInHierarchy == false)
        {
          
            gameobject.SetActive(true);
        }
        else
        {

            gameobject.SetActive(false);
        }
    }



    public void quitGame()
    {
      Application.Quit();        
    }

    private void checkAudio()
    {
        if (muted)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }   

    /// <summary>
    /// Records the current scene and stores the level number under LEVEL_DATA_TAG, then always
    /// loads the Comprehension scene; getLevel returns that number afterwards.
    /// </summary>
    public void loadLevel(int _levelToLoad)
    {
        PlayerPrefs.SetString(PREVIOUS_SCENE_TAG, SceneManager.GetActiveScene().name);
        PlayerPrefs.SetInt(LEVEL_DATA_TAG, _levelToLoad);
        StartCoroutine(loadLevelAsync("Comprehension"));
    }
    /// <summary>
    /// Records the current scene for loadPreviousLevel, then loads the named scene.
    /// </summary>
    public void loadLevel(string _levelToLoad)
    {
        PlayerPrefs.SetString(PREVIOUS_SCENE_TAG, SceneManager.GetActiveScene().name);
        StartCoroutine(loadLevelAsync(_levelToLoad));
    }
    /// <summary>
    /// Loads in single mode, so once activation completes the current scene, and the objects in it,
    /// are unloaded.
    /// </summary>
    public IEnumerator loadLevelAsync(string levelName)
    {
        loadingScreen.loadingDialog.SetActive(true);

        yield return new WaitForSeconds(1);
        AsyncOperation async =  SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);

        while (!async.isDone)
        {

            // One pass a frame, so the bar follows the load. progress only reaches about 0.9
            // before activation.
            loadingScreen.loadingBar.fillAmount = async.progress;
            // Runs on every frame of the load, so the level-request dialog cannot stay open over
            // the loading screen.
            loadLevelDialog.levelRequestDialog.SetActive(false);
            yield return null;
        }

        loadingScreen.loadingDialog.SetActive(false);
        Debug.Log("Loading complete");
    }

    /// <summary>
    /// An empty or missing value only logs. Because loadLevel(string) records the current scene
    /// first, two calls in a row switch back and forth between the same two scenes.
    /// </summary>
    public void loadPreviousLevel()
    {
        string previousScene = PlayerPrefs.GetString(PREVIOUS_SCENE_TAG);
        if (!string.IsNullOrEmpty(previousScene))
            loadLevel(previousScene);
        else
            Debug.Log("no previous scene to load");
    }

    /// <summary>
    /// Unlike loadLevel, this and loadAccountSettings do not record the current scene as previous.
    /// </summary>
    public void loadStartLevel()
    {
        StartCoroutine(loadLevelAsync("StartScenes"));
    }

    public void loadAccountSettings()
    {
        StartCoroutine(loadLevelAsync("UserAccount"));
    }
    

    /// <summary>
    /// Returns the level stored by loadLevel(int), or 1 when none is stored.
    /// </summary>
    public int getLevel()
    {
        return PlayerPrefs.GetInt(LEVEL_DATA_TAG, 1);
    }
    
    public void unlockNextLevel()
    {
        Debug.Log("new level unlocked");
        // Grows up to RELEASED_LEVELS. With RELEASED_LEVELS 3: 1 becomes 2, then 3, and stays 3.
        // With RELEASED_LEVELS 1 it stays 1.
        if (NUM_COMPREHENSION_UNLOCKED_LEVELS + 1 <= RELEASED_LEVELS)
        {

            NUM_COMPREHENSION_UNLOCKED_LEVELS = NUM_COMPREHENSION_UNLOCKED_LEVELS + 1;
        }
        saveLevels();
    }

    private void saveLevels()
    {
        PlayerPrefs.SetInt(LEVEL_NUM_DATA_TAG, NUM_COMPREHENSION_UNLOCKED_LEVELS);
    }
    private void loadLevels()
    {
        // Reads the stored count; 1 when none is stored.
        NUM_COMPREHENSION_UNLOCKED_LEVELS = PlayerPrefs.GetInt(LEVEL_NUM_DATA_TAG, 1);
        Debug.Log("Load levels NUM_COMPREHENSION_UNLOCKED_LEVELS " + NUM_COMPREHENSION_UNLOCKED_LEVELS);
    }

    /// <summary>
    /// Any nonzero stored value means locked; a missing key reads as 0, so ananse content and
    /// levels start unlocked on a fresh install.
    /// </summary>
    public void setUnlockLevels()
    {
        Debug.Log("setUnlockLevels");
        if (PlayerPrefs.GetInt(ANANSE_LOCKED_TAG) == 0)
        {
            ananseLocked = false;
        }
        else
        {
            ananseLocked = true;
        }
        if (PlayerPrefs.GetInt(LEVELS_LOCKED_TAG) == 0)
        {
            levelsLocked = false;
        }
        else
        {
            levelsLocked = true;
        }
        // This also reads the comprehension count through loadLevels().
        loadLevels();
    }

    //coins methods
    public int getCoins()
    {
        return PlayerPrefs.GetInt(COINS_DATA_TAG, 0);
    }
    public void saveCoins(int coins)
    {
        PlayerPrefs.SetInt(COINS_DATA_TAG, coins);
    }

    /// <summary>
    /// Adds addAmount to the stored total, shows and saves it; 10 stored plus 5 shows and stores
    /// 15, and a negative amount lowers it. currentCoinsText must already be set, as setCoinsAmount
    /// does in its Start.
    /// </summary>
    public void updateCoins(int addAmount)
    {
        int coins = getCoins();
        coins = coins + addAmount;
        currentCoinsText.text = coins.ToString();
        saveCoins(coins);
    }
    /// <summary>
    /// Shows the match-3 dialog and slides it in through its child GUIAnimFREE.
    /// </summary>
    public void unlockMatch3()
    {
        StartCoroutine(showmatch3Dialog());
    }

    IEnumerator showmatch3Dialog()
    {
        match3Dialog.gameObject.SetActive(true);
        match3Dialog.GetComponentInChildren<GUIAnimFREE>().MoveIn();
        yield return null;
    }

    /// <summary>
    /// After one second the dialog slides out, after another it is hidden and Match31 loads, which
    /// adds loadLevelAsync's own one-second wait.
    /// </summary>
    public void loadMatch3()
    {
        PlayerPrefs.SetString(PREVIOUS_SCENE_TAG, SceneManager.GetActiveScene().name);
        StartCoroutine(closeMatch3Dialog());
    }
    IEnumerator closeMatch3Dialog()
    {
        yield return new WaitForSeconds(1f);
        match3Dialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
        yield return new WaitForSeconds(1f);
        match3Dialog.gameObject.SetActive(false);
        StartCoroutine(loadLevelAsync("Match31"));
    }

    /// <summary>
    /// Only runs for a signed-in local user; it posts the stored adinkra and tourism totals as two
    /// scores, each callback only logs, and a failed post is not retried.
    /// </summary>
    public void reportLeaderBoardsScore()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(getAdinkraNum(), ADINKRA_LEADERBOARDS_ID, (bool success) =>
            {
                // handle success or failure
                if (success)
                {
                    Debug.Log("Adinkra score posted successfully");
                }
                else
                {
                    Debug.Log("score could not be posted");
                }
            });

            Social.ReportScore(getTourismNum(), TOURISM_LEADERBOARDS_ID, (bool success) =>
            {
                // handle success or failure
                if (success)
                {
                    Debug.Log("Tourism score posted successfully");
                }
                else
                {
                    Debug.Log("score could not be posted");
                }
            });
        }
    }

    /// <summary>
    /// Reads LEVELS_LOCKED_TAG, which lockLevels and unlockLevels write. A missing key returns false.
    /// </summary>
    public bool checkLevelsLocked()
    {
        if (PlayerPrefs.GetInt(LEVELS_LOCKED_TAG) == 0)
        {
            return false;
        }
        return true;
    }

    public void unlockAnanseFamily()
    {
        ananseLocked = false;
        // 0 means unlocked to setUnlockLevels.
        PlayerPrefs.SetInt(ANANSE_LOCKED_TAG, 0);
    }
    public void lockLevels()
    {
        levelsLocked = true;
        PlayerPrefs.SetInt(LEVELS_LOCKED_TAG, 1);
    }

    public void unlockLevels()
    {
        levelsLocked = false;
        PlayerPrefs.SetInt(LEVELS_LOCKED_TAG, 0);
    }

    public int getAdinkraNum()
    {
        return PlayerPrefs.GetInt(ADINKRA_NUM_UNLOCKED_TAG, 0);
    }

    public void saveAdinkraCards(int adinkraAmounts)
    {
        PlayerPrefs.SetInt(ADINKRA_NUM_UNLOCKED_TAG, adinkraAmounts);
    }

    /// <summary>
    /// Copies the stored total into unlockedAdinkraNum; the unlock methods below change only
    /// PlayerPrefs, so this must be called again to refresh the field.
    /// </summary>
    public void loadAdinkraCards()
    {

        unlockedAdinkraNum = getAdinkraNum();
    }

    /// <summary>
    /// 4 stored with the default amount gives 5. Saving before reportLeaderBoardsScore lets the
    /// report read the new total.
    /// </summary>
    public void unlockOneAdinkraCard(int addAmount = 1)
    {
        int adinkraCoins = getAdinkraNum();
        adinkraCoins = adinkraCoins + addAmount;
        Debug.Log("you have unlocked " + adinkraCoins + " adinkra cards in total!");
        StartCoroutine(showUnlockedAdinkraCoroutine());
        saveAdinkraCards(adinkraCoins);
        // report to leaderboards
        reportLeaderBoardsScore();
    }

    IEnumerator showUnlockedAdinkraCoroutine()
    {
        unlockAdinkraCard.gameObject.SetActive(true);
        unlockAdinkraCard.GetComponentInChildren<GUIAnimFREE>().MoveIn();
        yield return null;
    }


    public int getTourismNum()
    {
        return PlayerPrefs.GetInt(TOURISM_NUM_UNLOCKED_TAG, 0);
    }

    public void saveTourismCards(int tourismNum)
    {
        PlayerPrefs.SetInt(TOURISM_NUM_UNLOCKED_TAG, tourismNum);
    }

    public void loadTourismCards()
    {

        unlockedTourismNUm = getTourismNum();
    }

    /// <summary>
    /// Raises both totals by addAmount; 2 tourism and 4 adinkra become 3 and 5. Both are saved
    /// before reporting so each leaderboard receives its new value.
    /// </summary>
    public void unlockAdinkraTourismCard(int addAmount = 1)
    {
        int tourismCoins = getTourismNum();
        int adinkraCoins = getAdinkraNum();
        
        tourismCoins = tourismCoins + addAmount;
        adinkraCoins = adinkraCoins + addAmount;
        Debug.Log("you have unlocked " + adinkraCoins + " adinkra cards and " + tourismCoins + " tourism cards in total!");
        StartCoroutine(showUnlockedAdinkraTourismCoroutine());
        saveTourismCards(tourismCoins);
        saveAdinkraCards(adinkraCoins);
        // report to leaderboards
        reportLeaderBoardsScore();
    }

    IEnumerator showUnlockedAdinkraTourismCoroutine()
    {
        unlockTourismAndAdinkraCard.gameObject.SetActive(true);
        unlockTourismAndAdinkraCard.GetComponentInChildren<GUIAnimFREE>().MoveIn();
        yield return null;
    }

    /// <summary>
    /// Hands the link to Application.OpenURL as given.
    /// </summary>
    public void openHttpLink(string link)
    {
        Application.OpenURL(link);
    }



}
