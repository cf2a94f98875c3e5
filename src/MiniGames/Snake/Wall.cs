/*
 * Pooled wall; Init tags it so it returns to the wall queue.
 */
namespace MiniGames.Snake
{
    /// <summary>
    /// 墙壁
    /// </summary>
    public class Wall : Item
    {
        public override void Init()
        {
            GoType = E_GoType.Wall;
        }
    }
}
