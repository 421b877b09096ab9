/*
 * Presents one reading passage chosen by the saved level. Start builds a key from the scene name
 * plus the level, looks it up in PassageQuiz, and loads a background sprite and a narration clip
 * for every section. nextPassSection and prevPassSection move currentPassSection, which indexes
 * the section text, imageSprites and audioClips together. changeView swaps all three, and
 * setScrollBar refits the text wrapper. After the last section a select_activity popup appears; on
 * entry a headphones popup shows for two seconds while the passage's read clip plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class passageScript : MonoBehaviour
{
    public int level;
    public Text passage;
    public Text heading;
    public Text levelText;
    public Image bgImage;

    public GameObject questionsWrap;
    private string sceneName;

    private AudioSource currAudio;
    public AudioSource popupSound;
    public GameObject popup;
    public AudioSource canvasAudio, selectActivitySound, headphoneSound;

    public int token;
    public Text adinkraToken;

    public int currentPassSection;

    private Sprite queBg;
    private GameObject continueBtn;
    private GameObject activityPopup;

    /// <summary>
    /// popups treats objects[0] as the select_activity panel and objects[1] as the headphones
    /// panel, which matches this order.
    /// </summary>
    private string[] popupNames = { "select_activity", "headphones" };
    public List<GameObject> objects = new List<GameObject>();

    public PassageQuiz.Quizzes stories;
    private RectTransform scrollBar;
    private float posX;

    /// <summary>
    /// Holds only the passage for the current key, and is always read as story[sceneName].
    /// </summary>
    private Dictionary<string, PassageQuiz.SingleQuiz> story = new Dictionary<string, PassageQuiz.SingleQuiz>();
    public List<Sprite> imageSprites = new List<Sprite>();
    private List<AudioClip> audioClips = new List<AudioClip>();


    /// <summary>
    /// Every cached child is hidden directly, without a lookup by name, so children that are
    /// already inactive are handled too.
    /// </summary>
    public void popups(string type)
    {
        activityPopup.SetActive(true);
        foreach (GameObject child in objects)
        {
            child.SetActive(false);
        }
        switch (type)
        {
            case "select_activity":
                objects[0].SetActive(true);
                selectActivitySound.Play();
                break;
            case "headphones":
                objects[1].SetActive(true);
                headphoneSound.Play();
                break;
            default:
                break;
        }
    }

    public void closePopups()
    {
        activityPopup.SetActive(false);
    }

    public void disablePopups()
    {
        activityPopup.SetActive(false);
    }

    public void initBgImages()
    {
        bgImage = GetComponent<Image>();
        int totalCount = story[sceneName].passage.Count;
        for (int i = 0; i < totalCount; i++)
        {
            // One background per section, loaded from Textures/<key>/<background>. A missing file
            // adds null, which keeps the indexes aligned.
            string imagePath = "Textures/" + sceneName + "/" + story[sceneName].passage[i].background;
            imageSprites.Add(Resources.Load(imagePath, typeof(Sprite)) as Sprite);
        }
        Debug.Log(imageSprites.Count);
        bgImage.sprite = imageSprites[0];
    }

    // changing audio
    public void initAudioFiles()
    {
        int totalCount = story[sceneName].passage.Count;
        for (int i = 0; i < totalCount; i++)
        {
            string audioPath = "Sounds/" + story[sceneName].passage[i].audio;
            audioClips.Add(Resources.Load(audioPath, typeof(AudioClip)) as AudioClip);
        }
        currAudio = GetComponent<AudioSource>();
        // A clip is added even when its load returns null, so the count always equals the section
        // count. This check only guards a passage that has no sections.
        if(audioClips.Count >= 1)
        {
            currAudio.clip = audioClips[0];
            currAudio.Play();
        }

        // play instructions
        Debug.Log("Sounds/" + story[sceneName].read);
        // The read field names a clip in Sounds. It plays on the separate canvasAudio, so it runs
        // alongside the section narration on currAudio.
        canvasAudio.clip = Resources.Load("Sounds/" + story[sceneName].read, typeof(AudioClip)) as AudioClip;
        canvasAudio.Play();

    }

    private void changeView()
    {
        bgImage.sprite = imageSprites[currentPassSection];
        currAudio.Stop();
        if(audioClips.Count >= 1)
        {
            currAudio.clip = audioClips[currentPassSection];
            currAudio.Play();
        }
        Debug.Log(currentPassSection);
        passage.text = story[sceneName].passage[currentPassSection].section;
    }

    public void nextPassSection()
    {
        int pass_count = story[sceneName].passage.Count;
        // At the last section nothing advances. For example, with 3 sections, pressing next at
        // index 2 opens select_activity.
        if (currentPassSection >= pass_count - 1)
        {
            popups("select_activity");
        }
        else
        {
            currentPassSection++;
            changeView();
            setScrollBar();
        }
    }

    public void prevPassSection()
    {
        Debug.Log(currentPassSection);
        // At the first section the back action does nothing.
        if (currentPassSection <= 0)
        {

        }
        else
        {
            currentPassSection--;
            changeView();
            setScrollBar();
        }
    }

    public void restartPassSection()
    {
        currentPassSection = 0;
        changeView();
    }
    public void loadComprehension()
    {
        SceneManager.LoadSceneAsync("Question");
    }

    public void loadScience()
    {
        // Opens the science scene only when PassageQuiz has an item for this level's key.
        if (stories.getQuiz(sceneName) != null)
        {
            SceneManager.LoadSceneAsync("ScienceActivity");
        }
    }

    public void setScrollBar()
    {
        TextGenerator textGen = new TextGenerator();
        TextGenerationSettings generationSettings = passage.GetGenerationSettings(scrollBar.sizeDelta);
        float height = textGen.GetPreferredHeight(passage.text, generationSettings);
        // The wrapper moves down by half the measured text height, with x kept at posX.
        scrollBar.localPosition = new Vector2(posX, height / 2 * -1);
    }

    public void getCoins()
    {
        token = PlayerPrefs.GetInt("tokens");
        Debug.Log(token);
        adinkraToken.text = token.ToString();
    }

    void init()
    {
        passage.text = story[sceneName].passage[currentPassSection].section;
        setScrollBar();
        getCoins();
    }

    public void getLevel()
    {
        level = PlayerPrefs.GetInt("level");
        // Saved levels outside 1 to 9 fall back to 1.
        if (level < 1 || level > 9)
        {
            level = 1;
        }
        levelText.text = "Level " + level;
        Debug.Log("LEVEL: " + level);
    }

    // START
    IEnumerator closeHeadphonePopup()
    {
        // Closes the popup two seconds after Start opens headphones. closePopups hides the whole
        // activity popup, so any popup opened in that window closes as well.
        yield return new WaitForSeconds(2f);
        closePopups();
    }
    void Start()
    {
        scrollBar = GameObject.Find("textWrap").GetComponent<RectTransform>();
        posX = scrollBar.localPosition.x;

        getLevel();
        // For example, a scene named Comprehension at level 3 gives the key "Comprehension3",
        // which must match an item key in the passage JSON.
        sceneName = SceneManager.GetActiveScene().name + level.ToString();

        stories = new PassageQuiz.Quizzes();
        stories.getQuizzes();

        // getQuiz returns null for an unknown key, and every later story[sceneName] read needs a
        // real item.
        story.Add(sceneName, stories.getQuiz(sceneName));

        continueBtn = GameObject.Find("continueBtn");
        // Find can reach activity_popup only while it is active; it is hidden on the next call.
        activityPopup = GameObject.Find("activity_popup");

        closePopups();

        currentPassSection = 0;

        initBgImages();
        initAudioFiles();
        // init shows section 0 and sizes the wrapper, and it needs sceneName and story set first.
        init();

        popups("headphones");
        StartCoroutine(closeHeadphonePopup());
    }

    // UPDATE
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // On the first section, Escape leaves for the previous level; otherwise it steps back
            // one section.
            if (currentPassSection == 0)
            {
                GameManager.gameManager.loadPreviousLevel();
            }
            prevPassSection();
        }
        // Redraws the token count every frame from the value that getCoins read.
        adinkraToken.text = token.ToString();
    }
}
