/*
 * Fills one friend-list entry. Name, score and the given sprite are set at once, then the picture
 * is requested from the Facebook Graph API and swapped in when the callback arrives, or an error
 * pop-up is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using TMPro;

public class FacebookFriendUI : MonoBehaviour
{
    public Image friendPhoto;
    public TextMeshProUGUI friendNameText;
    public TextMeshProUGUI friendScoreText;

    public void SetFriend(FacebookFriend friend)
    {
        friendPhoto.sprite = friend.friendSprite;
        friendNameText.text = friend.friendName;
        friendScoreText.text = friend.friendScore.ToString();

        FB.API("/" + friend.id + "/picture?type=square&height=128&width=128", HttpMethod.GET, SetPicture);
    }

    private void SetPicture(IGraphResult result)
    {
        if (result.Error != null)
        {
            PopUpManager.INSTANCE.Show("Error", "Can't get profile picture");
        }
        else
        {
            // The rect matches the 128 by 128 size asked for in the request.
            friendPhoto.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2(.5f, .5f));
        }
    }
}
