/*
 * Offers a reward and its doubled version, showing both icons with cash or supercash amounts, then
 * opens the menu with a fresh ad handler. Whether the player closes the menu or finishes the ad,
 * the matching callback runs at most once and both callbacks are cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WheelAdsMenuController : MenuController {

    public delegate void OnDismissAction();
    [SerializeField]
    Sprite[] m_IconSkins;
    [SerializeField]
    Image[] m_Icons;
    [SerializeField]
    RewardedVideoButton m_Button;
    [SerializeField]
    AudioClip m_AudioClip;
    public OnDismissAction OnClose;
    public OnDismissAction OnAdsFinished;

    // Use this for initialization
    void Start () {

        m_Close.onClick.AddListener(() =>
        {
            if (OnClose != null)
            {
                OnClose();
                OnClose = null;//防止弹出多次
                OnAdsFinished = null;
            }
        });
    }

    public void ShowForCash(double cash)
    {
        m_Icons[0].sprite = m_IconSkins[0];
        m_Icons[1].sprite = m_IconSkins[0];
        // Icon 0 shows the base amount and icon 1 the doubled one.
        m_Icons[0].GetComponentInChildren<Text>().text = CashUtil.CashToString(cash);
        m_Icons[1].GetComponentInChildren<Text>().text = CashUtil.CashToString(cash * 2);
        PrepareShow();
        Show();
    }

    public void ShowForSupercash(int supercash)
    {
        m_Icons[0].sprite = m_IconSkins[1];
        m_Icons[1].sprite = m_IconSkins[1];
        m_Icons[0].GetComponentInChildren<Text>().text = supercash.ToString();
        m_Icons[1].GetComponentInChildren<Text>().text = (2 * supercash).ToString();
        PrepareShow();
        Show();
    }

    void PrepareShow()
    {
        // Assigned rather than added, so each show replaces the previous handler.
        m_Button.OnAdFinished = () =>
        {
            Dismiss();
            // Clearing OnClose as well means a later close does nothing after a completed ad.
            if (OnAdsFinished != null)
            {
                OnAdsFinished();
                OnAdsFinished = null;
                OnClose = null;
            }
        };
    }
}
