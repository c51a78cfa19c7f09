/*
 * Drives one stage marker on the world map from the saved WorldMap entry at m_StageID. Start finds
 * five child images by name, caches components, subscribes to cash changes and calls Reset. Reset
 * picks one of four views: hidden, locked, active, or unlocked and idle. The lock button buys the
 * stage through UnlockMap. An idle marker selects its stage on touch and refreshes its cash label
 * every second. UnlockMap broadcasts Reset over m_Canvas so every marker redraws with the new lock
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MapMinesController : MonoBehaviour
{
    // index of WorldMap
    [SerializeField]
    private int m_StageID;

    // cache
    [SerializeField]
    private GameObject m_Canvas;

    private Image m_Building;
    private Image m_Lock;
    private Image m_HiddenMask;
    private Image m_Statue;
    private Image m_Cash;
    private GameObject m_Outline;
    private PolygonCollider2D m_Collider;
    private TouchProxy m_TouchProxy;
    private SpriteRenderer m_SpriteRenderer;

    // Only happens for the level where is you playing
    [SerializeField]
    private double m_WaitingHoursForSidepanel = 2;

    private void HideAll()
    {        
        m_Lock.gameObject.SetActive(false);
        m_HiddenMask.gameObject.SetActive(false);
        m_Building.gameObject.SetActive(false);
        m_Cash.gameObject.SetActive(false);
        m_Statue.gameObject.SetActive(false);
        m_Collider.enabled = false;
    }

    void Start()
    {
        Image[] images = GetComponentsInChildren<Image>();
        foreach (Image image in images)
        {
            if (image.name == "Lock")
            {
                m_Lock = image;
            }
            else if (image.name == "Unknown")
            {
                m_HiddenMask = image;
            }
            else if (image.name == "Switch")
            {
                m_Building = image;
            }
            else if (image.name == "Statue")
            {
                m_Statue = image;
            }
            else if (image.name == "Cash")
            {
                m_Cash = image;
            }
            else {
                // Only the five named images are cached and hidden here. Any other child Image,
                // such as labels, keeps its active state.
                continue;
            }
            
            image.gameObject.SetActive(false);
        }

        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_Collider = GetComponent<PolygonCollider2D>();
        m_TouchProxy = GetComponent<TouchProxy>();

        // Keeps the price colour in step with the player's cash while the marker exists.
        GameManager.Instance.OnCashChanged += UpdatePriceColor;

        Reset();
    }

    void UpdatePriceColor()
    {
        UpdatePriceColor(WorldMap.Load()[m_StageID]);
    }

    void UpdatePriceColor(MapSlice mapSlice)
    {
        if (mapSlice.isLocked() && m_Cash != null) {
            // The label turns red only when the price is above the total. With unlockCash 500 and
            // TotalCash 300 it is red; at 500 each it is white, which matches the purchase check
            // in UnlockMap.
            m_Cash.GetComponentInChildren<Text>().color = (mapSlice.unlockCash > GameManager.Instance.TotalCash) ? ColorUtil.red : Color.white;
        }
    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first activation, when nothing is cached yet. Start
        // calls Reset itself, so skipping here is enough.
        if (m_Collider == null)
        {
            return;
        }

        Reset();
    }

    void Reset()
    {
        // get map
        HideAll();

        MapSlice mapSlice = WorldMap.Load()[m_StageID];

        // Requires a direct child named Outline; without it .gameObject throws.
        m_Outline = transform.Find("Outline").gameObject;

        // update state
        m_Outline.SetActive(false);
        // Grey is the default tint. Only an unlocked stage that is not active switches to white
        // below.
        m_SpriteRenderer.color = new Color(0.5f, 0.5f, 0.5f, 1);
        m_SpriteRenderer.enabled = true;

        if (mapSlice.isHidden())
        {
            // A hidden stage that is also land-locked shows nothing at all, because HideAll
            // already cleared every image.
            if (!mapSlice.isLandLocked())
            {
                m_HiddenMask.gameObject.SetActive(true);
            }
        }
        else 
        {
            m_Building.gameObject.SetActive(true);
            
            // A stored value of 0 means no statue. A value n selects statue index n - 1, so 3
            // loads the third statue.
            int nStatue = PlayerPrefsExt.For(mapSlice.name).GetInt(Key.STATUE);

            if (nStatue != 0) {
                Statue statue = Statue.GetStatue(mapSlice.name, nStatue - 1);
                m_Statue.sprite = Resources.Load<Sprite>(statue.res);

                m_Statue.gameObject.SetActive(true);
            }
            else {
                m_Statue.gameObject.SetActive(false);
            }

            if (mapSlice.isLocked())
            {
                m_Lock.gameObject.SetActive(true);
                // Reset runs repeatedly, so old handlers are cleared to stop one click from firing
                // several unlock attempts.
                m_Lock.GetComponent<Button>().onClick.RemoveAllListeners();
                m_Lock.GetComponent<Button>().onClick.AddListener(
                    () => UnlockMap(mapSlice)
                );

                // The building and statue objects stay active, but their images are not drawn
                // while locked.
                m_Building.enabled = false;
                m_Statue.enabled = false;

                m_Cash.gameObject.SetActive(true);
                m_Cash.GetComponentInChildren<Text>().text = CashUtil.CashToString(mapSlice.unlockCash);

                UpdatePriceColor(mapSlice);
            }
            else 
            {
                // The collider is only re-enabled for unlocked stages, since HideAll disables it
                // at the start of every Reset.
                m_Collider.enabled = true;
                m_Building.enabled = true;
                m_Statue.enabled = true;

                if (mapSlice.isActive())
                {
                    m_Outline.SetActive(true);
                    m_SpriteRenderer.enabled = false;
                    // Touching the stage already being played only hides the map canvas.
                    m_TouchProxy.m_OnTouch = () => {
                        m_Canvas.SetActive(false);
                    };
                }
                else{
                    m_SpriteRenderer.color = Color.white;

                    m_TouchProxy.m_OnTouch = () => {
                        GameManager.Instance.Stage = mapSlice.name;
                    };

                    m_Cash.gameObject.SetActive(true);
                    m_Cash.GetComponentInChildren<Text>().color = Color.white;
                    m_Cash.GetComponentInChildren<Text>().text = CashUtil.CashToString(GetIdleCash(mapSlice));

                    // RefreshIdleCash reschedules itself every second, but only while the stage
                    // stays unlocked and not active.
                    Invoke("RefreshIdleCash", 1);
                }
            }
        }
    }

    private double GetIdleCash(MapSlice mapSlice) {
        double cash;

        GameManager.Instance.GetIdleCashForStage(mapSlice.name, out cash);

        return cash;
    }

    private void RefreshIdleCash() {
        MapSlice mapSlice = WorldMap.Load()[m_StageID];

        if (mapSlice == null) {
            return;
        }

        if(mapSlice.isUnlocked() && !mapSlice.isActive()) {
            m_Cash.GetComponentInChildren<Text>().text = CashUtil.CashToString(GetIdleCash(mapSlice));

            Invoke("RefreshIdleCash", 1);
        }
    }

    private void UnlockMap(MapSlice mapSlice)
    {
        if (GameManager.Instance.TotalCash < mapSlice.unlockCash)
        {
            CashLessDialog.CreateCashLessDialog().Show();
            return;
        }

        GameManager.Instance.PlayUpgradeSuccess();

        WorldMap.Unlock(mapSlice.name);
        // Calls Reset on components under m_Canvas, so other markers also update their lock and
        // price state.
        m_Canvas.BroadcastMessage("Reset");

        GameManager.Instance.LogEvent("MAP_UNLOCK", new Dictionary<string, string> { { "stage", mapSlice.name } });

        DateTime? deadline = PlayerPrefsExt.GetDate(Key.SIDEPANEL_UNLOCK_TIME);

        // The side panel deadline is stamped only once: the first unlock stores now plus
        // m_WaitingHoursForSidepanel (2 hours by default), and later unlocks keep it.
        if (deadline == null) 
        {
            DateTime now = GameManager.Instance.Now();
            PlayerPrefsExt.SetDate(Key.SIDEPANEL_UNLOCK_TIME, now.AddHours(m_WaitingHoursForSidepanel));
        }

        GameManager.Instance.Stage = mapSlice.name;
    }
}
