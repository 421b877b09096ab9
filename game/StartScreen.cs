/*
 * Start menu kept as a single instance; its buttons start a game through UIManager, toggle audio
 * mute and open the leaderboards.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour
{
    public static StartScreen instance = null;

    void Awake() {
            
        if(instance != null) {
            Destroy(gameObject);
            return;
        } 
            
        instance = this;
    }

    public void Show(){
        instance.gameObject.SetActive(true);
    }

    public void StartGame() {
        // Shows the in-game UI and calls GumManManager.Init before this menu hides itself.
        UIManager.showInGameUI();
        gameObject.SetActive(false);
    }
    public void toggleSound() {
        AudioManager.instance.toggleMute();
    }

    public void showLeaderboards() {
        UIManager.showLeaderboardScreen();
    }

}
