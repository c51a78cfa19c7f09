/*
 * Shows one stage row in the sidebar. A locked stage hides the row, the active stage shows the
 * current marker, and any other stage shows a coin with its idle cash. Reset starts Refresh once
 * per second. Refresh updates this row's cash and the shared total, and shows the boost countdown
 * or restores the localized status text.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity;

public class SidebarItemController : MonoBehaviour
{
    public int m_StageID;

    public Text m_Current;
    public Text m_Status;
    public Image m_Coin;

    [HideInInspector]
    public double m_Cash;
    private Text m_CashText;

    public SidebarTotalCash m_Sum;

    [HideInInspector]
    public string StageName
    {
        get {
            return WorldMap.Load()[m_StageID].name;
        }
    }

	// Use this for initialization
	void Start()
    {
        Reset();
    }

    public void Reset()
    {
        MapSlice mapSlice = WorldMap.Load()[m_StageID];

        if (!mapSlice.isUnlocked()) {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        if (mapSlice.isActive()) {
            m_Current.gameObject.SetActive(true);
            m_Coin.gameObject.SetActive(false);
        } else {
            m_Current.gameObject.SetActive(false);
            m_Coin.gameObject.SetActive(true);

            // The cash label is only found for non-active stages. Refresh skips the cash update
            // while it is null.
            m_CashText = m_Coin.GetComponentInChildren<Text>();
        }

        // Runs Refresh at once and then every second.
        InvokeRepeating("Refresh", 0, 1);
    }

    public void Refresh()
    {
        if (m_CashText != null)
        {
            GameManager.Instance.GetIdleCashForStage(StageName, out m_Cash);
            m_CashText.text = CashUtil.CashToString(m_Cash);

            // The total is rebuilt from every row's cached m_Cash, so it includes the value just
            // stored.
            m_Sum.Refresh();
        }

        Increasement inc = GameManager.Instance.GetIdleCashIncreasement();

        if (inc != null)
        {
            m_Status.text = inc.countDownTimer;
        }
        else {
            // need to change back from increasement.
            m_Status.GetComponent<LocalizedText>().SetLocalizedValue();
        }
    }
}
