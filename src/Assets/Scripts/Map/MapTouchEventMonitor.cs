/*
 * Routes a map click. OnClick takes the first touch, converts it to a world point and calls
 * OnTouched on the first object hit there that has both a PolygonCollider2D and a Touchable.
 */
using UnityEngine;

public class MapTouchEventMonitor : MonoBehaviour
{
	Touchable m_Touchable;
	public float m_Threshold = 2.0f;

	/* Judge the object on the given position is touchable or not */
	Touchable Detect(Vector2 position)
	{
		Vector2 touchPos = Camera.main.ScreenToWorldPoint(position);
		// A zero direction makes the cast a point test that returns every collider under the
		// touch.
		RaycastHit2D[] hits = Physics2D.RaycastAll(touchPos, Vector2.zero);

		foreach (RaycastHit2D hit in hits)
		{
			if (hit.collider && hit.collider.GetComponent<PolygonCollider2D>())
			{
				Touchable touchable = hit.collider.gameObject.GetComponent<Touchable>();
				if (touchable != null)
				{
					return touchable;
				}
			}			
		}

		return null;
	}

	void Update()
	{
		
	}

	public void OnClick()
	{
		// Only touch input counts. With no active touch, a click does nothing.
		if (Input.touchCount > 0)
        {
			Touch touch = Input.GetTouch(0);
			Touchable touchable = Detect(touch.position);
			if (touchable != null)
			{
				touchable.OnTouched();
			}
		}
	}
}
