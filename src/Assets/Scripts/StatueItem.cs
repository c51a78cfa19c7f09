/*
 * Drives one row of the statue shop. Reset switches between the build and use buttons according to
 * the assigned Statue model's state, loads its icon, and shows its cash bonus and price. The price
 * text turns red whenever the player's super cash is below the price, and it is refreshed on every
 * cash change.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatueItem : MonoBehaviour
{
    public Button m_ButtonBuild, m_ButtonUse, m_ButtonUnuse;
    public Image m_Icon;
    public Text m_CashUp, m_Price;

    [HideInInspector]
    public Statue m_Model;

    public Color m_TextColor;

    // Use this for initialization
    void Start()
    {
        m_TextColor = m_Price != null ? m_Price.color : Color.white;
        // Subscribes for the component's lifetime, so the price colour follows every cash change
        // after Start.
        GameManager.Instance.OnCashChanged += UpdatePriceColor;
    }

    void UpdatePriceColor()
    {
        if (m_Model != null && m_Price != null)
        {
            m_Price.color = m_Model.price <= GameManager.Instance.TotalSuperCash ? m_TextColor : ColorUtil.red;
        }
    }

    public void Reset()
    {
        if (m_Model != null)
        {
            gameObject.SetActive(true);
            // Any state other than UNBUILD shows the use button. That branch runs only when
            // m_ButtonUse is set.
            if (m_Model.state == Statue.STATE.UNBUILD)
            {
                m_ButtonBuild.gameObject.SetActive(true);
                m_ButtonUse.gameObject.SetActive(false);
            }
            else if (m_ButtonUse != null)
            {
                m_ButtonBuild.gameObject.SetActive(false);
                m_ButtonUse.gameObject.SetActive(true);
            }

            m_Icon.sprite = Resources.Load<Sprite>(m_Model.res);
            // cashUp is a fraction shown as a truncated percentage; for example, 0.157 becomes
            // 15.7 and then "15%".
            m_CashUp.text = ((int)(m_Model.cashUp * 100)).ToString() + "%";
            if (m_Price != null)
            {
                m_Price.text = m_Model.price.ToString();
                UpdatePriceColor();
            }
        }
        else
        {
            // A row with no model is hidden.
            gameObject.SetActive(false);
        }
    }
}
