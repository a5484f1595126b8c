/*
 * Holds one friend's picture, name, score and id for display in a friend list.
 */
using UnityEngine;

public class FacebookFriend
{
    public Sprite friendSprite;
    public string friendName;
    public int friendScore;
    public string id;
}
