/*
 * The Knife game's player data: Apple, the player's apple count, kept in PlayerPrefs. Circle is the
 * component of a boss target prefab.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GameManager
{
    public static ObscuredInt Apple
    {
        get { return PlayerPrefs.GetInt("Knife_Apple", 0); }
    }
}

public class Circle : MonoBehaviour
{
}
