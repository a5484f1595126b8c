/*
 * Shows the friends leaderboard panel and rebuilds its list. Show asks FBManager for friends'
 * scores and opens the panel, first showing the publish-permission login pop-up when that
 * permission is missing. SetFriends clears old entries, adds one entry per friend and moves the
 * invite button back to the end.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FacebookFriendsManager : MonoBehaviour
{
    public static FacebookFriendsManager INSTANCE;

    [SerializeField] private Transform listTransform;
    [SerializeField] private GameObject friendUIPrefab;
    [SerializeField] private Transform inviteMoreButton;

    void Awake() => INSTANCE = this;

    public void Show()
    {
        if (!FBManager.INSTANCE.UserLoggedInWithPublishPermission())
        {
            FBLoginPublishPopUp.INSTANCE.Show();
        }

        FBManager.INSTANCE.GetFriendsScores();
        GetComponent<DOTweenAnimation>().DORestart();
    }

    public void Hide()
    {
        GetComponent<DOTweenAnimation>().DOPlayBackwards();
    }

    public void SetFriends(List<FacebookFriend> friends)
    {
        int childrenCount = listTransform.childCount;
        if (childrenCount > 1)
        {
            // Stops one short of the child count, so only the last child, the invite button, is kept.
            for (int i = 0; i < childrenCount - 1; i++)
            {
                // Destroy takes effect at the end of the frame, so child indices stay valid
                // through this loop.
                Destroy(listTransform.GetChild(i).gameObject);
            }
        }

        Debug.Log(friends.Count.ToString() + " FRIENDS");
        for (int i = 0; i < friends.Count; i++)
        {
            var friend = Instantiate(friendUIPrefab, listTransform);
            friend.transform.localScale = new Vector3(1, 1, 1);
            friend.GetComponent<FacebookFriendUI>().SetFriend(friends[i]);
        }

        // New entries are added after the button, so this puts it back at the end of the list.
        inviteMoreButton.SetAsLastSibling();
    }
}
