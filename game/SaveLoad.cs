/*
 * Saves a GameData component as JSON to a file named by its saveGameName plus .sav, a path
 * relative to the working directory, and reads it back by overwriting the fields of the shared
 * loadedGamedata. Load does nothing when the file is absent, so loadedGamedata keeps its previous
 * values.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveLoad
{
    public static GameData loadedGamedata = new GameData();
    public static List<GameData> savedGamedatas = new List<GameData>();
    public GameData gameData;

    public static void Save(GameData saveGame)
    {
        File.WriteAllText(saveGame.saveGameName + ".sav", JsonUtility.ToJson(saveGame));
        Debug.Log("Saved Gamedata: " + saveGame.saveGameName);
    }
    public static void Load(string GamedataToLoad)
    {
        if (File.Exists(GamedataToLoad + ".sav"))
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(GamedataToLoad + ".sav"), loadedGamedata);
            Debug.Log("Loaded Gamedata: " + loadedGamedata.saveGameName);
        }
    }

}
