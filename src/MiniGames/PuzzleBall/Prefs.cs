/*
 * PuzzleBall's saved settings, kept in PlayerPrefs like the rest of the app's: the mode, world and
 * level being played and the ones to continue, the highest unlocked level, and the gem balance
 * (CurrencyController). Utils.SetMusic turns the background music on or off.
 */
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    public static class Prefs
    {
        public static int currentMode { get { return Get("currentMode"); } set { Set("currentMode", value); } }
        public static int currentWorld { get { return Get("currentWorld"); } set { Set("currentWorld", value); } }
        public static int currentLevel { get { return Get("currentLevel"); } set { Set("currentLevel", value); } }
        public static int continuePlayMode { get { return Get("continuePlayMode"); } set { Set("continuePlayMode", value); } }
        public static int continuePlayWorld { get { return Get("continuePlayWorld"); } set { Set("continuePlayWorld", value); } }
        public static int continuePlayLevel { get { return Get("continuePlayLevel"); } set { Set("continuePlayLevel", value); } }
        public static int unlockedLevel { get { return Get("unlockedLevel"); } set { Set("unlockedLevel", value); } }

        internal static int Get(string key)
        {
            return PlayerPrefs.GetInt("PuzzleBall_" + key, 0);
        }

        internal static void Set(string key, int value)
        {
            PlayerPrefs.SetInt("PuzzleBall_" + key, value);
        }
    }

    public static class CurrencyController
    {
        public static int GetBalance()
        {
            return Prefs.Get("gems");
        }

        public static void CreditBalance(int amount)
        {
            Prefs.Set("gems", GetBalance() + amount);
        }
    }

    public static class Utils
    {
        public static void SetMusic(bool isOn)
        {
            if (isOn)
            {
                Music.instance.Play();
            }
            else
            {
                Music.instance.Stop();
            }
        }
    }
}
