/*
 * Keeps the Facebook side of the game and forwards it to other managers. Start initializes the
 * SDK, and OnInitComplete refetches the name and picture when a session already exists. A login
 * passes through OnLogin, which hands the token to PlayFabManager, starts its Facebook login, and
 * then chains OnUserName and OnUserPicture; the latter refreshes UIManager. Friends' scores go
 * through OnFriendsScores into FacebookFriendsManager, and userName and userPic hold the fetched
 * profile until LogOut clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook login, the player's name and picture, invites and the friends' scores. A login also
/// signs in to PlayFab with the Facebook token.
/// </summary>
public class FBManager : MonoBehaviour
{
    public static FBManager INSTANCE;

    public string userName;
    public Sprite userPic;

    #region Unity Methods

    private void Awake()
    {
        INSTANCE = this;
    }

    private void Start()
    {
        if (!FB.IsInitialized)
            FB.Init(OnInitComplete);
        else
            OnInitComplete();
    }

    #endregion Unity Methods

    #region Public Methods

    public bool UserLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public bool UserLoggedInWithPublishPermission()
    {
        // The && short-circuit reads CurrentAccessToken only while logged in.
        return FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
    }

    public void Login()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, OnLogin);
    }

    public void LoginWithPublish(FacebookDelegate<ILoginResult> callback)
    {
        FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, (result) =>
        {
            // OnLogin runs before the caller's callback, so the PlayFab login and profile fetch
            // are already started when the callback runs.
            OnLogin(result);
            if (callback != null)
                callback(result);
        });
    }

    public void LogOut()
    {
        FB.LogOut();
        // Logging out also ends the PlayFab session and drops the cached name and picture.
        PlayFabManager.INSTANCE.LogOut();
        userName = string.Empty;
        userPic = null;
    }

    public void InviteFriends()
    {
        FB.AppRequest("Come and beat my score in this puzzle!", title: "Invite your friends", callback: (result) =>
        {
            if (result.Error != null)
                Debug.Log("Invite failed: " + result.Error);
            else
                Debug.Log("Invite sent: " + result.RequestID);
        });
    }

    public void SetScore()
    {
        // Posts the saved normal-mode high score; the timed high score is never sent.
        var scoreData = new Dictionary<string, string> { { "score", GameData.INSTANCE.gameDataObject.highScore.ToString() } };
        FB.API("/me/scores", HttpMethod.POST, (result) =>
        {
            if (result.Error != null)
                Debug.Log("Score not posted: " + result.Error);
        }, scoreData);
    }

    public void GetFriendsScores()
    {
        FB.API("/app/scores?fields=score,user.limit(30)", HttpMethod.GET, OnFriendsScores);
    }

    #endregion Public Methods

    #region Private Methods

    private void OnInitComplete()
    {
        // A login kept from the previous scene only needs its name and picture again.
        if (FB.IsLoggedIn)
            GetUserInfo();
    }

    private void OnLogin(ILoginResult result)
    {
        // An error, a cancel or a missing session stops here, so PlayFab receives no token.
        if (result.Error != null || result.Cancelled || !FB.IsLoggedIn)
        {
            Debug.Log("Facebook login failed: " + result.Error);
            return;
        }

        // The token is stored on PlayFabManager before its LoginWithFacebook is called.
        PlayFabManager.INSTANCE.facebookAccessToken = AccessToken.CurrentAccessToken.TokenString;
        PlayFabManager.INSTANCE.LoginWithFacebook();
        GetUserInfo();
    }

    private void GetUserInfo()
    {
        FB.API("/me?fields=id,name", HttpMethod.GET, OnUserName);
    }

    private void OnUserName(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Can't get the user name: " + result.Error);
            return;
        }
        userName = result.ResultDictionary["name"].ToString();
        // The picture is requested only after the name arrives, so a failed name fetch also leaves
        // the picture unfetched.
        FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, OnUserPicture);
    }

    /// <summary>
    /// The panel is refreshed once the name and picture are both in.
    /// </summary>
    private void OnUserPicture(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Can't get the user picture: " + result.Error);
            return;
        }
        // The sprite spans a 128-by-128 rect of the texture with a centred pivot, matching the
        // size asked for in the request.
        userPic = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2(.5f, .5f));
        if (UIManager.INSTANCE != null)
            UIManager.INSTANCE.CheckFacebookStatus();
    }

    private void OnFriendsScores(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Can't get the friends' scores: " + result.Error);
            return;
        }

        var friends = new List<FacebookFriend>();
        // Each entry must be a dictionary with a "user" dictionary and a "score"; any other shape
        // throws on the casts.
        foreach (object entry in (List<object>)result.ResultDictionary["data"])
        {
            var score = (Dictionary<string, object>)entry;
            var user = (Dictionary<string, object>)score["user"];
            friends.Add(new FacebookFriend
            {
                id = user["id"].ToString(),
                friendName = user["name"].ToString(),
                friendScore = Convert.ToInt32(score["score"])
            });
        }
        // The parsed list is handed over in the order the entries came back.
        FacebookFriendsManager.INSTANCE.SetFriends(friends);
    }

    #endregion Private Methods
}
