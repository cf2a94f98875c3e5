/*
 * Groups an array of challenges under one index. The level counts as completed when its status is
 * Completed or, while Active, when its last challenge reports completion.
 */
namespace MiniGames.Tower
{
    public class Level
    {
        public Status status;
        private int index;
        private Challenge[] challenges;

        // init
        public Level(int index, Challenge[] challenges)
        {
            this.index = index;
            this.challenges = challenges;
            this.status = Status.Inactive;
        }

        public int getIndex()
        {
            return this.index;
        }

        public Challenge[] getChallenges()
        {
            return this.challenges;
        }

        public string toString()
        {
            // The index is zero-based, so index 0 prints as Level 1.
            return "Level " + (this.index + 1);
        }

        public bool isCompleted() {
            if (this.status == Status.Completed) {
                return true;
            } else if (this.status == Status.Active) {
                return this.challenges[this.challenges.Length-1].isCompleted();
            }
            return false;
        }

        // get current challenge
        public Challenge getChallenge(int index)
        {
            // Indices past the end return the last challenge, so advancing beyond it keeps
            // pointing at the final one.
            if (index >= this.challenges.Length) {
                index = this.challenges.Length - 1;
            }
            return this.challenges[index];
        }
    }
}
