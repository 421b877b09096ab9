using UnityEngine;
/// <summary>
/// Start and Update are empty, so adding this component changes no behaviour.
/// </summary>
public class EnumHelpers : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        
    }
}

/// <summary>
/// The farm game's states: its start screen, a round in play, and the game-over panel.
/// </summary>
public enum GameState
{
    Menu,
    Running,
    GameOver
}

/// <summary>
/// The farm game's nutrients, numbered from 1 in FruitSpawner's order so Random.Range(1, 6) picks
/// each.
/// </summary>
public enum NutrionType
{
    Protein = 1,
    Carbs,
    Vitamins,
    Minerals,
    Fats
}

/// <summary>
/// The kinds of garbage that the recycling game's pieces and bins are sorted by.
/// </summary>
public enum GarbageTypesEnum
{
    Plastic,
    Paper,
    Glass,
    Organic
}

/// <summary>
/// The kinds of level that GameData keeps the last played one of.
/// </summary>
public enum LevelTypes
{
    Comprehension,
    SpellingBees,
    ScienceDemo
}
