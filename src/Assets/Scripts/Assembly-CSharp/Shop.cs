/*
 * Shop goods priced in TotalSuperCash. BaseGood wires each item's button: if the balance covers
 * the price, it opens the shared purchase dialog; otherwise it shows the dialog from
 * CashLessDialog.CreateDiamondLessDialog. Confirming the purchase dialog deducts the price, plays
 * the item's sound and calls the subclass's OnPurchase. GoodForCash converts its price into a cash
 * amount, which is shown in its label and credited after a collect animation. GoodForInvestment
 * sets a cash multiplier that lasts a set number of hours.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public abstract class BaseGood : MonoBehaviour 
{
	protected static readonly string KEY_FOR_PAY = "purchase_for";

	[SerializeField]
	protected Image m_GoodIcon;

	[SerializeField]
	protected int m_Price;

	[SerializeField]
	protected AudioClip m_AudioClip;

	protected Button m_PurchaseButton;

	protected Text m_PriceText;

	protected abstract void OnPurchase();

	protected abstract string GetGoodBrief();

	protected string GetGoodPrice()
	{
		// The localized prefix is followed directly by the number, with no separator added.
		return Unity.LocalizationManager.instance.GetLocalizedValue(KEY_FOR_PAY) + m_Price;
	}

	protected virtual void Start()
	{
		m_PurchaseButton = GetComponentInChildren<Button>();
		m_PriceText = m_PurchaseButton.GetComponentInChildren<Text>();
		m_PriceText.text = m_Price.ToString();

		m_PurchaseButton.onClick.AddListener(delegate 
		{
			// A price equal to the balance is accepted.
			if (m_Price <= GameManager.Instance.TotalSuperCash) 
			{

				PurchaseConfirmDialog.Create(m_GoodIcon.sprite, GetGoodPrice(), GetGoodBrief(), 
					delegate
					{
						// The price is deducted before OnPurchase runs, so the good is paid for
						// even when its effect comes later, as with cash credited after the
						// animation.
						GameManager.Instance.TotalSuperCash -= m_Price;
						GameManager.Instance.PlayAudioSource(m_AudioClip, 1f);

						OnPurchase();
					})
				.Show();

			}
			else
			{
				CashLessDialog.CreateDiamondLessDialog().Show();
			}
		});

		if(m_PurchaseButton.GetComponent<ButtonClick>() == null)
		{
			m_PurchaseButton.gameObject.AddComponent<ButtonClick>();
		}
	}
}

public class GoodForCash : BaseGood
{
	static readonly string KEY_PURCHASE_CASH = "purchase_cash";

	[SerializeField]
	Text m_Text;

	CollectButton m_CollectButton;

	double m_CashAmount;

	protected override void Start()
	{
		base.Start();

		m_CollectButton = GetComponentInChildren<CollectButton>();

		// Recomputes the amount once startup is done; OnEnable also runs on every re-enable, so
		// the shown cash follows ConvertDiamondsToCash at that moment.
		OnEnable();
	}

	protected override void OnPurchase()
	{
		MenuController.DismissCurrent();

		m_CollectButton.OnEffectFinish = delegate
		{
			// Cash is added only when the collect effect reports that it has finished.
			GameManager.Instance.TotalCash += m_CashAmount;
		};

		m_CollectButton.ShowCollectEffect(true);
	}

	protected override string GetGoodBrief()
	{
		string intro = Unity.LocalizationManager.instance.GetLocalizedValue(KEY_PURCHASE_CASH);
		return intro.Replace("{0}", m_Text.text);
	}
		
	protected double GetCash()
	{
		// Until GameManager.Instance exists, the amount is 0.
		if(GameManager.Instance)
		{
			return GameManager.Instance.ConvertDiamondsToCash(m_Price);
		}

		return 0d;
	}

	void OnEnable()
	{
		m_CashAmount = GetCash();
		m_Text.text = CashUtil.CashToString(m_CashAmount);
	}
}

public class GoodForInvestment : BaseGood
{
	static readonly string KEY_PURCHASE_INVESTMENT = "purchase_inc";

	[SerializeField]
	float m_CashIncFactor;

	[SerializeField]
	int m_CashIncDurationInHours;

	[SerializeField]
	Text m_TextForIncFactor;

	[SerializeField]
	Text m_TextForDuration;

	protected static readonly string KEY_FOR_HOUR = "an_hour";

	protected static readonly string KEY_FOR_HOURS = "hour";

	protected override void Start()
	{
		base.Start();

		m_TextForIncFactor.text = "× " +  m_CashIncFactor.ToString();

		if(m_CashIncDurationInHours == 1)
		{
			m_TextForDuration.text = "1 " + Unity.LocalizationManager.instance.GetLocalizedValue(KEY_FOR_HOUR);
		}
		else
		{
			m_TextForDuration.text = m_CashIncDurationInHours.ToString() + " " 
				+ Unity.LocalizationManager.instance.GetLocalizedValue(KEY_FOR_HOURS);
		}
	}
		
	protected override void OnPurchase() 
	{
		// The duration is converted to seconds, so 2 hours gives 7200.
		GameManager.Instance.SetCashIncFactor(m_CashIncFactor, m_CashIncDurationInHours * 3600);

		MenuController.DismissCurrent();
	}	

	protected override string GetGoodBrief()
	{
		string intro = Unity.LocalizationManager.instance.GetLocalizedValue(KEY_PURCHASE_INVESTMENT);
		// Lowercases the whole localized sentence, including the inserted texts.
		return intro.Replace("{0}", m_TextForIncFactor.text).Replace("{1}", m_TextForDuration.text).ToLower();
	}
}
