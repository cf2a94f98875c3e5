/*
 * Stores the best score in PlayerPrefs under one fixed key; reads default to 0 when nothing has
 * been saved.
 */
using UnityEngine;
using System;

namespace MiniGamesBall
{
    public static class Utils
    {
        private static readonly String PLAYER_PREFS_BEST_SCORE = "TYT_BEST_SCORE";

        public static void SetBestScore(int score)
        {
            int best = GetBestScore();
            // Writes and saves only when the new score is strictly higher.
            if (best < score)
            {
                PlayerPrefs.SetInt(PLAYER_PREFS_BEST_SCORE, score);
                PlayerPrefs.Save();
            }
        }

        public static int GetBestScore()
        {
            return PlayerPrefs.GetInt(PLAYER_PREFS_BEST_SCORE, 0);
        }
    }
}
