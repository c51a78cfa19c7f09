/*
 * Keeps a list of cash multipliers whose factors are summed into one total shown as "×N"; timed
 * entries count down and are dropped when they run out. Awake loads the list under the subclass's
 * GetKey, and Start saves it on game quit and calls Reset, which charges the time spent away since
 * the stored quit time. UpdateForSeconds then ages the timers, while AddIncreasement and
 * RemoveIncreasement keep m_Factor in step with the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Unity;

[RequireComponent(typeof(Text))]
public abstract class AbstractCashBoard : MonoBehaviour
{
    #region Keys
    static string HOURS;
    static string MINUTES;
    static string SECONDS;
    #endregion Keys

    [SerializeField]
    protected Text m_IncreaseFactor;
    [SerializeField]
    protected Text m_CountingDownTimer;

    [HideInInspector]
    public Increasements m_Increasements;
    protected float m_Factor;

    Animator m_Animator;

    //Next update time
    float m_NextTime;

    /// <summary>
    /// Floors at 1, while m_Factor starts at 0 and holds the plain sum of the active factors.
    /// </summary>
    public float Factor { get { return m_Factor > 1 ? m_Factor : 1; } }

    public string GetCountingDownTimer()
    {
        return m_CountingDownTimer.text;
    }
    public string GetIncreaseFactor()
    {
        return m_IncreaseFactor.text;
    }

    void Awake()
    {
        if (m_IncreaseFactor != null)
        {
            m_Animator = m_IncreaseFactor.GetComponent<Animator>();
            // Without an m_IncreaseFactor label no list is loaded, and Start, Reset and
            // UpdateForSeconds then leave the board alone.
            m_Increasements = Increasements.Load(GetKey());
        }
        else
        {
            m_Increasements = null;
        }
    }
    protected void Clear()
    {
        if (m_IncreaseFactor != null && m_CountingDownTimer != null)
        {
            m_IncreaseFactor.text = string.Empty;
            m_CountingDownTimer.text = string.Empty;
        }
    }

    protected abstract string GetKey();

    protected virtual void Start()
    {
        LocalizationManager localization_mgr = LocalizationManager.instance;
        HOURS = localization_mgr.GetLocalizedValue("H");
        MINUTES = localization_mgr.GetLocalizedValue("M");
        SECONDS = localization_mgr.GetLocalizedValue("second");

        Clear();

        if (m_Increasements != null)
        {
            GameManager.Instance.OnGameQuit += () =>
            {
                m_Increasements.Store(GetKey());
            };
            Reset();
        }
    }

    public void Reset()
    {
        if (m_Increasements != null)
        {
            // Get previous quit time
            DateTime? quit_time = PlayerPrefsExt.GetDate(Key.QUITTIME);
            if (quit_time.HasValue)
            {
                // Get interval 
                TimeSpan interval = GameManager.Instance.Now().Subtract(quit_time.Value);

                m_Increasements.Sort();

                // Offline time is charged in one step: after 3600 s away, an entry with 7200 s
                // keeps 3600 s and one with 3000 s expires.
                UpdateForSeconds(Convert.ToInt64(interval.TotalSeconds));

                // Set factor to new value
                SetIncreaseFactor(m_Increasements.Factor);
            }
        }
        m_NextTime = Time.time;
    }

    public void RemoveIncreasement(bool isStatue = false)
    {
        // Only temporary entries with a matching statue flag are removed, and each one takes its
        // factor off the total.
        m_Increasements.datas.RemoveAll(inc =>
        {
            if (inc.temp && isStatue == inc.isStatue)
            {
                SetIncreaseFactor(m_Factor - inc.factor);
                return true;
            }
            return false;

        });
        UpdateForSeconds();
        m_Animator.SetTrigger("Update");
    }

    public void AddIncreasement(float factor, long time = long.MaxValue, bool temp = false)
    {
        if (factor <= 1)
            return;

        // A non-positive time makes a temporary endless entry, which isStatue reports as true.
        if (time <= 0)
        {
            time = long.MaxValue;
            temp = true;
        }

        bool extended = false;
        foreach (Increasement inc in m_Increasements.datas)
        {
            // A matching factor and temp flag extends the entry, e.g. 600 s plus 300 s gives 900
            // s, without raising the total again; endless entries are never merged.
            if (inc.factor == factor && inc.temp == temp)
            {
                if (time == long.MaxValue || inc.remainTime == long.MaxValue) continue;
                inc.remainTime += time;
                extended = true;
                break;
            }
        }

        if (!extended)
        {
            m_Increasements.Add(new Increasement(factor, time, temp));
            // An empty board plus ×2 shows ×2, and adding ×3 then shows ×5.
            SetIncreaseFactor(m_Factor + factor);
        }

        m_Increasements.Sort();

        m_Animator.SetTrigger("Update");
        UpdateForSeconds();
    }

    protected void SetIncreaseFactor(float factor)
    {
        m_Factor = factor;

        if (factor > 1)
        {
            m_IncreaseFactor.text = "×" + factor.ToString();
        }
        else
            Clear();
    }

    /// <summary>
    /// 3725 gives 1 hour 02 minutes and 125 gives 02 minutes 05 seconds, using the localized labels
    /// set in Start; long.MaxValue and negative values read as forever.
    /// </summary>
    public static string TimeToString(long remainTime)
    {
        if (remainTime == long.MaxValue)
        {
            return LocalizationManager.instance.GetLocalizedValue("forever");
        }
        if (remainTime < 0)
            return LocalizationManager.instance.GetLocalizedValue("forever");
        int time = Convert.ToInt32(remainTime);
        int hours = time / 3600;
        int minutes = (time % 3600) / 60;
        int seconds = time % 60;
        if (hours > 0)
        {
            return string.Format("{0:0} {1} {2:00} {3}", hours, HOURS, minutes, MINUTES);
        }
        else
        {
            return string.Format("{0:00} {1} {2:00} {3}", minutes, MINUTES, seconds, SECONDS);
        }
    }

    void ShowCountingDown(Increasement inc)
    {
        m_CountingDownTimer.text = inc.countDownTimer;
    }


    public void UpdateForSeconds(long seconds = 1)
    {
        if (m_Increasements == null)
            return;

        if (m_Increasements.Count == 0)
        {
            Clear();
            return;
        }

        bool isCounting = false;
        // Text is built before the decrement, and because the list is sorted by remaining time,
        // the first running entry is the soonest to end and is the one displayed.
        foreach (Increasement inc in m_Increasements.datas)
        {
            inc.countDownTimer = TimeToString(inc.remainTime);
            if (inc.remainTime == long.MaxValue)
                continue;
            else if (inc.remainTime > 0)
            {
                if (!isCounting)
                {
                    ShowCountingDown(inc);
                    isCounting = true;
                }
                inc.remainTime -= seconds;
            }
            if (inc.remainTime <= 0)
            {
                SetIncreaseFactor(m_Factor - inc.factor);
            }
        }

        // Expired entries lose their factor inside the loop but are removed only after it, so the
        // list does not change during enumeration.
        m_Increasements.datas.RemoveAll(inc => inc.remainTime <= 0);

        // With nothing counting, only endless entries remain, so the front one is shown or the
        // board is cleared.
        if (!isCounting)
        {
            if (m_Increasements.Count == 0)
            {
                Clear();
            }
            else
            {
                ShowCountingDown(m_Increasements[0]);
            }
        }
    }

    /// <summary>
    /// First temporary entry that is not a statue boost, so one with a finite time.
    /// </summary>
    public Increasement WatchAdsIncreasement { get { return m_Increasements.datas.Find((Increasement inc) => inc.temp && !inc.isStatue); } }
    public List<Increasement> GetAllIncreasements { get { return m_Increasements.datas; } }
}
