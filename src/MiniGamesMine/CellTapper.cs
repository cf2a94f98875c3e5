/*
 * Joins a tap to the cell under it: a press let go within tapDist pixels of where it began, with one
 * finger (or the mouse when no finger is down, as RBCameraPinchZoom reads them), casts a ray from
 * the camera through that point and calls OnTap on the CellBehavior whose box collider it hits, if
 * that cell can be tapped. A press that moves farther or takes a second finger is a pan or a pinch.
 */
using UnityEngine;

namespace MiniGamesMine
{
    public class CellTapper : MonoBehaviour
    {
        public float tapDist = 10.0f;
        Vector3 _start;
        bool _moved;

        void Update()
        {
            bool down = Input.GetMouseButtonDown(0);
            bool up = Input.GetMouseButtonUp(0);
            Vector3 pos = Input.mousePosition;
            if (Input.touchCount >= 1)
            {
                Touch touch = Input.GetTouch(0);
                pos = touch.position;
                down = touch.phase == TouchPhase.Began;
                up = touch.phase == TouchPhase.Ended;
            }
            if (down)
            {
                _start = pos;
                _moved = false;
            }
            _moved |= Input.touchCount > 1 || (pos - _start).magnitude > tapDist;
            RaycastHit hit;
            if (up && !_moved && Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(pos), out hit))
            {
                CellBehavior cell = hit.collider.GetComponent<CellBehavior>();
                if (cell != null && cell.canTap)
                {
                    cell.OnTap();
                }
            }
        }
    }
}
