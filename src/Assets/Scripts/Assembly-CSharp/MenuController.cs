/*
 * Base class for menus that work in one of two modes: exclusive menus, only one of which is
 * Current at a time, and stacked menus kept in a shared list in the order they opened. Show
 * registers the menu, resets its position and scroll, turns on the mask and plays the show
 * animation. Dismiss unregisters it and hides the mask unless another menu still uses it. Static
 * helpers close every menu, or only the most recent stacked one, falling back to the current
 * exclusive menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MenuController : MonoBehaviour
{
	public static MenuController Current;

	protected static List<MenuController> StackStyles = new List<MenuController>();

	public GameObject m_UIMask;

	public Button m_Close;

	[SerializeField]
	bool m_CloseOnAwake;

	ScrollRect m_ScrollRect;

	Animator m_Animator;

	public bool m_StackStyle;


	protected void Awake()
	{
		m_Close.onClick.AddListener (Dismiss);
		m_ScrollRect = GetComponentInChildren<ScrollRect>();
		m_Animator = GetComponent<Animator>();
		// On pads the animator is switched off and dropped, so Show skips the trigger.
		if(m_Animator != null && ThisPlatform.IsPad)
		{
			m_Animator.enabled = false;
			m_Animator = null;
		}
		if(m_CloseOnAwake) gameObject.SetActive(false);
	}

	public virtual void Dismiss()
	{
		gameObject.SetActive (false);

		if(m_StackStyle)
		{
			// The mask stays on if the current exclusive menu shares it.
			if (Current == null || m_UIMask != Current.m_UIMask) 
			{
				m_UIMask.SetActive (false);
			}

			StackStyles.Remove(this);
		}
		else
		{
			if (Current == this) 
			{
				Current = null;
				m_UIMask.SetActive (false);
			}
		}
	}

	public virtual void Show()
	{
		if(!m_StackStyle)
		{
			if (Current != null && Current != this) 
			{
				DismissCurrent();
			}
			Current = this;
		}
		else
		{
			StackStyles.Add (this);
		}

		Vector3 pos = gameObject.transform.position;
		// Recentres the menu horizontally and also sets z to zero.
		if(pos.x != 0)
		{
			gameObject.transform.position = new Vector3(0, pos.y, 0);
		}

		if (m_ScrollRect != null) 
		{
			m_ScrollRect.verticalNormalizedPosition = 1;
		}

		m_UIMask.SetActive (true);

		gameObject.SetActive (true);

		if (m_Animator != null) 
		{
			m_Animator.SetTrigger ("Show");
		}

		GameManager.Instance.OnMenuShow();
	}

	public void Show(GameObject mask)
	{
		if(mask != null)
		{
			m_UIMask = mask;
		}

		Show();
	}

	public void Toggle()
	{
		if (isShowing ()) 
		{
			Dismiss ();
		} 
		else 
		{
			Show ();
		}
	}

	public bool isShowing()
	{
		return this == Current || StackStyles.Contains(this);
	}

	public static void DismissCurrent()
	{
		if (Current != null) 
		{
			Current.Dismiss ();
		}
		if (StackStyles.Count > 0) 
		{
			// The list is copied first because Dismiss removes each menu from StackStyles, which
			// would break enumeration of that list.
			List<MenuController> tempList = new List<MenuController> ();
			foreach (MenuController controller in StackStyles) 
			{
				tempList.Add (controller);
			}
			foreach (MenuController controller in tempList) 
			{
				controller.Dismiss ();
			}
			tempList.Clear ();
		}
	}

	// for back key of the device
	public static void DismissTopMenu()
	{
		MenuController topMenu = null;
		if (StackStyles.Count > 0) 
		{
			topMenu = StackStyles [StackStyles.Count - 1];
			// The menu is removed here already, so when the close button runs Dismiss, its own
			// removal finds nothing.
			StackStyles.Remove (topMenu);
		}
		else
		{
			topMenu = Current;
		}

		if (topMenu != null) 
		{
			topMenu.m_Close.onClick.Invoke ();
		}
	}
}
