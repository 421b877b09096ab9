/*
 * Controls the round through a static instance that other scripts call. It pauses through the
 * pause menu and time scale, reloads scenes, and sends score, start and stop events to each
 * ManagerMonoBehaviour in the list, in list order. Scoring hides the start screen and passes a
 * fixed 10 points. Winning and losing first stop every manager, then show their screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecyclingGameManager : MonoBehaviour
{
	public static RecyclingGameManager recyclingGameManager;

	public GameObject startScreen;
	public GameObject tutorialScreen;
	public GameObject GameWinScreen;
	public GameObject GameOverScreen;
	public GameObject pauseMenu;

	public List<ManagerMonoBehaviour> managerMonoBehaviours = new List<ManagerMonoBehaviour>();

	private void Awake()
	{
		// Only the first instance to wake takes the static slot; later instances stay active but
		// cannot be reached through it.
		if (recyclingGameManager == null)
		{
			recyclingGameManager = this;
		}
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{

			if (pauseMenu.activeInHierarchy)
			{
				pauseMenu.SetActive(false);
				Time.timeScale = 1.0f;
			}
			else
			{
				pauseMenu.SetActive(true);
				// A time scale of 0 freezes deltaTime-based motion and WaitForSeconds timers until
				// it is set back to 1.
				Time.timeScale = 0.0f;
			}

		}

	}

	public void togglePause()
	{

		// Does nothing unless Escape went down in the current frame, so a call from outside the
		// frame's input handling is ignored.
		if (Input.GetKeyDown(KeyCode.Escape))
		{

			if (pauseMenu.activeInHierarchy)
			{
				pauseMenu.SetActive(false);
				Time.timeScale = 1.0f;
			}
			else
			{
				pauseMenu.SetActive(true);
				Time.timeScale = 0.0f;
			}

		}
	}

	public void togglePauseButton()
	{
		if (pauseMenu.activeInHierarchy)
		{
			pauseMenu.SetActive(false);
			Time.timeScale = 1.0f;
		}
		else
		{
			pauseMenu.SetActive(true);
			Time.timeScale = 0.0f;
		}
	}

	/// <summary>
	/// Sets the state instead of flipping it, so repeated calls with the same value leave it
	/// unchanged.
	/// </summary>
	public void togglePause(bool pause)
	{
		if (!pause)
		{
			pauseMenu.SetActive(false);
			Time.timeScale = 1.0f;
		}
		if (pause)
		{
			pauseMenu.SetActive(true);
			Time.timeScale = 0.0f;
		}
	}

	public void BackToStartMenu()
	{
		Time.timeScale = 1f;
		// Restores normal time first so the loaded scene does not start frozen.
		UnityEngine.SceneManagement.SceneManager.LoadScene("StartScenes");
	}

	public void restartGame()
	{
		// As in BackToStartMenu: a restart from the pause menu would otherwise start frozen.
		Time.timeScale = 1f;
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

	}

	public void score()
	{
		startScreen.SetActive(false);

		int scoreAmount = 10;
		for(int i = 0; i<managerMonoBehaviours.Count; i++)
        {
			managerMonoBehaviours[i].score(scoreAmount);
		}
	}

	public void startGame()
	{
		startScreen.SetActive(false);
		for (int i = 0; i < managerMonoBehaviours.Count; i++)
		{
			managerMonoBehaviours[i].startManager();
		}
	}

	public void GameWin()
	{
		for (int i = 0; i < managerMonoBehaviours.Count; i++)
		{
			managerMonoBehaviours[i].stopManager();
		}
		GameWinScreen.SetActive(true);
	}

	public void GameOver()
	{
		for (int i = 0; i < managerMonoBehaviours.Count; i++)
		{
			managerMonoBehaviours[i].stopManager();
		}

		GameOverScreen.SetActive(true);
	}

}
