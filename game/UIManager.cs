/*
 * Static switchboard between the start, in-game, game-over, pause and leaderboard screens, reached
 * through the single instance set in Awake. Its static methods pair screen changes with
 * GumManManager calls: starting a game calls Init, a retry calls Restart.
 */
using UnityEngine;


public class UIManager : MonoBehaviour
{
    public static UIManager instance = null;
    public StartScreen startScreen;
    public InGameScreen inGameUI;
    public GameOverScreen gameOverScreen;
    public PauseScreen pauseScreen;
    public CharacterSelect characterScreen;
    public LeaderboardScreen leaderboardScreen;

    public bool useButtonControls;
 
    void Awake()
    {
        if(instance != null) {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
    }

    public static void showStartScreen() {
        instance.startScreen.gameObject.SetActive(true);
        instance.startScreen.Show();
    }

    public static void showInGameUI() {
        instance.inGameUI.Show();
        // Init runs after Show, so the delayed Begin coroutine that Show starts is already
        // pending.
        GumManManager.instance.Init();
    }

    public static void ShowOnRetry() {
        instance.inGameUI.Show();
        GumManManager.instance.Restart();
    }

    public static void showGameOverScreen(){
        Debug.Log("Game Over Screen Called.");
        instance.gameOverScreen.Show();
        // Also re-runs InGameScreen.Show, which moves the top bar in again and starts another
        // delayed Begin.
        instance.inGameUI.Show();
    }

    public static void showPauseScreen() {
        PauseScreen.Show();
    }

    public static void showLeaderboardScreen() {
        instance.leaderboardScreen.gameObject.SetActive(true);
    }

    public void showLevelProgression() {
        inGameUI.ShowLevel();
    }
}
