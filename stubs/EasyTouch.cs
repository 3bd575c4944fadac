// Stand-in for EasyTouch's one-finger drag: a component in the scene that turns Input's touches into
// On_DragStart, On_Drag and On_DragEnd.
using UnityEngine;

public class Gesture
{
	public Vector2 position;
	public Vector2 deltaPosition;
}

public class EasyTouch : MonoBehaviour
{
	public delegate void DragHandler(Gesture gesture);
	public static event DragHandler On_DragStart;
	public static event DragHandler On_Drag;
	public static event DragHandler On_DragEnd;

	bool mDragging;

	void Update()
	{
		if (Input.touchCount != 1) return;
		Touch touch = Input.touches[0];
		Gesture gesture = new Gesture { position = touch.position, deltaPosition = touch.deltaPosition };
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			if (mDragging && On_DragEnd != null) On_DragEnd(gesture);
			mDragging = false;
		}
		else if (mDragging)
		{
			if (On_Drag != null) On_Drag(gesture);
		}
		else if (touch.phase == TouchPhase.Moved)
		{
			mDragging = true;
			if (On_DragStart != null) On_DragStart(gesture);
		}
	}
}
