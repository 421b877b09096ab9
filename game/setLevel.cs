/*
 * Shows "Level N" in the Text on this object at Start, N being the level stored by
 * GameManager.loadLevel(int) or 1, and registers the Text as currentLevelText; without a
 * GameManager it only logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class setLevel : MonoBehaviour
{
    Text levelText;
    private void Start()
    {
        levelText = GetComponent<Text>();
        if (GameManager.gameManager != null)
        {

            GameManager.gameManager.currentLevelText = levelText;
            setLevels();
        }
        else
        {
            Debug.Log("Manager not found");
        }
    }


    void setLevels()
    {
        int level = GameManager.gameManager.getLevel();
        
        levelText.text = "Level " + level.ToString();
    }
}
