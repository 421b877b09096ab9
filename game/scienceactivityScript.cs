/*
 * Runs the story screen of a level, paging through background sprites loaded from Textures/ plus
 * the scene name and level. nextStep and prevStep move between them, and moving past the last
 * sprite shows the level-complete popup. At start it loads the science and comprehension quizzes
 * and disables either button whose level key has no quiz. Escape steps back, or on the first step
 * asks GameManager for the previous level. The token count is read from PlayerPrefs and redrawn
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Audio;

public class scienceactivityScript : MonoBehaviour {

	public int currentSci;
	public int level = 0;
	public int currentStep = 0;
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
	private AudioClip[] audioClips;

	public AudioSource correctSound;
	public AudioSource incorrectSound;
	public AudioSource levelCompleteSound;
	public AudioSource levelUnlockedSound;

	public PassageQuiz.Quizzes stories;
	private GameObject continueBtn;
	private GameObject activityPopup;
	private GameObject panel;
	/// <summary>
	/// Only four entries, so this screen has no end popup; their order fixes the indices popups
	/// uses.
	/// </summary>
	private string[] popupNames = { "correct", "incorrect", "level_complete", "level_unlocked"};
	private List<GameObject> objects = new List<GameObject>();

	public GameObject scienceQues;
	public GameObject passageQues;
	public ScienceQuiz.Quizzes scienceQuizzes;

	/// <summary>
	/// Each row pairs a question with its answer.
	/// </summary>
	public string[,] scienceQuiz= 
{
		{"What did Father Ananse hide in the pot", "His wisdom" },
		{"Where did Ananse go to hide the pot", "Forest" },
		{"Who made Father Ananse break his pot", "Ntikuma" },
		{"What broke the pot", "A great rock" },
		{"Who was to be punished by Ananse's hiding of the pot", "Men" }
	};

	/// <summary>
	/// The indices into objects follow the order of popupNames, so disablePopups must have run
	/// first. GameObject.Find skips inactive objects, so only the popup child still showing is
	/// hidden here.
	/// </summary>
	public void popups(string type)
	{
		popup.SetActive (true);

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

		default:
			break;
		}

	}

	public void closePopups()
	{
		popup.SetActive (false);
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

	public void loadQuiz()
	{
		SceneManager.LoadSceneAsync ("ScienceQuiz");
	}

	private void changeView()
	{
		bgImage.sprite = imageSprites [currentStep];
	}

	public void nextStep()
	{
		int totalStepSize = imageSprites.Length;

		Debug.Log (level);

		// The last index is Length minus 1; with 6 sprites, pressing next on step 5 shows the
		// popup instead of advancing.
		if (currentStep >= totalStepSize - 1) {

            popups ("level_complete");
		} 
		else 
		{		
				currentStep = currentStep + 1;
				changeView ();
		}

	}

	public void prevStep()
	{
		Debug.Log (currentStep);
		int totalStepSize = imageSprites.Length;

		// Stops at the first sprite with no wraparound.
		if (currentStep > 0) 
		{
			currentStep = currentStep - 1;
			changeView ();
		}
	}

	public void getCoins()
	{
		token = PlayerPrefs.GetInt ("tokens");
		Debug.Log (token);
		adinkraToken.text = token.ToString();
	}

	public void initBgImages()
	{
		bgImage = GetComponent<Image> ();
		imageSprites = Resources.LoadAll<Sprite> ("Textures/" + sceneName);
		bgImage.sprite = imageSprites [0];

	}

	public void initAudioFiles()
	{
		audioClips = Resources.LoadAll<AudioClip> ("Textures/popups");

		currAudio = GetComponent<AudioSource> ();
		currAudio.Play ();
	}

	public void loadComprehension()
	{
		// Opens the Question scene only when a comprehension quiz exists for this level.
		if (stories.getQuiz ("Comprehension" + level) != null)
			SceneManager.LoadSceneAsync ("Question");
	}

	public void getLevel()
	{
		level = PlayerPrefs.GetInt ("level");

		// A missing level key reads as 0 and is treated as level 1.
		if (level == 0)
			level = 1;

		sceneName = SceneManager.GetActiveScene().name + level.ToString();
		levelText.text = "Level " + level;
		Debug.Log ("LEVEL: " + level);
	}

	/// <summary>
	/// Fresh loaders replace both fields, so stories is reloaded here. Buttons are only ever
	/// disabled, for a level key such as ScienceQuiz3 with no quiz.
	/// </summary>
	public void checkForScenes()
	{
		scienceQuizzes = new ScienceQuiz.Quizzes ();
		stories = new PassageQuiz.Quizzes ();

		scienceQuizzes.getQuizzes ();
		stories.getQuizzes ();

		if (scienceQuizzes.getQuiz ("ScienceQuiz" + level) == null)
			scienceQues.GetComponent<Button> ().interactable = false;

		if (stories.getQuiz ("Comprehension" + level) == null)
			passageQues.GetComponent<Button> ().interactable = false;

	}

	// Use this for initialization
	void Start () {

		stories  = new PassageQuiz.Quizzes ();
        stories.getQuizzes ();

        continueBtn = GameObject.Find ("continueBtn");

        popup = GameObject.Find ("popups");

		// Must run before checkForScenes and initBgImages, which both depend on level and
		// sceneName.
		getLevel ();
		checkForScenes ();
        disablePopups ();
        currentStep = 0;
        initBgImages();
        initAudioFiles ();
        getCoins ();
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape)) {

			if (currentStep == 0)
				GameManager.gameManager.loadPreviousLevel ();

			prevStep ();
		}
		adinkraToken.text = token.ToString();
	}
}
