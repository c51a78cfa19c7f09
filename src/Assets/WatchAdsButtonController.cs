/*
 * Once per second, shows the ad icon when no ad cash boost is active, or that boost's countdown
 * text when one is.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class WatchAdsButtonController : MonoBehaviour {

    Button m_Button;

    [SerializeField]
    Text m_Text;
    [SerializeField]
    Image m_Icon;

    float m_NextTime;

    // Use this for initialization
    void Start () {

        m_Button = GetComponent<Button>();

        m_NextTime = Time.time;
    }

    void UpdatePerSecond()
    {
        Increasement inc = GameManager.Instance.GetWatchAdsCashIncreasement();

        if(inc == null)
        {
            m_Icon.gameObject.SetActive(true);
            m_Text.text = string.Empty;
        }
        else
        {
            m_Icon.gameObject.SetActive(false);
            m_Text.text = inc.countDownTimer;
        }
    }

    void FixedUpdate()
    {
        if (Time.time >= m_NextTime)
        {
            UpdatePerSecond();
            // Advancing by one keeps a fixed schedule, so after a stall each FixedUpdate catches
            // up one second at a time.
            m_NextTime++;
        }
    }
}
