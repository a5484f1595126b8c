/*
 * Keeps the player's saved game data in a singleton that survives scene loads, and handles daily
 * gift and rate-request timing. Awake loads the data from PlayerPrefsElite, where it is stored as
 * BinaryFormatter bytes in Base64 and may be encrypted. If nothing is stored, it creates and saves
 * fresh data and starts the tutorial half a second later; otherwise it fills null fields. Dates
 * are kept as strings in one fixed format, and resume events drive the gift streak.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using SA.Common.Pattern;

public class GameData : MonoBehaviour
{
    public static GameData INSTANCE;

    [Header("Saved Data")]
    public GameDataSaved gameDataObject;

    private const string FMT = "yyyy-MM-dd_HH-mm-ss";

    [Header("Encryption")]
    public bool useEncryption = true;

    void Awake()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
            // Only the first instance is kept across scene loads; a later copy destroys its own
            // object.
            DontDestroyOnLoad(gameObject);
        }
        else Destroy(gameObject);

        // Load returns null when the stored string is missing or empty, and that null is what
        // marks a first launch.
        gameDataObject = LoadGameDataFromFile();

        if (gameDataObject == null)
        {
            gameDataObject = new GameDataSaved();
            SaveGameDataToFile();

            // Invoke calls the method by name, so this string must match NewPlayerRegister.
            Invoke("NewPlayerRegister", 0.5f);
        }
        else
        {
            CheckForMissingReferences();
        }

        if (!Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            Singleton<UM_GameServiceManager>.Instance.Connect();
        }
    }

    /// <summary>
    /// Each date string that is null or empty gets the current time, and each null collection or
    /// object gets a new empty one, so later code can use them without checks.
    /// </summary>
    private void CheckForMissingReferences()
    {
        if (gameDataObject.lastRateRequest == null || gameDataObject.lastRateRequest.GetType() != typeof(string) || gameDataObject.lastRateRequest == string.Empty)
        {
            gameDataObject.lastRateRequest = SerializeDate(DateTime.Now);
        }

        if (gameDataObject.lastGiftTime == null || gameDataObject.lastGiftTime.GetType() != typeof(string) || gameDataObject.lastGiftTime == string.Empty)
        {
            gameDataObject.lastGiftTime = SerializeDate(DateTime.Now);
        }

        if (gameDataObject.savedBoardTiles == null)
        {
            gameDataObject.savedBoardTiles = new List<SerializedBoardTile>();
        }

        if (gameDataObject.savedUsedBlocks == null)
        {
            gameDataObject.savedUsedBlocks = new List<SerializedUsedBlock>();
        }

        if (gameDataObject.savedShapesInTray == null)
        {
            gameDataObject.savedShapesInTray = new List<SerializedShapeInTray>();
        }

        if (gameDataObject.savedMultiplierRowBonuses == null)
        {
            gameDataObject.savedMultiplierRowBonuses = new Dictionary<int, int>();
        }

        if (gameDataObject.savedMultiplierColumnBonuses == null)
        {
            gameDataObject.savedMultiplierColumnBonuses = new Dictionary<int, int>();
        }

        if (gameDataObject.gameState == null)
        {
            gameDataObject.gameState = new GameState();
        }

        if (gameDataObject.userAchievements == null)
        {
            gameDataObject.userAchievements = new Achievements();
        }

        if (gameDataObject.unlockedGoldenShapesIDs == null)
        {
            gameDataObject.unlockedGoldenShapesIDs = new List<int>();
        }
    }

    private void Start()
    {


    }

    private void NewPlayerRegister()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("FirstLaunch");

        SceneManager.LoadScene("Tutorial");
    }

    public void SaveGameDataToFile()
    {
        BinaryFormatter bf = new BinaryFormatter();

        using (MemoryStream ms = new MemoryStream())
        {
            bf.Serialize(ms, gameDataObject);
            byte[] serializedBytes = ms.ToArray();

            string base64String = Convert.ToBase64String(serializedBytes);

            // Load decrypts only when useEncryption is set, so the flag must have the same value
            // when saving and loading.
            if (useEncryption)
            {
                PlayerPrefsElite.SetString("GameData", PlayerPrefsElite.EncryptString(base64String));
            }
            else
            {
                PlayerPrefsElite.SetString("GameData", base64String);
            }

        }

    }

    public GameDataSaved LoadGameDataFromFile()
    {

        GameDataSaved data = null;
        BinaryFormatter bf = new BinaryFormatter();

        if (null == PlayerPrefsElite.GetString("GameData"))
        {
            Debug.Log("No gamedata");
            return null;
        }

        string stringToConvert = PlayerPrefsElite.GetString("GameData");
        if (stringToConvert.Length == 0)
        {
            return null;
        }

        if (useEncryption)
        {
            stringToConvert = PlayerPrefsElite.DecryptString(stringToConvert);
        }

        // A string that is not valid Base64, or data not written by this class, makes
        // FromBase64String or Deserialize throw, and nothing here catches it.
        byte[] serializedBytes = Convert.FromBase64String(stringToConvert);

        using (MemoryStream rs = new MemoryStream(serializedBytes))
        {
            data = (GameDataSaved)bf.Deserialize(rs);
        }

        return data;
    }

    /// <summary>
    /// Gift is checked at each launch and resume; the first launch only stamps the time.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            if (DailyGiftAvailable())
            {
                // 1440 minutes is one day. After two days or more, the streak restarts at level 0
                // and no reward is given. Between one and two days, the level rises: level 4
                // becomes 5, wraps to 1 and pays the day 1 reward.
                if (DateTime.Now >= DeserializeDate(gameDataObject.lastGiftTime).AddMinutes(24 * 60))
                {
                    if (DateTime.Now >= DeserializeDate(gameDataObject.lastGiftTime).AddMinutes(24 * 60 * 2))
                    {
                        gameDataObject.dailyGiftLevel = 0;
                        gameDataObject.lastGiftTime = SerializeDate(DateTime.Now);

                        Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
                        // Replaces any pending notifications with one that fires 86400 seconds,
                        // one day, from now.
                        Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(string.Empty, "Grab your daily reward", 24 * 60 * 60);

                        return;
                    }

                    gameDataObject.dailyGiftLevel++;
                    if (gameDataObject.dailyGiftLevel >= 5)
                    {
                        gameDataObject.dailyGiftLevel = 1;
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("DailyGift:4+");
                    }
                    DailyRewardsPopUp.INSTANCE.SetReward(gameDataObject.dailyGiftLevel);
                    // The time is stamped after paying, so the next gift needs another full day
                    // from this moment.
                    gameDataObject.lastGiftTime = SerializeDate(DateTime.Now);
                }
            }
        }
    }

    public bool UserRated()
    {
        return gameDataObject.userRated;
    }

    public bool RateAvailable()
    {
        if (gameDataObject.lastRateRequest == string.Empty)
        {
            gameDataObject.lastRateRequest = SerializeDate(DateTime.Now);
            return false;
        }

        // The wait is hoursInBetweenPopUps hours plus 3 minutes; with 2 hours it is 123 minutes.
        if (DateTime.Now >= DeserializeDate(gameDataObject.lastRateRequest).AddMinutes(RatePopUp.INSTANCE.hoursInBetweenPopUps * 60 + 3))
        {
            return true;
        }

        return false;
    }

    public bool DailyGiftAvailable()
    {
        // A missing or empty time is treated as a fresh start, with level 0 and the clock running
        // from now.
        if (gameDataObject.lastGiftTime == null || gameDataObject.lastGiftTime == string.Empty)
        {
            gameDataObject.lastGiftTime = SerializeDate(DateTime.Now);
            gameDataObject.dailyGiftLevel = 0;
            return false;
        }

        if (DateTime.Now >= DeserializeDate(gameDataObject.lastGiftTime).AddMinutes(24 * 60))
        {
            return true;
        }

        return false;
    }

    private string SerializeDate(DateTime date)
    {
        return date.ToString(FMT);
    }

    private DateTime DeserializeDate(string stringDate)
    {
        // Parsing uses the invariant culture and the exact pattern SerializeDate writes, so a
        // string in any other form throws.
        return DateTime.ParseExact(stringDate, FMT, System.Globalization.CultureInfo.InvariantCulture);
    }

    public void TriedRate()
    {
        // Restarts the wait before the next rate request from now.
        gameDataObject.lastRateRequest = SerializeDate(DateTime.Now);
    }
}
