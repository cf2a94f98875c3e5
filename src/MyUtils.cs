/*
 * Reports whether the first touch is over a UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyUtils
{

    /// <summary>
    /// True if the player clicked on any UI element.
    /// </summary>
    public static bool IsClickOnUI()
    {
        bool check = false;
        // Input.GetTouch(0) throws when no touch is active, so call this only while a touch
        // exists.
        if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            check = true;
        }
        return check;
    }
}
