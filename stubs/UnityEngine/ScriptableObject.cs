// Stand-in for UnityEngine's ScriptableObject: a plain data asset.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
