/*
 * A single shared confirm dialog. Create fills in the icon, price and description, and rebinds the
 * confirm button so that it runs the given callback and then dismisses the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseConfirmDialog : MenuController {

	public delegate void OnConfirmPurchase();

	[SerializeField]
	Image m_GoodIcon;

	[SerializeField]
	Text m_Price;

	[SerializeField]
	Text m_GoodBrief;

	[SerializeField]
	public Button m_ComfirmButton;

	protected static PurchaseConfirmDialog instance;

	protected void Awake()
	{
		base.Awake();
		instance = this;
		gameObject.SetActive(false);
	}

	public static PurchaseConfirmDialog Create(Sprite icon, string price, string brief, OnConfirmPurchase callback)
	{
		instance.m_GoodIcon.sprite = icon;
		instance.m_Price.text = price;
		instance.m_GoodBrief.text = brief;

		// Clearing first keeps callbacks from earlier purchases from firing as well.
		instance.m_ComfirmButton.onClick.RemoveAllListeners();
		instance.m_ComfirmButton.onClick.AddListener(delegate 
		{
			callback();
			instance.Dismiss();
		});
		return instance;
	}
}
