/*
 * A row for a diamond pack. Awake wires the IAP button: a click sets IsPurchasing, and a failure
 * runs the base failure handling. On success it plays the sound, shows an alert, logs the product
 * ID, and after 0.5 s dismisses the menu and plays a non-coin collect effect. The diamonds are
 * only added to TotalSuperCash when that effect finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class ProductItem : BaseProductItem
{
	[SerializeField]
	private int m_NumberDiamonds;

	CollectButton m_Button;

	IAPButton m_IAPButton;

	void Awake()
	{
		m_Button = GetComponentInChildren<CollectButton>();
		// The credit happens here and not at purchase time, so it depends on the effect actually
		// finishing.
		m_Button.OnEffectFinish = delegate {
			GameManager.Instance.TotalSuperCash += m_NumberDiamonds;
		};

		m_IAPButton = GetComponentInChildren<IAPButton>();
		m_IAPButton.onPurchaseComplete.AddListener(delegate(Product purchasedProduct) {
			OnPurchaseSuccess();
        });
        
		m_IAPButton.onPurchaseFailed.AddListener(delegate(Product product, PurchaseFailureReason reason) {
			OnPurchaseFail();
		});

		m_IAPButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate{
			IAPMenu.IsPurchasing = true;
		});
    }

	void ShowCollectEffect()
	{
		MenuController.DismissCurrent();
		//regular Collect
		m_Button.ShowCollectEffect(false);
		IAPMenu.IsPurchasing = false;
	}
	
	void OnPurchaseSuccess()
	{
		OnPurchaseSucc();
		GameManager.Instance.Alert("purchase_succ");
		// Invoke looks the method up by name, so renaming ShowCollectEffect would silently stop
		// the delayed effect.
		Invoke("ShowCollectEffect", 0.5f);
		GameManager.Instance.LogEvent(
			"IAP_SUCCESS", new Dictionary<string, string>()
			{{
				"productId", m_IAPButton.productId
			}});
    }
}
