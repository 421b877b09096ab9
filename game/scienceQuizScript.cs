/*
 * Drives the multiple-choice quiz scene for the current level. Start reads the level from
 * PlayerPrefs, builds a key from the active scene name plus that level, and takes the matching
 * quiz from the JSON loader. It then fills the question text and four option buttons. checkAnswer
 * compares answers case-insensitively: a wrong one shows a popup and leaves the options live,
 * while a correct one awards and saves a token, advances currentQue and unlocks the continue
 * button. nextQuestion then shows the next question or, after the last one, saves tokens and shows
 * the end popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Audio;

public class scienceQuizScript : MonoBehaviour {

	/// <summary>
	/// Tokens earned since the last restart, so restart can take exactly these back.
	/// </summary>
	private int localTokens = 0;
	public int currentQue = 0;
	public int currentCom = 0;
	public int level = 1;//level counter retrieved from playerpref
	public Text heading;
	public Text question;
	public Text levelText;
	public int token;
	public Text adinkraToken;
	private AudioClip[] audioClips;
	private AudioSource currAudio;

	public AudioSource correctSound;
	public AudioSource incorrectSound;
	public AudioSource levelCompleteSound;
	public AudioSource levelUnlockedSound;

	public Sprite[] imageSprites;
	private Sprite queBg; 
	public Image bgImage;

	private Text[] uiOptions = new Text[4];
	private GameObject[] optionObjects = new GameObject[4];

	private GameObject continueBtn;
	public GameObject popup;
	public GameObject restartBtn;
	private string sceneName;

	/// <summary>
	/// Order matters: disablePopups fills objects in this order, and popups indexes objects 0 to 4
	/// by it.
	/// </summary>
	private string[] popupNames = { "correct", "incorrect", "level_complete", "level_unlocked", "end" };
	private Dictionary<string, ScienceQuiz.SingleQuiz> quiz = new Dictionary<string, ScienceQuiz.SingleQuiz>();
	private List<GameObject> objects = new List<GameObject>();

	public ScienceQuiz.Quizzes scienceQuizzes;
	private GameObject coinsWrap;
	private GameObject levelWrap;
	private GameObject homeWrap;

	public void popups(string type)
	{
		popup.SetActive (true);

		// GameObject.Find returns only active objects, so this hides whichever popup child is
		// still showing; hidden ones come back null and are skipped.
		foreach (var a in popupNames) {

			if(GameObject.Find(a) != null)
				GameObject.Find(a).SetActive(false);
		}

		switch (type) {

		case "correct":
			objects [0].SetActive (true);

			correctSound.Play ();
			break;

		case "incorrect":
			objects [1].SetActive (true);
			incorrectSound.Play ();
			break;

		case "level_complete":
			objects [2].SetActive (true);
			levelCompleteSound.Play ();
			break;

		case "level_unlocked":
			objects [3].SetActive (true);
			levelUnlockedSound.Play ();
			break;

		case "end":
			objects [4].SetActive (true);
			levelUnlockedSound.Play ();
			break;

		default:
			break;
		}

	}

	public void closePopups()
	{
		popup.SetActive (false);
	}

	public void checkAnswer(string answer)
	{
		// currentQue moves only on a correct answer or skip, so a wrong answer is checked again
		// against the same question.
		string currentAns = quiz[sceneName].questions[currentQue].answer;

		if (answer.ToLower() != currentAns.ToLower()) { 
			Debug.Log (answer.ToLower());
			Debug.Log (currentAns.ToLower());
		
			makeInteractable ("check");
			popups ("incorrect");
		} else {
			token = token + 1;
			setTokens (token);
			localTokens++;
			makeInteractable ("continue");
			// Advanced here so the following call to nextQuestion shows the next question.
			currentQue++;
			popups ("correct");
		}
	}


	public void initAudioFiles()
	{
		audioClips = Resources.LoadAll<AudioClip> ("Textures/popups");
		currAudio = GetComponent<AudioSource> ();
		currAudio.Play ();


	}

	/// <summary>
	/// Relies on optionObjects, which loadMcqs fills.
	/// </summary>
	private void setMCQ(bool state) {
		for (int i = 0; i < 4; i++) {
			optionObjects [i].GetComponent<Button> ().interactable = state;
		}
	}
	/// <summary>
	/// "continue" enables only the continue button, "check" only the options, "none" disables both;
	/// any other string changes nothing.
	/// </summary>
	public void makeInteractable(string button)
	{
		switch (button) {

		case "continue":
			continueBtn.GetComponent<Button> ().interactable = true;
			setMCQ (false);
			break;

		case "check":
			continueBtn.GetComponent<Button> ().interactable = false;
			setMCQ (true);
			break;
		
		case "none":
			continueBtn.GetComponent<Button> ().interactable = false;
			setMCQ (false);
			break;
		
		default:
			break;
		}
	}

	public void loadComprehension()
	{
		SceneManager.LoadSceneAsync ("Question");
	}

	public void nextQuestion()
	{

		int totalStepSize = quiz[sceneName].questions.Count;
		Debug.Log ("length: " + totalStepSize);

		// Reaching Count means all questions are answered; with 5 questions, the fifth correct
		// answer sets currentQue to 5 and the end popup shows.
		if (currentQue >= totalStepSize) { 
			PlayerPrefs.SetInt ("tokens", token);
			popups("end"); 
		}

		else 
		{			
				question.text = quiz[sceneName].questions [currentQue].question;
				loadMcqs ();
				makeInteractable("check");
		}
			
	}

	private void setTokens(int num) {
		
		Debug.Log (num);
		token = num;
		adinkraToken.text = token.ToString ();
		PlayerPrefs.SetInt ("tokens", token);
	}

	public void restart()
	{
		// With 10 tokens and 3 earned this run, 7 is shown and saved.
		setTokens (token - localTokens);//set the reduced tokens
		localTokens = 0;

		currentQue = 0;
		question.text = quiz[sceneName].questions [0].question;
		loadMcqs ();
		makeInteractable ("check");
	}

	public void sceneHandler()
	{
		bgImage = GetComponent<Image> ();
		// Every sprite under Textures/ followed by sceneName is loaded, and the first becomes the
		// background.
		imageSprites = Resources.LoadAll<Sprite> ("Textures/" + sceneName);
		Debug.Log (sceneName);
		bgImage.sprite = imageSprites [0];
	}

	public void backToComprehension()
	{
		SceneManager.LoadSceneAsync ("ScienceActivity");
	}

	public int getLevel()
	{
		// GetInt gives 0 when the key is absent, which is treated as level 1.
		level = PlayerPrefs.GetInt ("level");

		if (level == 0)
			level = 1;

		Debug.Log ("LEVEL: " + level);
		levelText.text = "Level " + level.ToString ();

		// An active scene named ScienceQuiz at level 2 gives ScienceQuiz2, the same key
		// scienceactivityScript checks before enabling its quiz button.
		sceneName = SceneManager.GetActiveScene().name + level.ToString();
		// Returns the zero-based level index.
		return level - 1;

	}
	public void getCoins()
	{
		token = PlayerPrefs.GetInt ("tokens");
		Debug.Log (token);
		adinkraToken.text = token.ToString();
	}

	public void disablePopups()
	{
		popup = GameObject.Find ("popups");

		foreach (var a in popupNames) {

			objects.Add (GameObject.Find (a));
			GameObject.Find (a).SetActive (false);
		}

		popup.SetActive (false);
	}


	private void initQuestions()
	{
		if (quiz.ContainsKey(sceneName) == true) 
			question.text = quiz [sceneName].questions[0].question;
		else
			Debug.Log("science questions unavailable for " + sceneName);
	}

	public void tryAgain()
	{
		closePopups ();
	}

	/// <summary>
	/// Moves on without awarding a token.
	/// </summary>
	public void skip()
	{
		currentQue++;
		closePopups ();
		nextQuestion ();
	}

	//loads the options from the data structure
	public void loadMcqs()
	{
		// Buttons are looked up by name on every call, and each needs a child named Text.
		string[] options = {"optionA", "optionB", "optionC", "optionD"};

		for (int i = 0; i < 4; i++) {
			optionObjects[i] = GameObject.Find (options[i]);
			uiOptions [i] = optionObjects [i].transform.Find ("Text").GetComponent<Text> ();
		}

		uiOptions[0].text = quiz[sceneName].questions[currentQue].options.a;
		uiOptions[1].text = quiz[sceneName].questions[currentQue].options.b;
		uiOptions[2].text = quiz[sceneName].questions[currentQue].options.c;
		uiOptions[3].text = quiz[sceneName].questions[currentQue].options.d;
	}

	// Use this for initialization
	void Start () {

		scienceQuizzes = new ScienceQuiz.Quizzes ();
		// Must come first because it sets sceneName, which keys both the lookup and the local quiz
		// dictionary.
		currentCom = getLevel();
		scienceQuizzes.getQuizzes ();
		restartBtn.GetComponent<Button> ().interactable = false;
		quiz.Add (sceneName, scienceQuizzes.getQuiz (sceneName));
		// Must run before makeInteractable, since setMCQ uses the option objects this finds.
		loadMcqs();
		continueBtn = GameObject.Find ("continueBtn");
		makeInteractable ("check");
		disablePopups ();
		sceneHandler();
		currentQue = 0;
        initAudioFiles();
        getCoins ();
		initQuestions();
	} 
	
	// Update is called once per frame
	void Update () {

		// Refreshes the token label every frame.
		adinkraToken.text = token.ToString();
	}
}
