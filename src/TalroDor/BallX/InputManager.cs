/*
 * Reads the left mouse button each frame and reports a drag as static swipe events: a world-space
 * start point on press, then a start-minus-current offset on every held frame and once more on
 * release.
 */
using UnityEngine;
using System;

namespace TalroDor.BallX
{
    public class InputManager : MonoBehaviour
    {
        public static event Action<Vector3> OnSwipeStarted;
        public static event Action<Vector3> OnSwipe;
        public static event Action<Vector3> OnSwipeEnded;
        /// <summary>
        /// Set only on press and reused by both later branches, so each offset is measured from
        /// where that drag began.
        /// </summary>
        Vector3 startPosition;

        void Update()
        {
            if (Input.GetMouseButtonDown(0))    // swipe started
            {
                startPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (OnSwipeStarted != null) OnSwipeStarted(startPosition);
            }
            else if (Input.GetMouseButton(0))   // swiping
            {
                Vector3 currentPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Start minus current, so the vector points opposite to the drag.
                Vector3 direction = startPosition - currentPosition;
                
                if (OnSwipe != null) OnSwipe(direction);
            }
            else if (Input.GetMouseButtonUp(0)) // swipe ended
            {
                Vector3 endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 direction = startPosition - endPosition;
                
                if (OnSwipeEnded != null) OnSwipeEnded(direction);
            }
        }
    }
}
