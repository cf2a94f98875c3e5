/*
 * The 2048 game's swipe directions, its state machine's states and the triggers between them.
 */

public enum MoveDir
{
    NONE,
    LEFT,
    RIGHT,
    UP,
    DOWN,
}

public enum GameManagerState
{
    STARTING,
    WAITING,
    MOVING,
    MERGING,
    SPAWNING,
    CHECKING,
    WIN,
    GAMEOVER,
}

public enum GameManagerStateTran
{
    DONE,
    MOVE,
    SPAWN,
    WIN,
    LOSE,
}
