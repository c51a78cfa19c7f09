/*
 * Builds a scrollable list of cash and idle-cash increase entries and lets the menu open only when
 * at least one entry exists. Create reuses the single instance registered in Awake, stores both
 * collections and rebuilds the content. Each non-empty collection adds a localized title row, then
 * one item per entry, numbered from 1 within its group. Show checks the empty flag set during that
 * rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncreaseMenu : MenuController
{
	static IncreaseMenu instance;

	[SerializeField]
	Transform m_Content;

	[SerializeField]
	GameObject m_Title;

	[SerializeField]
	GameObject m_Item;

	Increasements m_CashIncreasements;

	Increasements m_IdleIncreasements;

	bool m_Empty;

	void Awake()
	{
		base.Awake ();

		// Create depends on this assignment, so it must not be called before this object's Awake
		// has run.
		instance = this;

		Dismiss();
	}

	public static IncreaseMenu Create(Increasements cashIncs, Increasements idleIncs)
	{
		instance.Init (cashIncs, idleIncs);

		return instance;
	}

	public void Init(Increasements cashIncs, Increasements idleIncs)
	{
		m_CashIncreasements = cashIncs;
		m_IdleIncreasements = idleIncs;

		Init ();
	}

	public void Init()
	{
		m_Empty = true;

		string cashListTitle = Unity.LocalizationManager.instance.GetLocalizedValue ("title_cash");
		string idleListTitle = Unity.LocalizationManager.instance.GetLocalizedValue ("title_idle_cash");

		// clear old data
		foreach(Transform child in m_Content)
		{
			// Destroy takes effect at the end of the frame, so the old rows still exist under
			// m_Content while the new ones are added.
			Destroy (child.gameObject);
		}

		if(m_CashIncreasements.Count > 0)
		{
			m_Empty = false;
			GameObject group = GameObject.Instantiate(m_Title, m_Content);
			group.GetComponentInChildren<Text>().text = cashListTitle;

			int id = 0;
			foreach(var increasement in m_CashIncreasements.datas)
			{
				IncreaseItem item = GameObject.Instantiate(m_Item, m_Content).GetComponent<IncreaseItem>();
				// Pre-increment makes IDs start at 1, so three entries get 1, 2 and 3.
				item.m_ID =  ++id;
				item.m_Increasement = increasement;
				item.m_Menu = this;
			}
		}

		if(m_IdleIncreasements.Count > 0)
		{
			m_Empty = false;
			GameObject group = GameObject.Instantiate(m_Title, m_Content);
			group.GetComponentInChildren<Text>().text = idleListTitle;

			int id = 0;
			foreach(var increasement in m_IdleIncreasements.datas)
			{
				IncreaseItem item = GameObject.Instantiate(m_Item, m_Content).GetComponent<IncreaseItem>();
				item.m_ID =  ++id;
				item.m_Increasement = increasement;
				item.m_Menu = this;
			}
		}
	}

	public override void Show()
	{
		if(!m_Empty)
		{
			base.Show();
		}
	}
}
