/*
 * Stores and reads the snake game's best score in PlayerPrefs; a write happens only when the new
 * score beats the stored one.
 */
using UnityEngine;

namespace MiniGames.Snake
{
    public static class Utils
    {
        private static readonly string PLAYER_PREFS_BEST_SCORE = "SNAKE_BEST_SCORE";

        public static void SetBestScore(int score)
        {
            int bestScore = GetBestScore();

            // A write happens only when the score is higher, and Save flushes it to storage at
            // once.
            if (bestScore < score)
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
