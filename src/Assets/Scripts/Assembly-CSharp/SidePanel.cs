/*
 * A sliding side panel that moves left by its own width to expand and back to collapse, moving a
 * map by half as much, over m_Duration seconds. A MOVING state blocks new toggles until the slide
 * ends, and the mask is shown only while the panel is expanded. Disabling the panel snaps
 * everything back to the positions saved in Start. Enabling it hides the panel again unless the
 * stored unlock time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SidePanel : MonoBehaviour 
{
	enum State
	{
		COLLAPSED,
		EXPANDED,
		MOVING
	}

	public Button m_TriggerButton;
	public Button m_CloseButton;
	public Transform m_Map;
	public GameObject m_Mask;

	public float m_Duration = 0.3f;

	float m_Width;
	State m_State;
	Vector2 m_SizeDelta;
	Vector2 m_AnchorPos;
	Vector3 m_MapPosition;

	void Start()
	{
		m_State = State.COLLAPSED;

		RectTransform rect = GetComponent<RectTransform> ();
		m_Width = rect.rect.width;

		m_TriggerButton.onClick.AddListener(delegate 
		{
			if(m_State == State.COLLAPSED)
			{
				// Clicks made while the panel is MOVING do nothing.
				StartCoroutine(ChangeState(State.EXPANDED));
			}
			else if(m_State == State.EXPANDED)
			{
				StartCoroutine(ChangeState(State.COLLAPSED));
			}
		});

		m_CloseButton.onClick.AddListener(Collapse);
		m_Mask.SetActive(false);

		m_MapPosition = m_Map.localPosition;
		m_SizeDelta = GetComponent<RectTransform>().sizeDelta;
		m_AnchorPos = GetComponent<RectTransform>().anchoredPosition;
	}

	void OnDisable()
	{
		// Restores the values captured in Start without sliding. Because disabling stops any
		// running coroutine, this also clears a MOVING state left by an interrupted slide.
		if(m_State != State.COLLAPSED)
		{
			m_Map.localPosition = m_MapPosition;
			GetComponent<RectTransform>().sizeDelta = m_SizeDelta;
			GetComponent<RectTransform>().anchoredPosition = m_AnchorPos;
			m_Mask.SetActive(false);
			m_State = State.COLLAPSED;
		}
	}

	void OnEnable()
	{
		CheckActive();
	}

	IEnumerator ChangeState(State state)
	{
		m_State = State.MOVING;

		float startTime = Time.time;
		Vector3 position = transform.localPosition;
		Vector3 mapPosition = m_Map.localPosition;

		while (Time.time - startTime < m_Duration)
		{
			yield return null;

			// The offset runs from 0 toward -m_Width when expanding or +m_Width when collapsing;
			// with a width of 300, halfway through it is -150 and the map has moved -75.
			float width = Mathf.Lerp (0f, state == State.EXPANDED? -m_Width : m_Width, (Time.time - startTime) / m_Duration);
			transform.localPosition = position + new Vector3 (width, 0f, 0f);
			m_Map.localPosition = mapPosition + new Vector3 (width/2, 0f, 0f);
		}
		m_State = state;
		m_Mask.SetActive(state == State.EXPANDED);
	}

	public void Collapse()
	{
		if(m_State == State.EXPANDED)
		{
			StartCoroutine(ChangeState(State.COLLAPSED));
		}
	}

	public void Collapse(bool animation)
	{
		// An inactive panel is left unchanged.
		if(!gameObject.activeSelf)
		{
			return;
		}

		if(animation)
		{
			Collapse();
		}
		else
		{
			if(m_State == State.EXPANDED)
			{
				transform.localPosition += new Vector3(m_Width, 0f);
				m_Map.localPosition += new Vector3(m_Width/2, 0f);
				m_State = State.COLLAPSED;
				m_Mask.SetActive(false);
			}
		}
	}

	public void Expand()
	{
		if(m_State == State.COLLAPSED)
		{
			StartCoroutine(ChangeState(State.EXPANDED));
		}
	}

	public void CheckActive()
	{
		var unlockTime = PlayerPrefsExt.GetDate(Key.SIDEPANEL_UNLOCK_TIME);
		// If there is no saved unlock time, or the saved time is still in the future, the panel
		// stays hidden.
		if(unlockTime == null || unlockTime.Value > GameManager.Instance.Now())
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
	}
}
