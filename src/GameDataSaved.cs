using System;
using System.Collections.Generic;

/// <summary>
/// Everything the save keeps, written whole by GameData with BinaryFormatter. A new save starts
/// with sound and shake on and every list, dictionary and state made; a loaded save gets its
/// missing ones from GameData.CheckForMissingReferences.
/// </summary>
[Serializable]
public class GameDataSaved
{
    // Settings
    public bool soundOn;
    public bool shakeOn;
    public bool shapeOptions;
    public int colorThemeUsedId;

    // Progress
    public int highScore;
    public int timedHighScore;
    public int totalGamesPlayed;
    public int gold;
    public int goldenPoints;
    public List<int> unlockedGoldenShapesIDs;
    public Achievements userAchievements;

    // Daily gift and rating
    public string lastGiftTime;
    public int dailyGiftLevel;
    public string lastRateRequest;
    public bool userRated;

    // Cloud save
    public bool playfabUserLinkedWithFacebook;

    // Game in progress
    public GameState gameState;
    public List<SerializedBoardTile> savedBoardTiles;
    public List<SerializedUsedBlock> savedUsedBlocks;
    public List<SerializedShapeInTray> savedShapesInTray;
    public Dictionary<int, int> savedMultiplierRowBonuses;
    public Dictionary<int, int> savedMultiplierColumnBonuses;

    /// <summary>
    /// Empty dates make GameData start the gift and rate waits from the first check.
    /// </summary>
    public GameDataSaved()
    {
        soundOn = true;
        shakeOn = true;

        lastGiftTime = string.Empty;
        lastRateRequest = string.Empty;

        unlockedGoldenShapesIDs = new List<int>();
        userAchievements = new Achievements();

        gameState = new GameState();
        savedBoardTiles = new List<SerializedBoardTile>();
        savedUsedBlocks = new List<SerializedUsedBlock>();
        savedShapesInTray = new List<SerializedShapeInTray>();
        savedMultiplierRowBonuses = new Dictionary<int, int>();
        savedMultiplierColumnBonuses = new Dictionary<int, int>();
    }
}
