/*
 * Serializable wrapper around a list of competition user items; this code puts no limit on the
 * list's size.
 */
using System.Collections.Generic;

[System.Serializable]
public class FirebaseCompetitiontTopTenList
{
    public List<FirebaseCompetitionUserItem> TopTenPlayers = new List<FirebaseCompetitionUserItem>();
}
