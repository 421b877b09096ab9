/*
 * Shows a sequence of places for a scene. Start loads the place list from knowingGhanaQuiz, loads
 * one sprite per place from Textures/<scene name>/<image> and shows the first description.
 * nextStep and prevStep move currentStep, which indexes imageSprites and site together, so both
 * lists need one entry per place. Every move also refits the text wrapper to the new description.
 * The forward move is capped by the tourism count from the GameManager, and at the cap an "end" or
 * "locked" popup appears.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class knowingGhana : MonoBehaviour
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
    public List<Sprite> imageSprites = new List<Sprite>();

    public GameObject questionsWrap;
    private string sceneName;

    private AudioSource currAudio;
    private AudioClip[] audioClips;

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

    private int limit = 1; //for token

    public knowingGhanaQuiz.Quizzes sites;
    private RectTransform scrollBar;
    private float posX;

    /// <summary>
    /// Start fills this with the same List object that sites.getQuizzes returns. Its entries stay
    /// aligned by index with imageSprites.
    /// </summary>
    private List<knowingGhanaQuiz.SingleQuiz> site = new List<knowingGhanaQuiz.SingleQuiz>(); // stores single quiz/value

    public void popups(string type)
    {
        popup.SetActive(true);
        foreach (string child in popupNames)
        {
            // GameObject.Find sees only active objects, so children that are already hidden are
            // skipped.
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
    public void disablePopups()
    {
        // The children must still be active here so that Find can reach them before they are
        // cached and hidden.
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
        // A place whose sprite failed to load gives a null sprite here rather than an error,
        // because the null still fills its slot.
        bgImage.sprite = imageSprites[currentStep];
        passage.text = site[currentStep].description;
        Debug.Log(site[currentStep].description);

    }

    public void nextStep()
    {
        int Max_tokens = GameManager.gameManager.getTourismNum();
        int ShowcardsMaxToken = imageSprites.Count;
        // With 4 unlocked places, steps 0 to 3 are reachable and pressing next on step 3 shows a
        // popup. With more unlocked than the scene holds, its last place does.
        if (currentStep >= Max_tokens - 1 || currentStep >= ShowcardsMaxToken - 1)//checks how many tokens the preson has gotten and compared it to how many card the scene has
        {
            if (Max_tokens >= ShowcardsMaxToken)
            {
                popups("end");
            }
            else
            {
                popups("locked");
            }
        }
        else
        {
            // The text changes before setScrollBar runs because setScrollBar measures the new
            // passage.text.
            currentStep++;
            changeView();
            setScrollBar();
        }
    }

    public void prevStep()
    {
        Debug.Log(currentStep);
        if (currentStep <= 0)
        {
            // At the first place the back action leaves for the previous level.
            GameManager.gameManager.loadPreviousLevel();

        }
        else
        {
            currentStep--;
            changeView();
            setScrollBar();
        }
    }

    public void getCoins()
    {
        token = PlayerPrefs.GetInt("tokens");
        adinkraToken.text = token.ToString();
    }

    // changing background textures

    public void initBgImages()
    {
        bgImage = GetComponent<Image>();
        // One sprite per entry in site, so site must already be filled; Start calls getQuizzes
        // first.
        int totalCount = site.Count;
        Debug.Log(totalCount);
        for (int i = 0; i < totalCount; i++)
        {
            string imagePath = "Textures/" + sceneName + "/" + site[i].image;
            // Resources.Load returns null for a missing file, and the null is still added so
            // indexes stay aligned with site.
            imageSprites.Add(Resources.Load(imagePath, typeof(Sprite)) as Sprite);
        }
        // If the JSON gave no places, this [0] read throws.
        bgImage.sprite = imageSprites[0];
    }

    // changing audio
    public void initAudioFiles()
    {
        audioClips = Resources.LoadAll<AudioClip>("Textures/popups");
        currAudio = GetComponent<AudioSource>();
        // Plays the clip that is already assigned to this object's AudioSource.
        currAudio.Play();
    }

    public void restart()
    {
        currentStep = 0;
        changeView();
    }


    //Setting the linescrolly bar of the text passage
    public void setScrollBar()
    {
        // Measures how tall the passage renders at the wrapper's size, then moves the wrapper down
        // by half that height and keeps its original x. For example, a preferred height of 600
        // gives a localPosition.y of -300.
        TextGenerator textGen = new TextGenerator();
        TextGenerationSettings generationSettings = passage.GetGenerationSettings(scrollBar.sizeDelta);
        float height = textGen.GetPreferredHeight(passage.text, generationSettings);
        scrollBar.localPosition = new Vector2(posX, (height / 2) * -1);
    }


    public void getLevel()
    {
        level = PlayerPrefs.GetInt("level");
        if (level == 0)
        {
            level = 1;
        }
        sceneName = SceneManager.GetActiveScene().name;
        Debug.Log("LEVEL: " + level);
    }
    public void getLimit()
    {
        // The looked-up type is only logged; limit is chosen below by scene name.
        System.Type gameManagerType = System.Type.GetType("GameManager.gameManager");
        Debug.Log(gameManagerType);
        if (sceneName == "AdinkraCards")
        {
            limit = GameManager.gameManager.getAdinkraNum();
        }
        else if (sceneName == "KnowingGhanaCards")
        {
            limit = GameManager.gameManager.getTourismNum();
        }
    }
    public void loadStart()
    {
        SceneManager.LoadSceneAsync("ScienceQuiz");
    }
    // START

    void Start()
    {
           //scrollbar for the text page
        scrollBar = GameObject.Find("textWrap").GetComponent<RectTransform>();
        // The wrapper's starting x is saved so setScrollBar only ever moves it vertically.
        posX = scrollBar.localPosition.x;

        getLimit();


        continueBtn = GameObject.Find("continueBtn");
        popup = GameObject.Find("popups");
        disablePopups();

        getLevel();
        sites = new knowingGhanaQuiz.Quizzes();
        // If the file is missing, this is an empty list, and the site[0] reads that follow throw.
        site = sites.getQuizzes();
        currentStep = 0;
        initBgImages();
        initAudioFiles();
        passage.text = site[currentStep].description;

        getCoins();
    }

    void Update() { }
}
