/*
 * Serializable data for one friend row: name, score, display order and an already loaded Sprite
 * photo.
 */
using UnityEngine;

[System.Serializable]
public class FirebaseFacebookFriend
{
    public string Username;
    public int score;
    public int order;
    public Sprite photo;
}
