/*
 * One row in a list of active income boosts. The owning menu fills the hidden public fields before
 * Start, and Start writes the row number and the multiplier. Update then refreshes the countdown
 * twice a second. Once the remaining time goes negative, the row asks the menu to Init again.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncreaseItem : MonoBehaviour
{
    [SerializeField]
    private Text m_TextTimer;

    [SerializeField]
    private Text m_TextID;

    [SerializeField]
    private Text m_TextFactor;

    [HideInInspector]
    public Increasement m_Increasement;

    [HideInInspector]
    public int m_ID;

    [HideInInspector]
    public IncreaseMenu m_Menu;

    string m_StrIncome;

    void Start()
    {
		m_StrIncome = Unity.LocalizationManager.instance.GetLocalizedValue("income");
        m_TextID.text = m_ID + ".";
        m_TextFactor.text = m_StrIncome + " ×" + m_Increasement.factor;
    }

    private float m_NextTime;

    void Update()
    {
        if (m_Increasement == null)
        {
            return;
        }
        // m_NextTime starts at 0 and moves forward by 0.5 from its last target, not from now. If
        // the first Update runs at 3.2 s, the row refreshes on each frame (targets 0, 0.5 … 3.0)
        // until it catches up at 3.5.
        if (Time.time >= m_NextTime)
        {
            //every 0.5 second
            UpdateForSecond();
            m_NextTime += 0.5f;
        }
    }

    /// <summary>
    /// Updates the second.
    /// </summary>
    private void UpdateForSecond()
    {
        // An expired boost triggers a rebuild of the whole menu rather than a text update.
        if (m_Increasement.remainTime < 0)
        {
            m_Menu.Init();
            return;
        }
        m_TextTimer.text = m_Increasement.countDownTimer;
    }

}
