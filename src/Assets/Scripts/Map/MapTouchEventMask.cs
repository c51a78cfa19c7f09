/*
 * Turns off the referenced MapTouchEventMonitor while this object is enabled and turns it back on
 * when it is disabled.
 */
using UnityEngine;

public class MapTouchEventMask : MonoBehaviour
{
    [SerializeField]
    MapTouchEventMonitor m_EventMonitor;

    void OnEnable()
    {
        if (m_EventMonitor != null) {
            m_EventMonitor.enabled = false;
        }
    }

    void OnDisable()
    {
        if (m_EventMonitor != null) {
            m_EventMonitor.enabled = true;
        }
    }
}
