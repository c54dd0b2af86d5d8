/*
 * Serializable record of one competition entry: player id, name, photo URL, score and display
 * order.
 */
using Firebase.Database;
using UnityEngine;

[System.Serializable]
public class FirebaseCompetitionUserItem
{
    public string photoUrl;
    public string playerId;
    public int score;
    public int order;
    public string username;
}
