using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {
    public string FIRST_PLAY_TAG = "firstGame";
    public StoryNarrator storyNarrator;
    public bool checkFirstGame = true;
    /// <summary>
    /// When true, the story shows on every launch regardless of the saved flag.
    /// </summary>
    public bool isAlwaysFirstGame = true;

    public float waitTime = 3f;

    public RectTransform movingImage;
    private RectTransform movingImageParent;
    private int fristGame;

    [Range(10f, 100f)]
    public float moveSpeed = 40f;

	// Use this for initialization
	void Start () {
       
            if (checkIfFirstGame())
            {
                storyNarrator.gameObject.SetActive(true);
            }
            else
            {
                startLoading();
            }
        
    }

    public bool checkIfFirstGame()
    {
        // A missing key reads as 0, which counts as a first game.
        int firstGame = PlayerPrefs.GetInt(FIRST_PLAY_TAG, 0);


        if (firstGame == 0)
        {
            return true;
        }
        else
        {
            if (isAlwaysFirstGame)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public void startLoading()
    {
        // The story has been shown or skipped, so later launches go straight to loading.
        PlayerPrefs.SetInt(FIRST_PLAY_TAG, 1);
        StartCoroutine(LoadNextScene());

        // Setting the parent here is what starts the image sliding in Update; before startLoading
        // it stays still.
        movingImageParent = movingImage.parent.GetComponent<RectTransform>();
    }

    void Update()
    {
        if(movingImageParent != null){
            // Moves right at moveSpeed units per second, so 40 covers about 120 during the default
            // 3 second wait.
            movingImage.localPosition += new Vector3(moveSpeed * Time.deltaTime,0,0);
            
        }
    }

    // The coroutine runs alongside Update() and loads the main game scene after the wait time.
    IEnumerator LoadNextScene()
    {
        yield return new WaitForSeconds(waitTime);
        // The scene must be listed in the build settings under this exact name.
        AsyncOperation async = SceneManager.LoadSceneAsync("MainGame");
        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (!async.isDone)
        {
            yield return async;
        }

    }

}
