/*
 * Moves an orthographic camera by one-finger drag, clamped per axis to the m_Min/m_Max bounds. It
 * can also animate y straight to either vertical bound; starting one fast scroll stops any that is
 * running.
 */
using UnityEngine;
using System.Collections;

public class ScrollCamera : MonoBehaviour {

	public float m_MaxX;
	public float m_MinX;
	public float m_MaxY;
	public float m_MinY = -20;
	
	public float m_FastScrollSpeed = 10;

	private Vector2? m_OldTouchPosition = null;

	private Vector2 m_OldTouchVector;
	private float m_OldTouchDistance;
	
	private Camera m_Camera;

	// Use this for initialization
	void Start () {
		m_Camera = gameObject.GetComponent<Camera>();
	}

	// Update is called once per frame
	void Update () {
		if (Input.touchCount == 0) {
			m_OldTouchPosition = null;
		} else if (Input.touchCount > 0) {
			// The first frame of a touch only records its position, so a new finger never makes
			// the camera jump.
			if (!m_OldTouchPosition.HasValue) {
				m_OldTouchPosition = Input.GetTouch(0).position;
			} else {
				Vector2 newTouchPosition = Input.GetTouch(0).position;
				// orthographicSize is half the view height in world units, so size / pixelHeight *
				// 2 is world units per pixel. Size 5 on 1000 pixels gives 0.01, so a 100-pixel
				// drag moves 1 unit, against the finger.
				Vector3 pos = transform.position + transform.TransformDirection(
					(m_OldTouchPosition.Value - newTouchPosition)
					* m_Camera.orthographicSize
					/ m_Camera.pixelHeight * 2);
				
				if (pos.x > m_MaxX) {
					pos.x = m_MaxX;
				} else if (pos.x < m_MinX) {
					pos.x = m_MinX;
				}
				if (pos.y > m_MaxY) {
					pos.y = m_MaxY;
				} else if (pos.y < m_MinY) {
					pos.y = m_MinY;
				}
				
				transform.position = pos;
				
				m_OldTouchPosition = newTouchPosition;
			}
		}
	}

	public void FastScrollToTop() {
		StopAllCoroutines();
		StartCoroutine(FastScrollCamera(true));
	}

	public void FastScrollToBottom() {
		StopAllCoroutines();
		StartCoroutine(FastScrollCamera(false));
	}

	/// <summary>
	/// Steps m_FastScrollSpeed units per frame, not per second. From y 0 toward m_MaxY 25 at speed
	/// 10 it visits 10, 20 and 25, then a last pass snaps to 25 and ends.
	/// </summary>
	private IEnumerator FastScrollCamera(bool toTop) {
		bool stop = false;
		while (!stop) {
			float currY = transform.position.y;
			if (toTop) {
				if (currY < m_MaxY) {
					currY = Mathf.Min(currY + m_FastScrollSpeed, m_MaxY);
					transform.position = new Vector3(transform.position.x, currY, transform.position.z);
					yield return new WaitForEndOfFrame();
				} else {
					transform.position = new Vector3(transform.position.x, m_MaxY, transform.position.z);
					stop = true;
				}
			} else {
				if (currY > m_MinY) {
					currY = Mathf.Max(currY - m_FastScrollSpeed, m_MinY);
					transform.position = new Vector3(transform.position.x, currY, transform.position.z);
					yield return new WaitForEndOfFrame();
				} else {
					transform.position = new Vector3(transform.position.x, m_MinY, transform.position.z);
					stop = true;
				}
			}
		}
	}
}
