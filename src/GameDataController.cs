/*
 * Keeps the player's saved progress in a serializable GameData, loading it in Awake and writing it
 * back on destroy, both through Storage under the "Data" key.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public float totalCoin;
    public float totalGem;
    public int enemyLevel;
    public int clickerLevel;

    public List<int> powerUpLevels;
    public List<float> powerUpDurations;
    public List<float> powerUpCooldowns;
    public List<int> buildLevels;

    /// <summary>
    /// The lists start empty so a fresh instance never holds null lists.
    /// </summary>
    public GameData()
    {
        powerUpLevels = new List<int>();
        powerUpDurations = new List<float>();
        powerUpCooldowns = new List<float>();
        buildLevels = new List<int>();
    }
}

public class GameDataController : MonoBehaviour
{
    public GameData gameData;

    void Awake()
    {
        ParseLevelData();
    }

    public void ParseLevelData()
    {
        gameData = new GameData();
        // The empty instance is handed to Storage.GetData with the key, and whatever it returns
        // replaces it.
        gameData = Storage.GetData(gameData, "Data");
    }

    public void SetAndSaveGameData()
    {
        Storage.SaveData(gameData, "Data");
    }

    void OnDestroy()
    {
        // Saving here stores the changes made while the component was alive once it is torn down.
        SetAndSaveGameData();
    }
}
