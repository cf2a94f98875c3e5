/*
 * Serializable progress record whose level setter ties the two indices together: changing
 * CurrentLevelIndex to a different value resets CurrentChallengeIndex to 0.
 */
using System;

namespace MiniGames.Tower
{
    [Serializable]
    public class PlayerData
    {
        public int highestPosition;
        public int totalScore;
        private int currentLevelIndex;
        private int currentChallengeIndex;

        public int CurrentLevelIndex
        {
            get
            {
                return currentLevelIndex;
            }

            set
            {
                // Setting the same level index again leaves the challenge index alone; level 3,
                // challenge 2 stays at challenge 2.
                if (value != currentLevelIndex)
                {
                    currentLevelIndex = value;
                    currentChallengeIndex = 0;
                }
            }
        }

        public int CurrentChallengeIndex
        {
            get
            {
                return currentChallengeIndex;
            }

            set
            {
                if (value != currentChallengeIndex)
                {
                    currentChallengeIndex = value;
                }
            }
        }

    }
}
