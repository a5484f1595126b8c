/*
 * Persists as a single object across scenes and wraps PlayFab client calls for login, cloud save
 * and cloud load. A save serializes GameData.INSTANCE.gameDataObject with BinaryFormatter,
 * base64-encodes it and stores it split into the keys GameData1 and GameData2. A load fetches both
 * keys and joins them, then LoadDataFromSaveCo deserializes the result into gameData through a
 * binder that limits the allowed types. A second later it shows a pop-up, from which
 * LoadPlayfabGame overwrites the local data and reloads the first scene. The Facebook login
 * callbacks set loggedIn, which decides whether a save goes ahead or the Facebook login pop-up
 * appears.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class PlayFabManager : MonoBehaviour
{
    public static PlayFabManager INSTANCE;

    public string PlayFabId;
    public string facebookAccessToken;

    private string gameDataString;
    [HideInInspector]
    public GameDataSaved gameData;

    public bool loggedIn;

    #region Unity Methods

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself. The
        // request-type setting below still runs for every copy.
        if (INSTANCE == null)
        {
            INSTANCE = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);

        PlayFabSettings.RequestType = WebRequestType.HttpWebRequest;
    }

    #endregion Unity Methods

    #region Public Methods

    void Login(string titleId)
    {
        // The account is keyed to the device identifier, and CreateAccount makes the first call on
        // a device create the account.
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest { TitleId = titleId, CreateAccount = true, CustomId = SystemInfo.deviceUniqueIdentifier };
        PlayFabClientAPI.LoginWithCustomID(request, (result) =>
        {
            PlayFabId = result.PlayFabId;
            Debug.Log("Got PlayFabID: " + PlayFabId);
            if (result.NewlyCreated)
            {
                Debug.Log("(new account)");
            }

            else
            {
                Debug.Log("(existing account)");
            }
        }, (error) =>
        {
            Debug.Log("Error logging in player with custom ID:");
            Debug.Log(error.ErrorMessage);
        });
    }

    public void LoginWithFacebook()
    {
        var loginRequest = new LoginWithFacebookRequest { AccessToken = facebookAccessToken, TitleId = "YOUR_PLAYFAB_TITLE_ID", CreateAccount = true };
        PlayFabClientAPI.LoginWithFacebook(loginRequest, OnLoginSuccess, OnLoginFailure);
    }

    public void GetData()
    {
        var request = new GetUserDataRequest()
        {
            PlayFabId = PlayFabId,
            Keys = null
        };

        // These locals are filled inside the asynchronous callback, so they only hold data once
        // GetUserData has answered.
        string gameData1=string.Empty;
        string gameData2=string.Empty;

        PlayFabClientAPI.GetUserData(request, result =>
        {
            if (result.Data == null || result.Data.Count == 0)
            {
                Debug.Log("No user data available");
            }
            else
            {
                UserDataRecord record = new UserDataRecord();
                result.Data.TryGetValue("GameData1", out record);
                gameData1 = record.Value;

                result.Data.TryGetValue("GameData2", out record);
                gameData2 = record.Value;

                // The halves are joined in the same order SaveData split them, which rebuilds the
                // original base64 text. The coroutine reads gameDataString, so it is started only
                // after this assignment.
                gameDataString = gameData1 + gameData2;
                StartCoroutine(LoadDataFromSaveCo());
            }
        }, (error) =>
        {
            Debug.Log("Got error retrieving user data:");
            Debug.Log(error.ErrorMessage);
        });
    }

    public void SaveDataToFacebook()
    {
        
        if (loggedIn)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            bf.Serialize(stream, GameData.INSTANCE.gameDataObject);
            byte[] byteArray = stream.ToArray();
            string base64String = Convert.ToBase64String(byteArray);
            SaveData(base64String);

        }
        else
        {
            FBLoginPopUp.INSTANCE.Show();
        }
    }
    public void LoadDataFromFacebook()
    {
        GetData();
    }

    public void SaveData(string dataString)
    {
        Debug.Log("Playfab saving data");
        // Example: a 9-character string gives floor(4.5) = 4, so substr1 holds the first 4
        // characters and substr2 the remaining 5. Joining them again yields the original string.
        string substr1 = dataString.Substring(0, Mathf.FloorToInt(dataString.Length/2));
        string substr2 = dataString.Substring(Mathf.FloorToInt(dataString.Length / 2));
        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
                {
                    {"GameData1", substr1},
                    {"GameData2", substr2},
                    { "Device", SystemInfo.deviceUniqueIdentifier}
                }
        };
        // A successful write only sends an analytics event; a failed write shows the generic error
        // pop-up.
        PlayFabClientAPI.UpdateUserData(request, (result)=>{ GameAnalytics.NewDesignEvent("Playfab:SavedData"); }, (error) => { PopUpManager.INSTANCE.Show("Error", "There seems to be a problem saving your progress. Please try again later"); });

    }

    public void LinkFacebookPlayer(string accessToken)
    {
        // ForceLink is false, so this does not take over a Facebook account already linked
        // elsewhere. On success the cloud save is loaded, and errors are ignored.
        LinkFacebookAccountRequest request = new LinkFacebookAccountRequest { AccessToken= accessToken, ForceLink=false };
        PlayFabClientAPI.LinkFacebookAccount(request, (result) => {
            GetData(); }, (error) => { });
    }

    public void LoadDataFromSave()
    {
        GetData();
    }

    #endregion Public Methods

    #region Private Methods

    private IEnumerator LoadDataFromSaveCo()
    {
        // gameData is cleared first so a failed decode does not leave the previous save in place.
        // The one-second wait comes after decoding, so the pop-up only appears once gameData is
        // filled.
        gameData = null;
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveTypesBinder();
        byte[] byteArray = Convert.FromBase64String(gameDataString);
        MemoryStream stream = new MemoryStream(byteArray);
        gameData = (GameDataSaved)bf.Deserialize(stream);
        yield return new WaitForSeconds(1);
        LoadPlayFabGamePopUp.INSTANCE.Show();
    }

    public void LoadPlayfabGame()
    {
        AdsManager.INSTANCE.ShowInterstitial();
        GameAnalytics.NewDesignEvent("Playfab:LoadedData");
        // The order matters: the loaded data replaces the in-memory object, is written to the
        // local file, and only then is scene 0 reloaded, so the new scene starts from it.
        GameData.INSTANCE.gameDataObject = gameData;
        GameData.INSTANCE.SaveGameDataToFile();
        SceneManager.LoadScene(0);
    }

    public void LogOut()
    {
    }

    private void OnLoginSuccess(LoginResult result)
    {
        loggedIn = true;
        if(result.NewlyCreated)
        {
            // Only a newly created account marks the local data as linked; an existing account
            // leaves the flag as it is.
            GameData.INSTANCE.gameDataObject.playfabUserLinkedWithFacebook = true;
            GameAnalytics.NewDesignEvent("Playfab:Registered");
        }
    }

    private void OnLoginFailure(PlayFabError error)
    {
        loggedIn = false;
        Debug.Log("LOGIN FAILED");
        Debug.Log(error);
    }

    /// <summary>
    /// The remote store can be written by the client, so a cloud save may only hold the types that a
    /// GameDataSaved is made of.
    /// </summary>
    private class SaveTypesBinder : SerializationBinder
    {
        /// <summary>
        /// Besides the save's own types, the list holds the generic lists and dictionary it
        /// contains. It also holds KeyValuePair&lt;int, int&gt; and the default int comparer's
        /// type, which BinaryFormatter writes when it serializes a Dictionary&lt;int, int&gt;.
        /// </summary>
        private static readonly Type[] saveTypes = { typeof(GameDataSaved), typeof(Achievements), typeof(GameState), typeof(BlockType),
            typeof(SerializedBoardTile), typeof(SerializedUsedBlock), typeof(SerializedShapeInTray), typeof(List<int>),
            typeof(List<SerializedBoardTile>), typeof(List<SerializedUsedBlock>), typeof(List<SerializedShapeInTray>),
            typeof(Dictionary<int, int>), typeof(KeyValuePair<int, int>), EqualityComparer<int>.Default.GetType() };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // A name that does not resolve yields null, which is never in the array, so unknown
            // types are rejected as well.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (Array.IndexOf(saveTypes, type) < 0)
                throw new SerializationException("A cloud save may not hold " + typeName);
            return type;
        }
    }

    #endregion Private Methods
}
