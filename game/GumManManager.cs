using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the farm game: the level's food counts, the score and best score, and the clock. GumMan's
/// touch or the clock reaching 0 ends the round.
/// </summary>
public class GumManManager : MonoBehaviour
{
    public static GumManManager instance = null;

    private const string BEST_SCORE_TAG = "bestscore";
    private const int FOOD_POINTS = 10;

    /// <summary>
    /// Level 1 first; past the last level its counts repeat.
    /// </summary>
    public List<Level> levels = new List<Level>();
    public GameState gameState = GameState.Menu;

    public int currentLevel;
    public int score;
    public int bestscore;
    public int timeLeft;

    public int totalFood;
    public int proteinLeft;
    public int carbsLeft;
    public int vitaminsLeft;
    public int mineralsLeft;
    public int fatsLeft;

    private Coroutine clockRoutine;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
    }

    public void setGameState(GameState state)
    {
        gameState = state;
    }

    /// <summary>
    /// Sets up level 1; play starts when the HUD calls Begin.
    /// </summary>
    public void Init()
    {
        bestscore = PlayerPrefs.GetInt(BEST_SCORE_TAG, 0);
        startFirstLevel();
    }

    /// <summary>
    /// Lays out the field, spawns the food and starts the clock. The game-over panel shows the HUD
    /// too, so an ended round stays over until Restart.
    /// </summary>
    public void Begin()
    {
        if (gameState == GameState.GameOver)
        {
            return;
        }

        setGameState(GameState.Running);
        FruitSpawner.instance.Init();

        if (clockRoutine != null)
        {
            StopCoroutine(clockRoutine);
        }
        clockRoutine = StartCoroutine(countDown());
    }

    public void Restart()
    {
        startFirstLevel();
        Player.instance.Restart();
        FruitSpawner.instance.Reset();
    }

    public void gameOver()
    {
        setGameState(GameState.GameOver);

        if (clockRoutine != null)
        {
            StopCoroutine(clockRoutine);
            clockRoutine = null;
        }

        if (score > bestscore)
        {
            bestscore = score;
            PlayerPrefs.SetInt(BEST_SCORE_TAG, bestscore);
        }

        UIManager.showGameOverScreen();
    }

    /// <summary>
    /// Counts one delivered food; once every nutrient of the level is in, the next level starts.
    /// </summary>
    public void addToScore(NutrionType type)
    {
        switch (type)
        {
            case NutrionType.Protein:
                proteinLeft--;
                break;
            case NutrionType.Carbs:
                carbsLeft--;
                break;
            case NutrionType.Vitamins:
                vitaminsLeft--;
                break;
            case NutrionType.Minerals:
                mineralsLeft--;
                break;
            case NutrionType.Fats:
                fatsLeft--;
                break;
        }
        totalFood--;
        score += FOOD_POINTS;

        if (proteinLeft <= 0 && carbsLeft <= 0 && vitaminsLeft <= 0 && mineralsLeft <= 0 && fatsLeft <= 0)
        {
            nextLevel();
        }
    }

    private void startFirstLevel()
    {
        setGameState(GameState.Menu);
        currentLevel = 1;
        score = 0;
        timeLeft = 0;
        loadLevel();
    }

    private void nextLevel()
    {
        currentLevel++;
        loadLevel();

        Player.instance.goToNextLevel();
        FruitSpawner.instance.Reset();
        UIManager.instance.showLevelProgression();
    }

    /// <summary>
    /// The current level's counts, with its time added to the clock.
    /// </summary>
    private void loadLevel()
    {
        Level level = levels[Mathf.Min(currentLevel, levels.Count) - 1];

        proteinLeft = level.numberOfProteins;
        carbsLeft = level.numberOfCarbs;
        vitaminsLeft = level.numberOfVitamins;
        mineralsLeft = level.numberOfMinerals;
        fatsLeft = level.numberOfFats;
        totalFood = proteinLeft + carbsLeft + vitaminsLeft + mineralsLeft + fatsLeft;
        timeLeft += level.additionalTime;
    }

    /// <summary>
    /// Takes a second off the clock each second; at 0 the round is over.
    /// </summary>
    IEnumerator countDown()
    {
        while (timeLeft > 0)
        {
            yield return new WaitForSeconds(1f);
            timeLeft--;
        }

        gameOver();
    }
}
