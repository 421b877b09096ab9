/*
 * Game-over panel kept as a single instance: Show fills in the score and best score from
 * GumManManager and slides the panel in with GUIAnimFREE, and its buttons hide it before handing
 * control to UIManager or restarting the round.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour
{
    public static GameOverScreen instance = null;
    public Text scoreText;
    public Text Highscore;
    private GUIAnimFREE animator;
    void Awake()
    {
        // A duplicate destroys itself and returns before touching instance or animator.
        if (instance != null) {
            Destroy(this.gameObject);
            return;
        }
            
        instance = this;
        animator = GetComponent<GUIAnimFREE>();
    }

    public void Show()
    {
        // Activating first means the GUIAnimFREE component is live when MoveIn is called.
        if(!this.gameObject.activeInHierarchy) {
            gameObject.SetActive(true);
        }

        animator.MoveIn();
        scoreText.text = GumManManager.instance.score.ToString();
        Highscore.text = "Best: " + GumManManager.instance.bestscore.ToString();
    }

    public void Retry()
    {
        instance.gameObject.SetActive(false);
        // ShowOnRetry shows the in-game UI and then calls GumManManager.Restart.
        UIManager.ShowOnRetry();
    }

    public void ShowLeaderboards()
    {
        instance.gameObject.SetActive(false);
        UIManager.showLeaderboardScreen();
    }

    /// <summary>
    /// Resets the ended round, so the next one from the start screen starts as clean as Retry's.
    /// </summary>
    public void Exit()
    {
        instance.gameObject.SetActive(false);
        GumManManager.instance.Restart();
        UIManager.showStartScreen();
    }

}
