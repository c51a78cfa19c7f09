/*
 * Shows the idle cash earned per second, for example "1.2K/second" using the localized unit. The
 * text is set once in Start and again on each OnIdleCashChanged event from GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class IdleCashBoard : AbstractCashBoard
{
	private Text m_Text;

    private string m_Second;

    void Start()
    {
        base.Start();
		m_Text = GetComponent<Text>();
        // The unit word is looked up once, so a later change of language won't reach this label.
        m_Second = Unity.LocalizationManager.instance.GetLocalizedValue("second");
        OnIdleCashChanged();
        GameManager.Instance.OnIdleCashChanged += OnIdleCashChanged;
    }

    void OnIdleCashChanged()
    {
        if (m_Text != null)
        {
            m_Text.text = CashUtil.CashToString(GameManager.Instance.IdleCashRate) + '/' + m_Second;
        }
    }

    /// <summary>
    /// Supplies this board's key to AbstractCashBoard.
    /// </summary>
    protected override string GetKey()
    {
        return "idlecash_board";
    }
}
