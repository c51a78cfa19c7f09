/*
 * Text label showing total cash, set at `Start` and on each cash change. `GetKey` supplies
 * "cash_board" to the base board.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class CashBoard : AbstractCashBoard {

    Text m_Text;

    void Start () {

        // Base setup runs before this board reads its Text and subscribes.
        base.Start();

        m_Text = GetComponent<Text>();

        OnCashChanged();

        GameManager.Instance.OnCashChanged += OnCashChanged;
    }
	
    private void OnCashChanged()
    {
        m_Text.text = CashUtil.CashToString(GameManager.Instance.TotalCash);
    }

    protected override string GetKey()
    {
        return "cash_board";
    }
}
