/*
 * Grants a ×2 cash boost for each finished rewarded video, capped at 24 hours in total. Start
 * wires the ad and click handlers, restores the boost saved for the current stage minus the time
 * spent away, registers saving on backup, then hides the menu. Once per second the remaining-time
 * text and progress bar are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WatchAdsMenuController : MenuController
{
    [SerializeField]
    int m_Hours = 3;
    [SerializeField]
    Text m_Info;
    [SerializeField]
    Text m_RemainTimeText;
    [SerializeField]
    Slider m_ProgressBar;
    [SerializeField]
    AudioClip m_AudioClip;
    RewardedVideoButton m_Button;

    float m_NextTime;

    readonly static string KEY = "watch_ads_info";
    readonly static string ALERT = "watch_ads_alert";
    readonly static string BUTTON = "watch_ads_button";
    readonly static string TIME = ".ads_remain_time";
    readonly static int TOTAL_HOURS = 24;

    // Use this for initialization
    void Start()
    {
        m_Button = GetComponentInChildren<RewardedVideoButton>();
        m_Button.OnAdFinished += () =>
        {
            GameManager.Instance.PlayAudioSource(m_AudioClip, 1f);
            Increasement inc = GameManager.Instance.GetWatchAdsCashIncreasement();
            // The first ad creates the boost for m_Hours, e.g. 3 hours is 10800 s.
            if (inc == null)
                GameManager.Instance.SetWatchAdsCashIncreasement(2, m_Hours * 3600);
            else
            {
                long remainTime = inc.remainTime + m_Hours * 3600;
                // Later ads add to it up to the cap, e.g. 22 hours left plus 3 becomes 24 hours,
                // not 25.
                if (remainTime > TOTAL_HOURS * 3600)
                    remainTime = TOTAL_HOURS * 3600;
                inc.remainTime = remainTime;
            }
        };
        m_Button.button.onClick.AddListener(() =>
        {
            // A full bar means the cap is reached, so an alert is shown instead of an ad.
            if (m_ProgressBar.value == 1.0f)
            {
                GameManager.Instance.Alert(ALERT);
            }
            else
            {
                m_Button.ShowRewardedViedo();
            }
        });

        // Puts the cap in hours into the "{}" placeholder.
        m_Info.text = Unity.LocalizationManager.instance.GetLocalizedValue(KEY).Replace("{}", TOTAL_HOURS.ToString());

        m_NextTime = Time.time;

        int remainTime = PlayerPrefsExt.For(GameManager.Instance.Stage).GetInt(TIME);
        if (remainTime > 0)
        {
            // Get previous quit time
            DateTime? quit_time = PlayerPrefsExt.For(GameManager.Instance.Stage).GetDate(Key.QUITTIME);
            if (quit_time.HasValue)
            {
                // Get interval 
                TimeSpan interval = GameManager.Instance.Now().Subtract(quit_time.Value);
                // For example, 5000 s saved and 1800 s away restores 3200 s; if the gap uses it
                // all up, no boost is made.
                remainTime -= (int)interval.TotalSeconds;
                if (remainTime > 0)
                {
                    GameManager.Instance.SetWatchAdsCashIncreasement(2, remainTime);
                }
            }
            else
            {
                // Without a quit time the saved time cannot be aged, so it is dropped.
                PlayerPrefsExt.For(GameManager.Instance.Stage).DeleteKey(TIME);
            }
        }

        GameManager.Instance.OnBackup += () =>
        {
            Increasement inc = GameManager.Instance.GetWatchAdsCashIncreasement();
            if (inc != null)
            {
                // Saved as whole seconds per stage.
                PlayerPrefsExt.For(GameManager.Instance.Stage).SetInt(TIME, (int)inc.remainTime);
            }
            else
            {
                PlayerPrefsExt.For(GameManager.Instance.Stage).DeleteKey(TIME);
            }
        };

        // Starts hidden once all handlers are in place.
        gameObject.SetActive(false);
    }

    void UpdatePerSecond()
    {
        Increasement inc = GameManager.Instance.GetWatchAdsCashIncreasement();

        if (inc != null)
        {
            m_RemainTimeText.text = inc.countDownTimer;
            // Fraction of the cap, e.g. 43200 s gives 0.5.
            m_ProgressBar.value = inc.remainTime / (TOTAL_HOURS * 3600.0f);
        }
        else
        {
            m_RemainTimeText.text = string.Empty;
            m_ProgressBar.value = 0;
        }
    }

    void FixedUpdate()
    {
        if (Time.time >= m_NextTime)
        {
            UpdatePerSecond();
            m_NextTime++;
        }
    }
}
