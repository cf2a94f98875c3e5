/*
 * What a board cell of the snake game holds; Empty is the default of a new row.
 */

namespace MiniGames.Snake
{
    public enum E_GoType
    {
        Empty,
        Block,
        Food,
        Wall,
        Snake,
    }
}
