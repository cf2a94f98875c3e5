/*
 * The board the menu chose (ModuleLevel, read by GameManager when a round starts) and the plane
 * the camera pans on (PanType).
 */

namespace MiniGamesMine
{
    public static class ModuleLevel
    {
        public static int rows;
        public static int cols;
        public static int bombs;
    }

    public enum PanType
    {
        XZPLANE,
        XY,
    }
}
