/*
 * Keeps a Text in sync with GameManager.Instance.TotalSuperCash. It writes the value whenever the
 * object is enabled and rewrites it on every cash-changed event after Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SuperCashBoard : MonoBehaviour {

    private Text m_Text;

	// Use this for initialization
	void Start () {
		if (m_Text == null)
        {
            m_Text = GetComponent<Text>();
        }
        GameManager.Instance.OnCashChanged += () => { m_Text.text = GameManager.Instance.TotalSuperCash.ToString(); };
	}
	
    void OnEnable()
    {
        m_Text = GetComponent<Text>();
        // OnEnable runs before Start, so these checks let the first write be skipped when the Text
        // or the GameManager is missing.
        if (m_Text && GameManager.Instance)
        {
            m_Text.text = GameManager.Instance.TotalSuperCash.ToString();
        }
    }
}
