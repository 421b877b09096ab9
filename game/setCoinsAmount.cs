/*
 * Shows the stored coin total in the Text on this object at Start and registers that Text with
 * GameManager, so later updateCoins calls refresh it; without a GameManager it only logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class setCoinsAmount : MonoBehaviour
{
    Text coinsText;
    private void Start()
    {
        coinsText = GetComponent<Text>();
        if (GameManager.gameManager != null)
        {
           
            GameManager.gameManager.currentCoinsText = coinsText;
            setCoins();
        }
        else
        {
            Debug.Log("Manager not found");
        }
    }


    void setCoins()
    {
        int coins = GameManager.gameManager.getCoins();
        coinsText.text = coins.ToString();
    }

}
