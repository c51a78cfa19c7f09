/*
 * Pans, rotates and zooms an orthographic camera from touches: one finger drags, two fingers
 * pinch. oldTouchPositions holds last frame's points, with slot 1 set only during a pinch, so a
 * change in finger count restarts tracking instead of jumping.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour {

	private Vector2?[] oldTouchPositions = {
		null,
		null
	};

	private Vector2 oldTouchVector;
	private float oldTouchDistance;
	private Camera m_Camera ;

	// Use this for initialization
	void Start () {
		m_Camera = gameObject.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount == 0) {
			//no touch
			oldTouchPositions[0] = null;
			oldTouchPositions[1] = null;
		} else if (Input.touchCount == 1) {
			//1 finger touch
			if (oldTouchPositions[0] == null || oldTouchPositions[1] != null) {
				// If slot 1 is still set, a pinch just ended, and the remaining finger starts a
				// fresh drag.
				oldTouchPositions[0] = Input.GetTouch(0).position;
				oldTouchPositions[1] = null;
			} else {
				// Dragging
				Vector2 newTouchPosition = Input.GetTouch(0).position;
				transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] - newTouchPosition) * Camera.main.orthographicSize / Camera.main.pixelHeight * 2f));
				
				oldTouchPositions[0] = newTouchPosition;
			}
		} else {
			//2 finger touch
			if (oldTouchPositions[1] == null) {
				// A new pinch
				// store the current touch point as old, don't touch the camera
				oldTouchPositions[0] = Input.GetTouch(0).position;
				oldTouchPositions[1] = Input.GetTouch(1).position;
				oldTouchVector = (Vector2) (oldTouchPositions[0] - oldTouchPositions[1]);
				oldTouchDistance = oldTouchVector.magnitude;
			} else {
				// touch resized
				// store the current touch point as new
				Vector2 screen = new Vector2 (Camera.main.pixelWidth, Camera.main.pixelHeight);

				Vector2[] newTouchPositions = {
					Input.GetTouch(0).position,
					Input.GetTouch(1).position
				};

				//计算2个触碰点的向量和离
				Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
				float newTouchDistance = newTouchVector.magnitude;

				// (p0 + p1 - screen) * size / screen.y is the midpoint's offset from screen centre
				// in world units. Adding the old offset, rotating and zooming, then subtracting
				// the new offset keeps content under the fingers.
				transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] + oldTouchPositions[1] - screen) * m_Camera.orthographicSize / screen.y));

				// The cross product divided by both lengths is the sine of the turn between the
				// finger vectors. It is clamped so Asin stays defined.
				transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * newTouchVector.x - oldTouchVector.x * newTouchVector.y) / oldTouchDistance / newTouchDistance, -1, 1)) / Mathf.Deg2Rad));
				
				// Fingers spreading from 200 to 400 pixels halve the size, a 2x zoom in.
				Camera.main.orthographicSize *= oldTouchDistance / newTouchDistance;
				
				transform.position -= transform.TransformDirection((Vector3)((newTouchPositions[0] + newTouchPositions[1] - screen) * Camera.main.orthographicSize / screen.y));
	

				oldTouchPositions[0] = newTouchPositions[0];
				oldTouchPositions[1] = newTouchPositions[1];
				oldTouchVector = newTouchVector;
				oldTouchDistance = newTouchDistance;
			}
		}
	}
}
