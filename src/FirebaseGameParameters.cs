/*
 * One parameter set for a game level: two generic integers and a difficulty increase amount.
 */
using UnityEngine;

[System.Serializable]
public class FirebaseGameParameters
{
    public int var1;
    public int var2;
    public int difficultyIncreaseAmount;
}
