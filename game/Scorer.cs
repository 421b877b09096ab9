/*
 * Adds up points sent by the game manager and shows progress as the fill of an image. Reaching
 * winScore triggers the manager's win.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scorer : ManagerMonoBehaviour
{
	public int currentScore = 0;
	public int winScore = 0;
	public Image mrRobotImage;
	// Start is called before the first frame update
	void Start()
	{
		initManager(this);
	}

	public override void startManager()
    {
	}

	public override void stopManager()
	{
	}

	public override void score(int scoreAmount)
    {
		currentScore = currentScore + scoreAmount;

		// The cast keeps the division from rounding down to a whole number: 30 of 100 gives a fill
		// of 0.3.
		mrRobotImage.fillAmount = (float)currentScore / winScore;

		// Uses >= so that a total that jumps past winScore still wins.
		if (currentScore >= winScore)
        {
			winWithScore();
		}
	}

	public void winWithScore()
    {
		RecyclingGameManager.recyclingGameManager.GameWin();
	}
}
