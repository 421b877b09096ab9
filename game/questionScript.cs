/*
 * Runs the comprehension questions for the saved level. Start builds the key "Comprehension" plus
 * the level, fetches that passage from PassageQuiz and shows its first question with four options.
 * checkAnswer grades the player's choice, and on a match it adds a token and advances currentQue.
 * nextQuestion then shows the next question, or once all are done it saves tokens, shows
 * level_complete and may unlock the next level and the match-3 game after timed delays.
 * makeInteractable switches between picking an option and continuing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class questionScript : MonoBehaviour
{

    /// <summary>
    /// Tokens earned in this run. nextQuestion compares this to the question count, and restart
    /// subtracts it from token.
    /// </summary>
    private int localTokens;

        public GameObject science,playMatch3;

    public int currentQue;
    public int currentCom;
    public Text heading;
    public Text question;
    public Text levelText;
    public int token;
    public Text adinkraToken;
    public InputField answer;


    private AudioClip[] audioClips;

    private AudioSource currAudio;
    public AudioSource correctSound, incorrectSound, levelCompleteSound, levelUnlockedSound, match3UnlockedSound;
    public Sprite[] imageSprites;
    private Sprite queBg;
    public Image bgImage;
    private GameObject continueBtn, restartBtn;
    private GameObject popup;
    /// <summary>
    /// Copied from the GameManager's free-level threshold. Only levels below it unlock the next
    /// level.
    /// </summary>
    private int maxLevel;

    public int level = 1;
    private string sceneName;

    public PassageQuiz.Quizzes stories;
    /// <summary>
    /// Key into story and into the passage JSON, for example Comprehension2 at level 2.
    /// </summary>
    public string dictionKey;

    /// <summary>
    /// The order fixes the indexes 0 to 4 used by popups.
    /// </summary>
    private string[] popupNames = { "correct", "incorrect", "level_complete", "level_unlocked", "match3_unlocked" };
    private List<GameObject> objects = new List<GameObject>();
    private Dictionary<string, PassageQuiz.SingleQuiz> story = new Dictionary<string, PassageQuiz.SingleQuiz>();

    private Text[] uiOptions = new Text[4];
    private GameObject[] optionObjects = new GameObject[4];

    /// <summary>
    /// false hides both buttons, while true shows only science and leaves playMatch3 as it is.
    /// </summary>
    public void popupButtons(bool state)
    {
        Debug.Log("POPUP btn CALLED");
        if (state == false)
        {
            science.SetActive(false);
            Debug.Log("popup Btn false");
            playMatch3.SetActive(false);
        }
        else if (state)
        {
            Debug.Log("popup Btn true");          
            science.SetActive(true);          
        }

    }
        /// <summary>
        /// Opens the container and hides whichever named children are active, since Find returns
        /// only active objects. It then shows one child, plays its sound and sets which follow-up
        /// buttons are visible.
        /// </summary>
        public void popups(string type)
    {
        popup.SetActive(true);
        foreach (string child in popupNames)
        {
            if (GameObject.Find(child) != null)
            {
                GameObject.Find(child).SetActive(false);
            }
        }
        switch (type)
        {
            case "correct":
                objects[0].SetActive(true);
                correctSound.Play();
                            science.SetActive(false);
                playMatch3.SetActive(false);

                break;
            case "incorrect":
                objects[1].SetActive(true);
                incorrectSound.Play();
                            science.SetActive(false);
                playMatch3.SetActive(false);

                break;
            case "level_complete":
                objects[2].SetActive(true);
                levelCompleteSound.Play();
                            science.SetActive(true);
                playMatch3.SetActive(false);

                break;
            case "level_unlocked":
                objects[3].SetActive(true);      
                levelUnlockedSound.Play();
                            science.SetActive(true);
                playMatch3.SetActive(false);
                break;
            case "match3_unlocked":
                objects[4].SetActive(true);
                playMatch3.SetActive(true);
                match3UnlockedSound.Play();
                break;
            default:
                break;
        }
    }

    public void closePopups()
    {
        popup.SetActive(false);
    }

    public void openMatch3()
    {
        GameManager.gameManager.unlockMatch3();
    }

    /// <summary>
    /// The parameter hides the answer InputField field, so the passed string is what gets compared.
    /// The comparison ignores case, so "B" matches "b". A wrong answer re-enables the options for
    /// another try.
    /// </summary>
    public void checkAnswer(string answer)
    {
        string correctAns = story[dictionKey].questions[currentQue].answer;

        if (answer.ToLower() != correctAns.ToLower())
        {
            Debug.Log(answer.ToLower());
            Debug.Log(correctAns.ToLower());
            makeInteractable("check");
            popups("incorrect");
        }
        else
        {
            //adding tokens
            token++;
            // setTokens only stores the value. Update displays it, and nextQuestion saves it to
            // PlayerPrefs when the level ends.
            setTokens(token);

            localTokens++;
            
            makeInteractable("continue");
            // Advancing here means the continue action, through nextQuestion, draws the following
            // question.
            currentQue++;

            popups("correct");
        }
    }

    // changing audio
    public void initAudioFiles()
    {
        audioClips = Resources.LoadAll<AudioClip>("Textures/popups");
        currAudio = GetComponent<AudioSource>();
        currAudio.Play();
    }

    void setMCQ(bool state)
    {
        // Relies on loadMcqs having filled optionObjects.
        for (int i = 0; i < 4; i++)
        {
            optionObjects[i].GetComponent<Button>().interactable = state;
        }
    }

    public void makeInteractable(string button)
    {
        switch (button)
        {
            case "continue":
                continueBtn.GetComponent<Button>().interactable = true;

                setMCQ(false);
                break;
            case "check":
                continueBtn.GetComponent<Button>().interactable = false;
                setMCQ(true);
                break;
            case "none":
                continueBtn.GetComponent<Button>().interactable = false;
                setMCQ(false);
                break;
            default:
                break;
        }
    }


    public void nextQuestion()
    {
        int num_of_questions = story[dictionKey].questions.Count;
        // currentQue equal to the count means every question has been answered correctly or
        // skipped. For example, with 5 questions the level ends once currentQue reaches 5.
        if (currentQue >= num_of_questions)
        {
            PlayerPrefs.SetInt("tokens", token);
            
            popups("level_complete");

            if (level < maxLevel)
            {
                GameManager.gameManager.unlockNextLevel();
                StartCoroutine(waitForUnlocked());
            }

            // Equal only when every question in this run was answered correctly, including after
            // retries. Any skip leaves localTokens below the count.
            if (localTokens == num_of_questions)
            {
                // The 4 second delay against the 2 second one for level_unlocked makes the popups
                // follow in order: level_complete, then level_unlocked, then match3_unlocked, each
                // replacing the one before.
                StartCoroutine(waitForMatch3());
                makeInteractable("none");
            }
        }
        else
        {
            Debug.Log("LEVEL");
            Debug.Log(level);
            Debug.Log(level);
            question.text = story[dictionKey].questions[currentQue].question;
            // options
            loadMcqs();
            makeInteractable("check");
        }
    }

    IEnumerator waitForMatch3()
    {
        yield return new WaitForSeconds(4f);
        popups("match3_unlocked");
    }

    IEnumerator waitForUnlocked()
    {
        yield return new WaitForSeconds(2f);
        popups("level_unlocked");
    }

    void setTokens(int num)
    {
        Debug.Log(num);

        token = num;
        Debug.Log(adinkraToken.text);
    }

    public void restart()
    {
        // Takes back the tokens earned this run, which starts a new run.
        setTokens(token - localTokens);
        localTokens = 0;
        currentQue = 0;
        // The run restarts from question 0 with its options and option buttons re-enabled.
        question.text = story[dictionKey].questions[currentQue].question;
        loadMcqs();
        makeInteractable("check");
    }

    // changing background textures

    public void sceneHandler()
    {
        bgImage = GetComponent<Image>();
        // sceneName includes the level, so sprites load from Textures/<scene><level>. The [0] read
        // throws if that folder has no sprites.
        imageSprites = Resources.LoadAll<Sprite>("Textures/" + sceneName);
        Debug.Log("Textures/" + dictionKey);
        bgImage.sprite = imageSprites[0];
    }

    public void backToComprehension()
    {
        SceneManager.LoadSceneAsync("Comprehension");
    }

    public void loadScience()
    {
        SceneManager.LoadSceneAsync("ScienceActivity");
    }

    public void getLevel()
    {
        level = PlayerPrefs.GetInt("level");
        if (level == 0)
        {
            level = 1;
        }
        levelText.text = "Level " + level;
        // For example, scene Question at level 2 gives sceneName "Question2" and dictionKey
        // "Comprehension2".
        sceneName = SceneManager.GetActiveScene().name + level.ToString();
        dictionKey = "Comprehension" + level;
    }
    public void tryAgain()
    {
        closePopups();
    }
    public void skip()
    {
        // A skip advances without a token, so localTokens can no longer reach the question count
        // in this run.
        currentQue++;
        closePopups();
        nextQuestion();
    }
    // setting the intial the questions in the scene
    void init()
    {
        question.text = story[dictionKey].questions[currentQue].question;
    }

    public void getCoins()
    {
        Debug.Log(token);
        // The saved total, or 0 when none has been saved.
        token = PlayerPrefs.GetInt("tokens");
        Debug.Log(token);
        setTokens(token);
    }

    public void disablePopups()
    {
        // The children must be active for Find to cache them, in popupNames order, before they are
        // hidden.
        popup = GameObject.Find("popups");
        foreach (string child in popupNames)
        {
            objects.Add(GameObject.Find(child));
            GameObject.Find(child).SetActive(false);
        }
        closePopups();
    }

    // MCQ BUTTONS
    public void loadMcqs()
    {
        string[] option_names = { "optionA", "optionB", "optionC", "optionD" };
        for (int i = 0; i < 4; i++)
        {
            // The buttons are looked up by name on every call and must be active. Each one's child
            // named Text holds its label.
            optionObjects[i] = GameObject.Find(option_names[i]);
            uiOptions[i] = optionObjects[i].transform.Find("Text").GetComponent<Text>();
        }
        Debug.Log("DICTION_KEY: " + dictionKey);

        // Options a to d fill buttons A to D in that order.
        uiOptions[0].text = story[dictionKey].questions[currentQue].options.a;
        uiOptions[1].text = story[dictionKey].questions[currentQue].options.b;
        uiOptions[2].text = story[dictionKey].questions[currentQue].options.c;
        uiOptions[3].text = story[dictionKey].questions[currentQue].options.d;
    }

    // START

    void Start()
    {
        stories = new PassageQuiz.Quizzes();
        // getLevel sets dictionKey, which the lookup and loadMcqs below both use.
        getLevel();
        stories.getQuizzes();

        maxLevel = GameManager.gameManager.NUM_FREE_LEVELS_THRESHOLD;
        Debug.Log("max level");
        Debug.Log(maxLevel);

        // Stores null if no item has this key, and every later story[dictionKey] read then fails.
        story.Add(dictionKey, stories.getQuiz(dictionKey));

        // options
        loadMcqs();

        continueBtn = GameObject.Find("continueBtn");
        restartBtn = GameObject.Find("restartBtn");
        restartBtn.GetComponent<Button>().interactable = false;
        // loadMcqs has already filled optionObjects, which setMCQ needs here.
        makeInteractable("check");

        disablePopups();
        sceneHandler();
        currentQue = 0;
        initAudioFiles();

        


        getCoins();
        init();
    }

    // UPDATE
    void Update() {
        // Redraws the token count every frame, so changes made by setTokens show up without
        // further calls.
        adinkraToken.text = token.ToString();
    }
}
