/*
 * Tracks one goal: a target count, the count reached so far and, for some goals, a number of
 * qualifying games that must also be reached. The counts change only through the increase and
 * reset calls, and status is set from outside. isCompleted compares the counts only while status
 * is Active.
 */
namespace MiniGames.Tower
{
    public class Challenge
    {
        public Status status;
        private int index;
        private ChallengeType type;
        private int targetValue;
        private int achievedValue;
        /// <summary>
        /// Zero means there is no games requirement; the four-argument constructor passes zero.
        /// </summary>
        private int targetGames;        // only applicable for some challenge types
        private int gamesPlayed;        // only applicable for some challenge types
        private string displayText;

        // init
        public Challenge(int index, ChallengeType type, int targetValue, string displayText)
         {
             this.initialize(index, type, targetValue, 0, displayText);
        }
        public Challenge(int index, ChallengeType type, int targetValue, int targetGames, string displayText)
         {
             this.initialize(index, type, targetValue, targetGames, displayText);
         }

        private void initialize(int index, ChallengeType type, int targetValue, int targetGames, string displayText)
        {
            this.index = index;
            this.type = type;
            this.targetValue = targetValue;
            this.targetGames = targetGames;
            this.displayText = displayText;
            // Starts Inactive, so isCompleted returns false until the caller activates the
            // challenge.
            this.status = Status.Inactive;
        }

        // get id
        public int getIndex()
        {
            return this.index;
        }

        // get type
        public ChallengeType getType()
        {
            return this.type;
        }

        // get display text
        public string getDisplayText()
        {
            // With a games requirement the format gets {0} target, {1} games played and {2} games
            // needed; otherwise it gets {0} target and {1} achieved count.
            if (this.targetGames > 0) {
                return System.String.Format(this.displayText, this.targetValue, this.gamesPlayed, this.targetGames);
            }
            return System.String.Format(this.displayText, this.targetValue, this.achievedValue);
        }

        public void resetAchievedValue()
        {
            this.achievedValue = 0;
        }

        public void increaseAchievedValue()
        {
            this.achievedValue++;
        }

        public void increaseGamesPlayed() {
            // A game counts only if the achieved count reached the target during it, so this must
            // run before that count is reset at game end; a zero target never counts games.
            if (this.targetValue > 0 && this.achievedValue >= this.targetValue) {
                this.gamesPlayed++;
            }
        }

        // check if completed
        public bool isCompleted()
        {
            if (this.status == Status.Completed) {
                return true;
            }
            else if (this.status == Status.Active)
            {
                // For target 4 over 3 games, this is true only once gamesPlayed is 3 and
                // achievedValue is at least 4; with no games requirement only the count matters.
                bool completed = true;
                // games satisfied
                if (this.targetGames > 0) {
                    if (this.gamesPlayed >= this.targetGames) {
                        completed = true;
                    } else {
                        completed = false;
                    }
                }

                // challenge is completed when achieved value is greater than or equal target value
                if (this.achievedValue >= this.targetValue) {
                    completed = completed && true;
                } else {
                    completed = false;
                }
                return completed;
            }
            return false;
        }
    }
}
