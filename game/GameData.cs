using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

[Serializable]
public class LevelData
{
    /// <summary>
    /// Range only limits the inspector slider. Values set in code or read from PlayerPrefs are not
    /// clamped.
    /// </summary>
    [Range(0, 9)]
    public int levelNumber;
    public int score;
    public int coinAmount;

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor to read and write LevelData.
    /// </summary>
    public LevelData()
    {
    }

    public LevelData(int _levelnumber, int _score, int _coinAmount)
    {
        levelNumber = _levelnumber;
        score= _score;
        coinAmount = _coinAmount;
    }
}

/// <summary>
/// this script is used to save the all the data corresponding to each level individually
/// </summary>

[Serializable]
public class GameData : MonoBehaviour
{
    public static GameData gameData;
    public int highScore;
    public string saveGameName = "Gamedata_saved";
    public int lastComprehensionLevels;
    public int lastSpellingBeesLevels; 
    public int lastScienceDemoLevels;

    /// <summary>
    /// The latest instance replaces the static reference, and the earlier component is destroyed.
    /// </summary>
    private void Awake()
    {
        if (gameData != null)
            Destroy(gameData);
        gameData = this;
    }
    /// <summary>
    /// Copies highScore and the last level of each type. If no save file exists, they take
    /// whatever SaveLoad.loadedGamedata already holds.
    /// </summary>
    public void LoadLevelsData()
    {
        SaveLoad.Load(saveGameName);
        GameData loadedData = SaveLoad.loadedGamedata;
        highScore = loadedData.highScore;
        lastComprehensionLevels = loadedData.lastComprehensionLevels;
        lastSpellingBeesLevels = loadedData.lastSpellingBeesLevels;
        lastScienceDemoLevels = loadedData.lastScienceDemoLevels;
    }
    /// <summary>
    /// Keeps the level as the last of its type and its score if it beats highScore, then writes
    /// this component's serialized fields to the save file through SaveLoad.Save.
    /// </summary>
    public void SaveLevelsData(LevelTypes levelType, LevelData levelData)
    {
        int levelNum = levelData.levelNumber;
        switch (levelType)
        {
            case LevelTypes.Comprehension:
                lastComprehensionLevels = levelNum;
                break;
            case LevelTypes.SpellingBees:
                lastSpellingBeesLevels = levelNum;
                break;
            case LevelTypes.ScienceDemo:
                lastScienceDemoLevels = levelNum;
                break;
        }
        if (levelData.score > highScore)
            highScore = levelData.score;
        
        SaveLoad.Save(this);
    }

    /// <summary>
    /// Packs the three PlayerPrefs values into XML bytes; missing keys read as 0.
    /// GameManager.gameManager must already be set.
    /// </summary>
    public byte[] getLevelData()
    {
        LevelData levelData = new LevelData(PlayerPrefs.GetInt(GameManager.gameManager.LEVEL_NUM_DATA_TAG), PlayerPrefs.GetInt(GameManager.gameManager.SCORE_DATA_TAG), PlayerPrefs.GetInt(GameManager.gameManager.COINS_DATA_TAG));
        return writeBytesData(levelData);
    }

    /// <summary>
    /// Inverse of getLevelData for already decoded data.
    /// </summary>
    public void setLevelData(LevelData levelData)
    {
        PlayerPrefs.SetInt(GameManager.gameManager.LEVEL_NUM_DATA_TAG, levelData.levelNumber);
        PlayerPrefs.SetInt(GameManager.gameManager.COINS_DATA_TAG, levelData.coinAmount);
        PlayerPrefs.SetInt(GameManager.gameManager.SCORE_DATA_TAG, levelData.score);
    }


    public byte[] writeBytesData(LevelData levelData)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            XmlSerializer ser = new XmlSerializer(typeof(LevelData));
            ser.Serialize(stream, levelData);
            return stream.ToArray();
        }
    }
    /// <summary>
    /// Throws if the bytes are not a LevelData XML document.
    /// </summary>
    public LevelData readBytesData(byte[] serializedBytes)
    {
        XmlSerializer ser = new XmlSerializer(typeof(LevelData));
        // With DTDs prohibited and no resolver, the reader neither expands entities nor fetches
        // external resources.
        using (MemoryStream stream = new MemoryStream(serializedBytes))
        using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
           return (LevelData) ser.Deserialize(reader);
        }
    }
}
