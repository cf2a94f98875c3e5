/*
 * GetOrAddComponent: returns the component of type T on the object, or on its child at childPath,
 * adding one first when there is none.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static T GetOrAddComponent<T>(this GameObject go, string childPath = null) where T : Component
    {
        if (!string.IsNullOrEmpty(childPath))
        {
            go = go.transform.Find(childPath).gameObject;
        }
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static T GetOrAddComponent<T>(this Component self, string childPath = null) where T : Component
    {
        return self.gameObject.GetOrAddComponent<T>(childPath);
    }
}
