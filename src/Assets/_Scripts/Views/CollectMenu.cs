/*
 * Offers offline earnings when shown. Show asks GameManager for the idle cash and idle time of the
 * current stage. If there is no cash or less than a minute has passed, it cancels the collection
 * and stays hidden. Otherwise it shows the amount and the duration and wires two buttons. A plain
 * click credits the cash, and a finished rewarded video credits double. Each path credits only
 * when its collect effect ends, then clears the pending amounts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CollectMenuController : MenuController
{
    public Text m_Cash;

    public Text m_Date;

	public CollectButton m_Collect;

	public CollectButton m_CollectX2;

    private double m_CashToCollect;
	private double m_IdleTime;

    public void Reset()
    {
        //Cancel last Collect
        if (m_IdleTime > 0 || m_CashToCollect > 0)
        {
            // Hands the pending amounts back so the open collection is dropped before Show
            // computes a fresh one.
            GameManager.Instance.CancelCollectIdleCashForStage(null, m_CashToCollect, (int)m_IdleTime);
        }
        Dismiss();
        Show();
    }

    public override void Show()
    {
        if (isShowing())
            return;
        double cash;
        TimeSpan idleTime = GameManager.Instance.GetIdleCashForStage(GameManager.Instance.Stage, out cash);
        if (cash <= 0 || idleTime.TotalSeconds < 60)
        {
            //off-line airtime less than one minutes should be considerred as NO off-line
            GameManager.Instance.CancelCollectIdleCashForStage(null, cash, 0);
            return;
        }

        m_CashToCollect = cash;
        m_IdleTime = idleTime.TotalSeconds;

        GameManager.Instance.ClosePopup();
        base.Show();
        m_Cash.text = CashUtil.CashToString(cash);
        // The localized format receives days, hours, minutes and seconds as arguments 0 to 3.
        m_Date.text = string.Format(Unity.LocalizationManager.instance.GetLocalizedValue("time_formator"), idleTime.Days, idleTime.Hours, idleTime.Minutes, idleTime.Seconds);;
		m_Collect.OnEffectFinish = delegate {
			GameManager.Instance.TotalCash += cash;
			GameManager.Instance.CollectIdleCashForStage(null);
			m_Collect.OnEffectFinish = null;
			m_CashToCollect = 0d;
			m_IdleTime = 0d;
		};
		// Removes old listeners so that repeated Show calls don't stack handlers that would
		// dismiss the menu and play the effect more than once.
		m_Collect.GetComponent<Button>().onClick.RemoveAllListeners();
		m_Collect.GetComponent<Button>().onClick.AddListener(delegate {
			Dismiss();
			//regular Collect
			m_Collect.ShowCollectEffect();
		});

		m_CollectX2.OnEffectFinish = delegate {
			// The doubled reward: 500 pending cash adds 1000 once the effect finishes.
			GameManager.Instance.TotalCash += 2 * cash;
			GameManager.Instance.CollectIdleCashForStage(null);
			m_CollectX2.OnEffectFinish = null;
			m_CashToCollect = 0d;
			m_IdleTime = 0d;
		};
		m_CollectX2.GetComponent<RewardedVideoButton>().OnAdFinished = delegate {
			Dismiss();
			//x 2 Collect
			m_CollectX2.ShowCollectEffect();
		};
    }
}
