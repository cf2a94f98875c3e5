// Stand-in for UnityEngine's TextMesh: holds the 3D label's text and colour.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }
}
