/*
 * Sums the last cached m_Cash of the sidebar rows under this object's parent and prints the
 * result. The rows are gathered once in Start, and only rows active at that moment are found.
 */
using UnityEngine;
using UnityEngine.UI;

public class SidebarTotalCash : MonoBehaviour
{
    public Text m_TotalCash;
    SidebarItemController[] m_Items;

    // Use this for initialization
    void Start()
    {
        m_Items = transform.parent.gameObject.GetComponentsInChildren<SidebarItemController>();
    }

    public void Refresh()
    {
        double totalCash = 0;

        foreach (SidebarItemController item in m_Items)
        {
            totalCash += item.m_Cash;
        }

        m_TotalCash.text = CashUtil.CashToString(totalCash);
    }

    
}
