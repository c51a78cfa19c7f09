/*
 * Lock button for a land starting at stage m_FirstStageID, which removes itself once that stage is
 * no longer hidden. It shows a price only when the previous stage is unlocked and colours it by
 * whether the player can pay. A click either alerts, opens the low-cash dialog, or pays, unlocks
 * the stage and tells the canvas to reset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LandLockButton : MonoBehaviour
{
	public int m_FirstStageID;
	
	public string m_AlertMsgID;

	public Canvas m_Canvas;
	
	Button m_Button;

	Text m_CashText;
	
	double m_CashToUnlock;

    void UpdatePriceColor()
    {
        m_CashText.color = GameManager.Instance.TotalCash >= m_CashToUnlock ? Color.white : ColorUtil.red;
    }

	void OnMapUnlocked()
	{
		// Errors from the stage lookup are swallowed, leaving the label unchanged.
		try {
			string previous = WorldMap.Name(m_FirstStageID-1);
			ShowPrice(previous);
		} catch (Exception) {
		}
	}

	void ShowPrice(string previous)
	{
        if (! WorldMap.Load()[previous].isUnlocked())
        {
            m_CashText.transform.parent.gameObject.SetActive(false);
            return;
        }
        m_CashText.transform.parent.gameObject.SetActive(true);

		// Stage 5 uses the city land price; any other stage uses the future land price.
		if (m_FirstStageID == 5)
			m_CashToUnlock = WorldMap.Load().unlockCashForCityLand;
		else
			m_CashToUnlock = WorldMap.Load().unlockCashForFutureLand;

		m_CashText.text = CashUtil.CashToString(m_CashToUnlock);
        UpdatePriceColor();
	}

	void Start ()
	{
		m_CashText = GetComponentInChildren<Text>();
		
		string previous = WorldMap.Name(m_FirstStageID-1);
		string current = WorldMap.Name(m_FirstStageID);

		if (!WorldMap.Load()[current].isHidden())
		{
			gameObject.SetActive(false);
			return;
		}

        WorldMap.Load().OnMapUnlock += OnMapUnlocked;

		ShowPrice(previous);
		
		m_Button = GetComponent<Button>();
		
		m_Button.onClick.AddListener (delegate {

			if (! WorldMap.Load()[previous].isUnlocked())
			{
                GameManager.Instance.Alert(m_AlertMsgID);

				return;
			}
			
			if (GameManager.Instance.TotalCash < m_CashToUnlock) 
			{
                CashLessDialog.CreateCashLessDialog().Show();
				return;
			}

            GameManager.Instance.PlayGraceful();

            GameManager.Instance.TotalCash -= m_CashToUnlock;

			WorldMap.Load().Unlock(m_FirstStageID, true);

		    m_Canvas.BroadcastMessage("Reset");

			gameObject.SetActive(false);
		});

        // The price colour is updated whenever total cash changes.
        GameManager.Instance.OnCashChanged += UpdatePriceColor;
	}
}
