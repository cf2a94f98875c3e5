/*
 * Shapes of the ball game; the names are the shape pools' keys.
 */

namespace MiniGamesBall
{
    public enum ShapeType
    {
        Circular,
        Cross,
        Square,
        Triangle,
    }
}
