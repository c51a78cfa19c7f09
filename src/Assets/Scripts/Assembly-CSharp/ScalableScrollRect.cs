/*
 * A scroll view that pinch-zooms its content. With two fingers down, it scales the content by the
 * change in finger distance and skips the normal scroll update; with fewer fingers, it tracks
 * touches and scrolls normally. The content position and scale captured in Awake are restored each
 * time the view is enabled, and only pointer 0 may drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScalableScrollRect : ScrollRect
{
	/// <summary>
	/// Touch positions from the previous frame; a null second slot means no pinch is in progress
	/// yet.
	/// </summary>
	Vector2?[] m_OldTouchPositions = new Vector2?[2];
	Vector2 m_OldTouchVector;
	float m_OldTouchDistance;

	public float m_MinScale = 1;
	public float m_MaxScale = 3;
	Vector3 m_Position;
	Vector3 m_Scale;

	protected override void Awake()
	{
		base.Awake();
		m_Position = content.transform.localPosition;
		m_Scale = content.transform.localScale;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		content.transform.localPosition = m_Position;
		content.transform.localScale = m_Scale;
	}
		
	protected override void LateUpdate()
	{
		if (Input.touchCount == 0)
		{
			m_OldTouchPositions [0] = null;
			m_OldTouchPositions [1] = null;
		}
		else if (Input.touchCount == 1)
		{
			if (m_OldTouchPositions [0] != null || m_OldTouchPositions [1] != null) 
			{
				// Clearing the second slot makes the next two-finger frame start a fresh pinch.
				m_OldTouchPositions [1] = null;
			}
			m_OldTouchPositions [0] = Input.GetTouch (0).position;
		}
		else 
		{
			// Store both touches.
			if (m_OldTouchPositions [1] == null) 
			{
				m_OldTouchPositions [0] = Input.GetTouch (0).position;
				m_OldTouchPositions [1] = Input.GetTouch (1).position;
				m_OldTouchVector = (Vector2)(m_OldTouchPositions [0] - m_OldTouchPositions [1]);
				m_OldTouchDistance = m_OldTouchVector.magnitude;

			}
			else
			{
				Vector2[] newTouchPosition = new Vector2[]{ Input.GetTouch (0).position, Input.GetTouch (1).position };
				Vector2 newTouchVector = newTouchPosition[0] - newTouchPosition[1];
				float newDistance = newTouchVector.magnitude;

				// Scale changes by the ratio of distances: at scale 1, fingers moving from 100 to
				// 150 pixels apart give 1.5, which is then clamped to the min/max range.
				float scale = (content.transform.localScale.x * newDistance) / m_OldTouchDistance;
				scale = Mathf.Clamp (scale, m_MinScale, m_MaxScale);
				content.transform.localScale = new Vector3(scale, scale, scale);

				// Store new touches
				m_OldTouchPositions [0] = newTouchPosition [0];
				m_OldTouchPositions [1] = newTouchPosition [1];
				m_OldTouchVector = newTouchVector;
				m_OldTouchDistance = newDistance;
			}
			// Returning here skips base.LateUpdate, so no normal scroll update runs during a
			// pinch.
			return;
		}

		base.LateUpdate ();
	}

	public override void OnBeginDrag (PointerEventData eventData)
	{
		if (eventData.pointerId == 0) 
		{
			base.OnBeginDrag (eventData);
		}
	}

	public override void OnDrag (PointerEventData eventData)
	{
		if (eventData.pointerId == 0) 
		{
			base.OnDrag (eventData);
		}
	}
}
