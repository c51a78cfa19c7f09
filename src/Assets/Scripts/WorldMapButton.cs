/*
 * Watches total cash until it reaches the unlock cost of world map entry 1, then shows the new-map
 * guide. It does this only while the GUIDE_NEW_BUILDING flag is unset; otherwise the component
 * disables itself.
 */
using UnityEngine;

public class WorldMapButton : MonoBehaviour
{
    double m_CashToUnlock;

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefsExt.GetBool(Key.GUIDE_NEW_BUILDING))
        {
            GameManager.Instance.OnCashChanged += OnCashChanged;
            m_CashToUnlock = WorldMap.Load()[1].unlockCash;
        }
        else
        {
            enabled = false;
        }
    }

    private void OnCashChanged()
    {
        if (GameManager.Instance.TotalCash >= m_CashToUnlock)
        {
            // Unsubscribes before showing, so the guide fires at most once per run.
            GameManager.Instance.OnCashChanged -= OnCashChanged;
            GameManager.Instance.ShowGuideForNewMap();
        }
    }
}
