/*
 * Runs the rate-us menu, in which five star toggles behave as a rating bar. Toggle clicks go
 * through SetStars, which redraws every star, stores the total and shows the message for that
 * rating. Submit logs the rating. At 4 or more stars it opens the store page and counts a good
 * rate; otherwise it shows a thank-you alert.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StarsMenuController : MenuController
{
    public static StarsMenuController instance;

    [SerializeField]
    Text m_Text;

    [SerializeField]
    Toggle[] m_Stars;

    [SerializeField]
    Button m_Submit;

    [SerializeField]
    Button m_Cancel;

    readonly static string[] MSG_KEYS = { "msg_for_1_star", "msg_for_2_stars", "msg_for_3_stars", "msg_for_4_stars", "msg_for_5_stars" };

    /// <summary>
    /// Guards the toggle listeners while SetStars assigns isOn, so those programmatic changes do
    /// not feed back into SetStars.
    /// </summary>
    bool m_Setting = false;

    int m_TotalStars = 5;

    new void Awake()
    {
        base.Awake();

        // Unlike most singletons here, a new menu replaces the old one: the previous instance's
        // GameObject is destroyed.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;

        m_Cancel.onClick.AddListener(() =>
        {
            Dismiss();
        });

        m_Submit.onClick.AddListener(() =>
        {
            Dismiss();

            GameManager.Instance.LogEvent("RATE_US", new System.Collections.Generic.Dictionary<string, string> { { "stars", m_TotalStars.ToString() } });

            // Only ratings of 4 or 5 go to the store page and increment the stored
            // GOOD_RATE_COUNT.
            if (m_TotalStars >= 4)
            {
                Application.OpenURL("market://details?id=" + Application.identifier);

                int goodRates = PlayerPrefsExt.GetInt(Key.GOOD_RATE_COUNT);
                goodRates += 1;
                PlayerPrefsExt.SetInt(Key.GOOD_RATE_COUNT, goodRates);
            }
            else
            {
                GameManager.Instance.Alert("thanks");
            }
        });

        for (int i = 0; i < m_Stars.Length; i++)
        {
            int id = i;
            m_Stars[i].onValueChanged.AddListener(isOn =>
            {
                if (!m_Setting)
                {
                    // A toggle switched on sets the rating to its own position. Switching off a
                    // star below the top lit star trims the rating to that star; for example, with
                    // 4 lit, unticking index 1 gives 2. Unticking the top star lowers the rating
                    // by one; for example, with 2 lit, unticking index 1 gives 1.
                    if (isOn || m_TotalStars > id + 1)
                    {
                        SetStars(id + 1);
                    }
                    else
                    {
                        SetStars(id);
                    }
                }
            });
        }

        SetStars(0);
    }

    /// <summary>
    /// stars must lie between 0 and 5, because MSG_KEYS has five entries and is indexed at stars -
    /// 1.
    /// </summary>
    void SetStars(int stars)
    {
        m_Setting = true;
        for (int i = 0; i < m_Stars.Length; i++)
        {
            m_Stars[i].isOn = i < stars;
        }
        m_Setting = false;

        m_TotalStars = stars;
        if (stars == 0)
        {
            m_Text.text = string.Empty;
        }
        else
        {
            m_Text.text = Unity.LocalizationManager.instance.GetLocalizedValue(MSG_KEYS[stars - 1]);
        }
    }

    /// <summary>
    /// Clears the rating each time the menu is shown.
    /// </summary>
    void OnEnable()
    {
        SetStars(0);
    }
}
