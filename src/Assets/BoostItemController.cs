/*
 * Fills one boost row with an icon, a description, the current value and the added amount, with no
 * logic beyond writing the values.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostItemController : MonoBehaviour {

    [SerializeField]
    Image m_Icon;
    [SerializeField]
    Text m_Brief;
    [SerializeField]
    Text m_Current;
    [SerializeField]
    Text m_Addition;

    public void SetIcon(Sprite sprite)
    {
        m_Icon.sprite = sprite;
    }

    public void SetBrief(string text)
    {
        m_Brief.text = text;
    }

    public void SetCurrent(string text)
    {
        m_Current.text = text;
    }

    public void SetAddition(string text)
    {
        // Prefixes a plus sign, e.g. "10" shows as "+10".
        m_Addition.text = '+' + text;
    }
}
