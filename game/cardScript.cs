/*
 * Drives a scene of background cards. At Start it reads the saved level and token count, loads
 * every sprite under Textures/<scene name> and plays the attached AudioSource. nextStep and
 * prevStep move currentStep through those sprites. The forward move is capped by the number of
 * adinkra the GameManager reports unlocked, and at the cap a popup shows "end" or "locked".
 * disablePopups caches the popup children by name into objects, and popups relies on the order of
 * that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class cardScript : MonoBehaviour
{
    public int currentSci;
    public int level;

    public int currentStep;
    public Text passage;
    public Text heading;
    public Text levelText;
    public int token;
    public Text adinkraToken;
    private GameObject popup;
    public Image bgImage;
    public Sprite[] imageSprites;

    public GameObject questionsWrap;
    private string sceneName;

    private AudioSource currAudio;

    public AudioSource correctSound;
    public AudioSource lockedSound;

    private GameObject continueBtn;
    private GameObject activityPopup;
    /// <summary>
    /// This order fixes the indexes used by popups: objects[0] is end and objects[1] is locked.
    /// </summary>
    private string[] popupNames = { "end", "locked" };
    private List<GameObject> objects = new List<GameObject>();
    private GameObject panel;

    /// <summary>
    /// getLimit sets this to the unlocked count in the AdinkraCards or KnowingGhanaCards scene; in
    /// any other scene it keeps 1.
    /// </summary>
    private int limit = 1; //for token


    /// <summary>
    /// Opens the container and hides every named child that is still active, then enables only the
    /// requested child and plays its sound. An unknown type leaves the container open with no child
    /// shown.
    /// </summary>
    public void popups(string type)
    {
        popup.SetActive(true);
        foreach (string child in popupNames)
        {
            // GameObject.Find returns only active objects, so a child that is already hidden comes
            // back null and is skipped.
            if (GameObject.Find(child) != null)
            {
                GameObject.Find(child).SetActive(false);
            }
        }
        switch (type)
        {
            case "end":
                objects[0].SetActive(true);
                correctSound.Play();
                break;
            case "locked":
                objects[1].SetActive(true);
                lockedSound.Play();
                break;
            default:
                break;
        }
    }

    public void closePopups()
    {
        popup.SetActive(false);
    }
    /// <summary>
    /// Must run while the popups and their children are active, because GameObject.Find cannot see
    /// inactive objects. The children are cached into objects before they are hidden, so popups can
    /// show them again later.
    /// </summary>
    public void disablePopups()
    {
        popup = GameObject.Find("popups");
        foreach (string child in popupNames)
        {
            objects.Add(GameObject.Find(child));
            GameObject.Find(child).SetActive(false);
        }
        popup.SetActive(false);
    }

    public void loadQuiz()
    {
        SceneManager.LoadSceneAsync("StartScenes");
    }

    private void changeView()
    {
        // currentStep indexes the sprite array directly, so it must stay within 0 to
        // imageSprites.Length - 1.
        bgImage.sprite = imageSprites[currentStep];
    }

    public void nextStep()
    {
        int Max_tokens = GameManager.gameManager.getAdinkraNum();
       int ShowcardsMaxToken = imageSprites.Length;
        Debug.Log(ShowcardsMaxToken);

        Debug.Log(level);

       // With 3 unlocked cards the player can reach steps 0 to 2; at step 2 the next press shows a
       // popup instead of advancing. With more unlocked than the scene holds, its last card does.
       if (currentStep >= Max_tokens - 1 || currentStep >= ShowcardsMaxToken - 1) //checks how many tokens the preson has gotten and compared it to how many card the scene has
        {
            // At the cap, "end" means the player has unlocked at least as many as the scene has
            // cards. For example, 5 unlocked with 5 cards gives "end", while 3 unlocked with 5
            // cards gives "locked".
            if (Max_tokens >= ShowcardsMaxToken)
            {
                popups("end");
            }
            else
            {
                popups("locked");
            }
        }else 
        {
            currentStep++;
        changeView();
        }
        
    }

    public void prevStep()
    {
        Debug.Log(currentStep);
        // At the first card the back action leaves for the previous level instead of going below
        // zero.
        if (currentStep <= 0)
        {
            GameManager.gameManager.loadPreviousLevel();

        }
        else
        {
            currentStep--;
            changeView();
        }
    }

    public void getCoins()
    {
        // PlayerPrefs returns 0 when no token count has been saved.
        token = PlayerPrefs.GetInt("tokens");
        Debug.Log(token);

        adinkraToken.text = token.ToString();
    }

    // changing background textures

    public void initBgImages()
    {
        bgImage = GetComponent<Image>();
        // The path uses sceneName, which only getLevel sets, so getLevel has to run first. The [0]
        // read below throws if the folder holds no sprites.
        imageSprites = Resources.LoadAll<Sprite>("Textures/" + sceneName);
        bgImage.sprite = imageSprites[0];
    }

    // changing audio
    public void initAudioFiles()
    {
        currAudio = GetComponent<AudioSource>();
        currAudio.Play();
    }

    public void restart()
    {
        currentStep = 0;
        changeView();
    }

    public void getLevel()
    {
        level = PlayerPrefs.GetInt("level");
        // A missing level key reads as 0, which is treated as level 1.
        if (level == 0)
        {
            level = 1;
        }
        sceneName = SceneManager.GetActiveScene().name;
        Debug.Log("LEVEL: " + level);
    }
    public void getLimit()
    {
        Debug.Log("limit");
        if (sceneName == "AdinkraCards")
        {
            limit = GameManager.gameManager.getAdinkraNum();
        }
        else if (sceneName == "KnowingGhanaCards")
        {
            limit = GameManager.gameManager.getTourismNum();
        }
        Debug.Log(limit);
    }

    public void loadStart()
    {
        SceneManager.LoadSceneAsync("ScienceQuiz");
    }
    // START

    void Start()
    {
        // disablePopups must fill objects before anything calls popups. getLevel must set
        // sceneName before initBgImages builds its resource path.
        getLimit();

        continueBtn = GameObject.Find("continueBtn");
        popup = GameObject.Find("popups");
        disablePopups();

        getLevel();
        currentStep = 0;
        initBgImages();
        initAudioFiles();
        getCoins();
    }

    // UPDATE
    void Update()
    {
        // Escape returns to StartScenes through the GameManager.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.gameManager.loadLevel("StartScenes");
        }
    }
}
