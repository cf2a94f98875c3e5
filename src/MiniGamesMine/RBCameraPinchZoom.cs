/*
 * Moves and zooms the camera from touch or mouse input. One finger, or the held left mouse button,
 * pans by how far the pointer moved since the last frame, and Pan keeps the camera inside minLimit
 * and maxLimit. Two fingers zoom when their spacing changes by at least vDist pixels and both move
 * faster than minPinchSpeed. The mouse wheel can zoom as well. Code that changes the limits must
 * then call Refresh to pull the camera back inside.
 */
using UnityEngine;

namespace MiniGamesMine
{
public class RBCameraPinchZoom : MonoBehaviour
{
	public Camera selectedCamera;
	/// <summary>
	/// speed sets the size of each zoom step: 0.1 * speed orthographic units, or speed degrees of
	/// field of view.
	/// </summary>
	public int speed = 4;
	public float MINSCALE = 2.0f;
	public float MAXSCALE = 5.0f;
	public float minPinchSpeed = 5.0f;
	public float vDist = 5.0f;
	public float panScale = 1.0f;
	/// <summary>
	/// Pan bounds in world units; only the axes moved by the chosen pan plane are used.
	/// </summary>
	public Vector3 minLimit = Vector3.zero;
	public Vector3 maxLimit = new Vector3(100.0f, 100.0f, 100.0f);
	public PanType panMovement;
	public bool orthoPinch;
	public bool wheelZoom;
	float touchDelta = 0.0f;
	float spT0=0.0f, spT1=0.0f;
	Vector2 prevDist = new Vector2(0, 0);
	Vector2 curDist = new Vector2(0, 0);
	private Vector3 startDrag = Vector3.zero;
	private Vector3 delta;
	
	void Start() {
		// Keeps the device screen from sleeping while this component is active.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Update()
	{
		if(Input.touchCount >= 1)
		{
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					startDrag = Input.GetTouch(0).position;
				}
			}
			
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					delta = Input.GetTouch(0).position;
					delta -= startDrag;
					Pan(delta * panScale);
					// Moving startDrag to the current point makes each frame pan by the new
					// movement only; without it the whole offset from the first touch would be
					// added again every frame.
					startDrag = Input.GetTouch(0).position;
				}
			}
			
			if(Input.touchCount == 2)
			{
				// A finger lifted from a pinch leaves the other one to pan on from where it is.
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					startDrag = Input.GetTouch(1).position;
				}
				else if(Input.GetTouch(1).phase == TouchPhase.Ended)
				{
					startDrag = Input.GetTouch(0).position;
				}
				//store both touches.
				if(Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					Touch touch0 = Input.GetTouch(0);
					Touch touch1 = Input.GetTouch(1);
					curDist = touch0.position - touch1.position;
					// prevDist rebuilds last frame's finger spacing by taking each touch's
					// deltaPosition off its current position.
					prevDist = (touch0.position - touch0.deltaPosition) - (touch1.position - touch1.deltaPosition);
					touchDelta = curDist.magnitude - prevDist.magnitude;
					
					// Each finger's speed in pixels per second, from this frame's movement divided
					// by its duration.
					spT0 = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
					spT1 = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;
					
					// Fingers moving closer zoom out. In ortho mode with speed 4, size 3 becomes
					// Lerp(3, 3.4, 0.3) = 3.12, and it never goes above MAXSCALE.
					if(touchDelta <= -vDist
					   && spT0 > minPinchSpeed
					   && spT1 > minPinchSpeed)
					{
						if(orthoPinch)
						{
							float newSize = Mathf.Lerp(selectedCamera.orthographicSize, selectedCamera.orthographicSize + 0.1f * speed, 0.3f);
							newSize = Mathf.Min(newSize, MAXSCALE);
							selectedCamera.orthographicSize = newSize;
						}
						else
							selectedCamera.fieldOfView = Mathf.Clamp(selectedCamera.fieldOfView + 1 * speed, 15, 90);
					}
					
					// Fingers moving apart zoom in: size 3 becomes Lerp(3, 2.6, 0.3) = 2.88 and
					// never goes below MINSCALE; field of view stays between 15 and 90 degrees.
					if(touchDelta >= vDist
					   && spT0 > minPinchSpeed
					   && spT1 > minPinchSpeed)
					{
						if(orthoPinch)
						{
							float newSize = Mathf.Lerp(selectedCamera.orthographicSize, selectedCamera.orthographicSize - 0.1f * speed, 0.3f);
							newSize = Mathf.Max(newSize, MINSCALE);
							selectedCamera.orthographicSize = newSize;
						}
						else
							selectedCamera.fieldOfView = Mathf.Clamp(selectedCamera.fieldOfView - 1 * speed, 15, 90);
					}
				}
			}
		}
		else
		{
			// With no touches, the mouse takes the place of one finger.
			if(Input.GetMouseButtonDown(0))
			{
				startDrag = Input.mousePosition;
			}

			if(Input.GetMouseButton(0))
			{
				delta = Input.mousePosition;
				delta -= startDrag;
				Pan(delta * panScale);
				startDrag = Input.mousePosition;
			}

			if(wheelZoom)
			{
				// Wheel zoom changes orthographicSize whatever orthoPinch is set to; a 0.1 wheel
				// step at size 3 gives 1, which is raised to MINSCALE 2.
				float newSize = selectedCamera.orthographicSize - Input.GetAxis("Mouse ScrollWheel")*20;
				newSize = Mathf.Max(newSize, MINSCALE);
				newSize = Mathf.Min(newSize, MAXSCALE);
				selectedCamera.orthographicSize= newSize;
			}
		}
	}

	void Pan(Vector3 delta)
	{
		Vector3 pos = selectedCamera.transform.position;
		if(panMovement == PanType.XZPLANE)
		{
			// Subtracting delta moves the camera against the drag, so the board follows the
			// pointer, and the Max/Min pair clamps the result into the limits. On the XZ plane,
			// screen y moves world z.
			pos.x = Mathf.Max(minLimit.x, Mathf.Min(pos.x - delta.x, maxLimit.x));
			pos.z = Mathf.Max(minLimit.z, Mathf.Min(pos.z - delta.y, maxLimit.z));
		}

		if(panMovement == PanType.XY)
		{
			pos.x = Mathf.Max(minLimit.x, Mathf.Min(pos.x - delta.x, maxLimit.x));
			pos.y = Mathf.Max(minLimit.y, Mathf.Min(pos.y - delta.y, maxLimit.y));
		}
		selectedCamera.transform.position = pos;
	}

	/// <summary>
	/// A zero pan moves nothing but still applies the clamp, which pulls the camera inside newly
	/// set limits.
	/// </summary>
	public void Refresh()
	{
		Pan(Vector3.zero);
	}
}



/// <summary>
/// Spins its object at a random rate of 0 to 45 degrees per second on each axis, chosen once in
/// Start; scaling by deltaTime keeps the rate the same at any frame rate.
/// </summary>
public class RotateRandom: MonoBehaviour
{
    Vector3 rot;
    // Use this for initialization
    void Start()
    {
        rot = new Vector3(Random.value * 45, Random.value * 45, Random.value * 45);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rot * Time.deltaTime);
    }
}

}
