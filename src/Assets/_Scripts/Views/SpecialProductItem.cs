/*
 * A one-time purchase that permanently doubles both the cash and the idle cash factors. A
 * PlayerPrefs flag under KEY records the purchase. When the flag is already set, Awake swaps the
 * purchase button for a hidden button that only alerts that the bonus is active. After a completed
 * purchase, the code shows an alert, logs the product, and waits 0.5 s. PurchaseDone then applies
 * both factors, saves the flag, swaps the buttons, dismisses the menu and plays the success sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class SpecialProductItem : BaseProductItem
{
    private static readonly string KEY = "IAP.INCx2";

    private static readonly string ALERT_KEY = "incx2_took_effect";

    [SerializeField]
    private Button m_HiddenButton;

     IAPButton m_IAPButton;

    void Awake()
    {
        // Passing true includes inactive children, so the button is still found if it is disabled.
        m_IAPButton = GetComponentInChildren<IAPButton>(true);
        if (PlayerPrefsExt.GetBool(KEY))
        {
            HideContent();
        }
        m_HiddenButton.onClick.AddListener(delegate {
            GameManager.Instance.Alert(ALERT_KEY);
        });
        m_IAPButton.onPurchaseComplete.AddListener(delegate(Product purchasedProduct) {
            OnPurchaseComplete();
        });

        m_IAPButton.onPurchaseFailed.AddListener(delegate(Product product, PurchaseFailureReason reason) {
            OnPurchaseFail();
        });

        m_IAPButton.GetComponent<Button>().onClick.AddListener(delegate{
            IAPMenu.IsPurchasing = true;
        });
    }

    private void HideContent()
    {
        m_IAPButton.gameObject.SetActive(false);
        m_HiddenButton.gameObject.SetActive(true);
    }

    public void OnPurchaseComplete()
    {
        GameManager.Instance.Alert("purchase_succ");
        // Called by method name through Invoke; the name string must match PurchaseDone.
        Invoke("PurchaseDone", 0.5f);
        if (m_IAPButton != null) {
            GameManager.Instance.LogEvent(
            "IAP_SUCCESS", new Dictionary<string, string>()
            {{
				"productId", m_IAPButton.productId
			}});
        }
    }


    private void PurchaseDone()
    {
        GameManager.Instance.SetCashIncFactorForever(2.0f);
        GameManager.Instance.SetIdleCashIncFactorForever(2.0f);
        // Saving the flag makes the next Awake hide the purchase button at once.
        PlayerPrefsExt.SetBool(KEY, true);
        HideContent();
        MenuController.DismissCurrent();
        OnPurchaseSucc();
    }
}
