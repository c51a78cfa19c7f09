/*
 * Runs a daily lucky wheel in two styles: style 0 charges cash, style 1 charges super cash. When a
 * day has passed, OnEnable resets the ten daily spins and picks a style, then loads the title,
 * images and price. OnClick pays, spends a spin and starts OnPointerRotate. That coroutine spins
 * the rigidbody, reads the landing segment from its angle, and hands the prize to an ads menu
 * whose close or ad-finished callbacks call GetReward. The spin and close buttons stay disabled
 * until the collect effect ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LuckyWheelController : AbstractLayer {
	[SerializeField]
    Button m_Button;
    [SerializeField]
    Text m_PriceLabel;
    [SerializeField]
    Image m_ButtonIcon;
    [SerializeField]
    Text m_RemainTimesLabel;
    [SerializeField]
    GameObject m_CashIcon;
    [SerializeField]
    GameObject m_SuperCashIcon;
    [SerializeField]
    GameObject[] m_Trophies;
    [SerializeField]
    Image m_Background;
    [SerializeField]
    SpriteRenderer m_DialPanel;
    [SerializeField]
    Text m_Title;
    [SerializeField]
    IAPMenu m_IAPMenu;
    [SerializeField]
    WheelAdsMenuController m_AdsMenu;
    [SerializeField]
    Button m_CloseButton;
    [HideInInspector]
    public bool m_IsGuidingMode;

    /// <summary>
    /// Indexed by the stored dial style: 0 is the normal wheel and 1 the super wheel.
    /// </summary>
    static readonly Style[] STYLES = new Style[] {
        new Style("lucky_wheel", 
                  "Sprites/LuckyWheels/normal", 
                  "Sprites/Themes/Country/background"),
        new Style("super_wheel", 
                  "Sprites/LuckyWheels/super", 
                  "Sprites/Themes/Future/background"),
    };

    /// <summary>
    /// One entry per 36-degree segment, matched to m_Trophies by index. The twice flag makes a
    /// segment rarer, and isDiamonds chooses super cash over cash.
    /// </summary>
    static readonly Trophy[] TROPHIES = new Trophy[] {
        new Trophy(0, 20, true, false), 
        new Trophy(1, 5, false, false), 
        new Trophy(2, 10, false, false),
        new Trophy(3, 15, false, false),
        new Trophy(4, 20, false, false),
        new Trophy(5, 40, false, true),
        new Trophy(6, 1000, true, true),
        new Trophy(7, 200, true, false),
        new Trophy(8, 80, true, false),
        new Trophy(9, 40, true, false),
    };

    /// <summary>
    /// Indexed by spins used: 10 spins left gives PRICES[0] = 10, and 1 left gives PRICES[9] = 100.
    /// The last entry covers 0 spins left.
    /// </summary>
    static readonly int[] PRICES = new int[] {10, 15, 20, 30, 40, 50, 60, 70, 80, 100, 100};
    
    [SerializeField]
    double m_PriceToDial = 100;
    [SerializeField]
    float m_Strength = 10f;
    int m_RemainTimes = 10;
    string m_RemainTimesStr;
    Rigidbody2D m_RigidBody;
    AudioSource m_AudioSource;
    [SerializeField]
    AudioClip[] m_AudioClips;
    bool m_Rotating;
    int m_Style;

    void OnEnable () {
        bool reset = false;
        // A missing date or guiding mode forces a reset; otherwise a reset needs at least one full
        // day since the stored date.
        DateTime? lastTime = PlayerPrefsExt.GetDate(Key.DIALDATE);
        DateTime now = GameManager.Instance.Now();
        if (lastTime == null || m_IsGuidingMode) {
            reset = true;
        } else {
            TimeSpan dt = now.Subtract(lastTime.Value);
            if (dt.Days >= 1 || dt.Hours >= 24) {
                reset = true;
            }
        }

        if (reset) {
            PlayerPrefsExt.SetInt(Key.DIALTIMES, 10);
            PlayerPrefsExt.SetDate(Key.DIALDATE, GameManager.Instance.GetDate(now));
            // Super style applies until the wheel guide has been seen, in guiding mode, or when
            // the day of month mod 7 is 2 or 6. Day 9 gives 2, so super; day 7 gives 0, so normal.
            if (!PlayerPrefsExt.GetBool(Key.GUIDE_LUCKY_WHEEL) || m_IsGuidingMode
                || (now.Day % 7 == 2 || now.Day % 7 == 6)) {
                PlayerPrefsExt.SetInt(Key.DIALSTYLE, 1);
            } else {
                PlayerPrefsExt.SetInt(Key.DIALSTYLE, 0);    
            }
        }
        m_RemainTimes = PlayerPrefsExt.GetInt(Key.DIALTIMES);
        m_Style = PlayerPrefsExt.GetInt(Key.DIALSTYLE);
        m_Title.text = Unity.LocalizationManager.instance.GetLocalizedValue(STYLES[m_Style].title);
        m_Background.sprite = Resources.Load<Sprite>(STYLES[m_Style].imgBackground);
        m_DialPanel.sprite = Resources.Load<Sprite>(STYLES[m_Style].imgDial);

        // Loops over the scene trophies, so TROPHIES needs at least as many entries.
        for (int i = 0; i < m_Trophies.Length; ++i) {
            TROPHIES[i].Init(m_Trophies[i]);
        }
        ResetRemainTimesLabel();
        ResetPrice();

        // The guiding flag is consumed here, so the guide shows once per request, half a second
        // after enabling.
        if (m_IsGuidingMode) {
            m_IsGuidingMode = false;
            Invoke("ShowGuide", 0.5f);
        }
    }

    void ShowGuide() {
        GuideHelper.instance.Show(new GuideItem(m_Button));
    }

    void ResetPrice() {
        // Any exception, such as an index outside PRICES, leaves the previous price and labels in
        // place.
        try {
            if (m_Style == 0) {
                // Style 0 charges cash converted from the diamond amount; style 1 charges the
                // diamond amount directly.
                m_PriceToDial = GameManager.Instance.ConvertDiamondsToCash(PRICES[10 - m_RemainTimes]);
                m_PriceLabel.text = CashUtil.CashToString(m_PriceToDial);
                m_ButtonIcon.sprite = m_CashIcon.GetComponent<Image>().sprite;
            } else {
                m_PriceToDial = PRICES[10 - m_RemainTimes];
                m_PriceLabel.text = System.Convert.ToInt32(m_PriceToDial).ToString();
                m_ButtonIcon.sprite = m_SuperCashIcon.GetComponent<Image>().sprite;
            }
        } catch (System.Exception) {}
    }

    void Start () {
        m_RigidBody = GetComponentInChildren<Rigidbody2D>();
        m_Button.onClick.AddListener(OnClick);
        m_AudioSource = GetComponent<AudioSource>();
    }

    public void OnClick() {
        double total = GameManager.Instance.TotalCash;
        int totalSuperCash = GameManager.Instance.TotalSuperCash;
        // Checks run in order: no spins left, then not enough cash for style 0, then not enough
        // super cash for style 1, which opens the purchase menu.
        if (m_RemainTimes == 0) {
            GameManager.Instance.Alert("nochance");
            return;
        }
        if (m_Style == 0 && total < m_PriceToDial) {
            GameManager.Instance.ShowNoEnoughCash();
            return;
        }
        if (m_Style == 1 && totalSuperCash < Convert.ToInt32(m_PriceToDial)) {
            m_IAPMenu.Show();
            return;
        }

        if (m_Style == 0) {
            GameManager.Instance.TotalCash -= m_PriceToDial;
        } else {
            GameManager.Instance.TotalSuperCash -= System.Convert.ToInt32(m_PriceToDial);
        }
        m_RemainTimes -= 1;
        ResetRemainTimesLabel();
            
        StartCoroutine("OnPointerRotate");
        // Both buttons stay disabled until GetReward's collect effect finishes and re-enables
        // them.
        m_Button.enabled = false;
        m_CloseButton.enabled = false;

        GameManager.Instance.LogEvent("PLAY_WHEEL");
    }

    void ResetRemainTimesLabel() {
        m_RemainTimesStr = Unity.LocalizationManager.instance.GetLocalizedValue("remain_times_today");
        m_RemainTimesLabel.text = m_RemainTimesStr.Replace("{}", m_RemainTimes.ToString());
        PlayerPrefsExt.SetInt(Key.DIALTIMES, m_RemainTimes);
    }

    protected IEnumerator OnPointerRotate() {
        int id = UnityEngine.Random.Range(0, 10);
        float curAngle = m_RigidBody.transform.eulerAngles.z;
        // A segment marked twice triggers one fresh roll, so those segments are targeted less
        // often than the rest.
        if (TROPHIES[id].twice) {
            id = UnityEngine.Random.Range(0, 10);
        }
        // Aims at the segment's centre: id 3 gives 126 degrees.
        float nextAngle = id * 36f + 18f;
        // Spins about four turns toward the target: going from 0 to 126 degrees gives -(1440 -
        // 126) / 1.5 = -876 degrees per second.
        float velocity = -(1440 + curAngle - nextAngle) / 1.5f;
        m_RigidBody.isKinematic = true;
        m_RigidBody.angularVelocity = velocity;
        if (GameManager.Instance.isAudioOn()) {
            m_AudioSource.Play();
        }

        float timePass = 0;
        // Holds full speed for one second before the brake loop below.
        while (timePass < 1) {
            yield return null;
            timePass += Time.deltaTime;
        }

        if (GameManager.Instance.isAudioOn()) {
            m_AudioSource.Stop();
            m_AudioSource.PlayOneShot(m_AudioClips[1]);
        }
        // Each frame adds deltaTime times the starting speed, so the wheel slows linearly to zero
        // in about one more second.
        while (m_RigidBody.angularVelocity < 0) {
            m_RigidBody.angularVelocity -= Time.deltaTime * velocity;
            yield return null;
        }
        
        m_RigidBody.angularVelocity = 0;
        curAngle = m_RigidBody.transform.eulerAngles.z;
        Debug.LogWarning("caulated next angle is " + nextAngle + ", actual is " + curAngle);
        // The prize comes from where the wheel actually stopped, at 36 degrees per segment: 200
        // degrees gives segment 5.
        id = Mathf.FloorToInt(curAngle) / 36;
        m_AudioSource.Stop();
        // Closing the menu grants the base prize; finishing the ad grants it doubled.
        m_AdsMenu.OnClose = () => {
            GetReward(id);
        };
        m_AdsMenu.OnAdsFinished = () => {
            GetReward(id, 2);
        };
        if (TROPHIES[id].isDiamonds) {
            m_AdsMenu.ShowForSupercash(TROPHIES[id].diamonds);
        } else {
            m_AdsMenu.ShowForCash(TROPHIES[id].cash);
        }
    }
    /// <summary>
    /// Waits until the pointer is within 1 degree of a segment centre, then stops it and offers the
    /// prize the same way as OnPointerRotate.
    /// </summary>
    protected IEnumerator OnPointerStopped () {
        m_RigidBody.isKinematic = true;
        float angle = m_RigidBody.transform.eulerAngles.z;
        Debug.Log("Pointer stopped at " + angle + ".");
        while (Mathf.Abs(angle % 36f - 18f) > 1) {
            yield return null;
            angle = m_RigidBody.transform.eulerAngles.z;
        }
        
        m_RigidBody.angularVelocity = 0;
        int id = Mathf.FloorToInt(angle) / 36;
        yield return null;
        m_AudioSource.Stop();
        m_AdsMenu.OnClose = () => {
            GetReward(id);
        };
        m_AdsMenu.OnAdsFinished = () => {
            GetReward(id, 2);
        };
        if (TROPHIES[id].isDiamonds) {
            m_AdsMenu.ShowForSupercash(TROPHIES[id].diamonds);
        } else {
            m_AdsMenu.ShowForCash(TROPHIES[id].cash);
        }
    }

    /// <summary>
    /// The prize is granted only through the CollectButton's effect callback. That callback also
    /// re-enables the buttons and recomputes the price for the next spin.
    /// </summary>
    void GetReward(int id, int factor = 1) {
        GameObject trophy = m_Trophies[id];
        var collectButton = m_Button.GetComponent<CollectButton>();
        if (collectButton != null) {
            collectButton.OnEffectFinish = () => {
                if (TROPHIES[id].isDiamonds) {
                    GameManager.Instance.TotalSuperCash += TROPHIES[id].diamonds * factor;
                } else {
                    GameManager.Instance.AddCashWithoutInc(TROPHIES[id].cash * factor);
                }
                m_Button.enabled = true;
                m_CloseButton.enabled = true;
                ResetPrice();
            };
            // Cash prizes fly to the cash icon, and super cash prizes fly to the super cash icon.
            if (!TROPHIES[id].isDiamonds) {
                collectButton.ShowCollectEffect(trophy.transform, m_CashIcon.transform, true, trophy);
            } else {
                collectButton.ShowCollectEffect(trophy.transform, m_SuperCashIcon.transform, false, trophy);
            }
        }
    }
}
