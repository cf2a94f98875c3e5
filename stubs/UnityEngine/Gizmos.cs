// Stand-in for UnityEngine's Gizmos: editor drawing, a no-op here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
