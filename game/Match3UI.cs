using UnityEngine;
using UnityEngine.UI;

public class Match3UI : MonoBehaviour
{
    public GameController match3Controller;
    public GameObject levelCompleteDialog;
    public Image scoreImage;
    public Text scoreText;
    public int score;
    public Text coinsText;
    public int coins;
    public GameObject goToHomePanel;

    public int requiredScore = 1000;

    // Update is called once per frame
    void Update()
    {
        // Escape toggles the home panel open and closed.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(!goToHomePanel.activeInHierarchy)
            {
                goToHomePanel.SetActive(true);
            }
            else
            {
                goToHomePanel.SetActive(false);
            }
        }
    }

    public void RefreshBoard()
    {
        match3Controller.ResetJewels();
    }

    public void ShowClue()
    {
        match3Controller.ShowRandomHint();
    }

    /// <summary>
    /// Adds to the running score and redraws the text and fill bar. With the default 0 it only
    /// redraws. Example: 250 of 1000 shows "250/1000" with the bar a quarter full. The level is
    /// complete once, by the update that reaches requiredScore.
    /// </summary>
    public void updateScore(int addScore = 0)
    {
        score += addScore;
        scoreText.text = score.ToString() + "/" + requiredScore.ToString();
        scoreImage.fillAmount = (float)score / requiredScore;

        if(score >= requiredScore && score - addScore < requiredScore)
        {
            levelComplete();
        }
    }

    /// <summary>
    /// Unlocks one Adinkra card and one tourism card through the GameManager.
    /// </summary>
    public void levelComplete()
    {
        GameManager.gameManager.unlockOneAdinkraCard(1);
        GameManager.gameManager.unlockAdinkraTourismCard(1);    //unlock a card for Travel
    }

    public void updateCoins(int addCoins = 0)
    {
        coins += addCoins;
        coinsText.text = coins.ToString();
    }
}
