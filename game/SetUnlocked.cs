/*
 * Keeps a list of level buttons in step with the unlocked comprehension count. Each time it is
 * enabled or started it refreshes GameManager's lock state from PlayerPrefs, then makes every
 * active button interactable except those at index NUM_COMPREHENSION_UNLOCKED_LEVELS and above.
 * Inactive buttons are left as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetUnlocked : MonoBehaviour
{
    public GameManager gameManager;
    public List<Button> levelButtons;

    private void Awake()
    {
        // Falls back to the static GameManager only when none is assigned in the Inspector.
        if(GameManager.gameManager != null)
        {
            if(gameManager == null)
                gameManager = GameManager.gameManager;

        }
    }
    // Start is called before the first frame update
    void Start()
    {
        checkUnlockedLevels();
    }

    private void OnEnable()
    {
        checkUnlockedLevels();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void checkUnlockedLevels()
    {
        Debug.Log("checkUnlockedLevels");
        gameManager.setUnlockLevels();
        for (int i = 0; i < levelButtons.Count; i++)
        {
            if (levelButtons[i].gameObject.activeInHierarchy == true)
                levelButtons[i].interactable = true;

        }
        // A count of 2 with five buttons leaves buttons 0 and 1 interactable and disables 2 to 4.
        for (int i = gameManager.NUM_COMPREHENSION_UNLOCKED_LEVELS; i < levelButtons.Count; i++)
        {
            if (levelButtons[i].gameObject.activeInHierarchy == true)
            {
                levelButtons[i].interactable = false;
            }
        }
    }


}
