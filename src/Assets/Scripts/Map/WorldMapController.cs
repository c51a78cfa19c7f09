/*
 * Runs the world map screen and a stack of overlay layers. Enabling the map hides the main top
 * panel, pops any leftover layer, then shows a layer queued with AddLayerToShow. Disabling it pops
 * a layer and restores the top panel. AddLayer pushes a layer and hides the side panel and map
 * touches. RemoveLayer dismisses the top layer and brings both back once the stack is empty.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using System;

public class WorldMapController : MonoBehaviour
{
    [SerializeField]
    private Button m_Close;

    [SerializeField]
    private SidePanel m_SidePanel;

    [SerializeField]
    private GameObject m_MainTopPanel;
    
    [SerializeField]
    private ScrollRect m_ScrollRect;

    private AbstractLayer m_LayerToShow;
    private List<AbstractLayer> m_Layers = new List<AbstractLayer>();

    MapTouchEventMonitor m_TouchEventMonitor
    {
        get {
            return GetComponent<MapTouchEventMonitor>();
        }
    }

    void Start()
    {
        m_Close.onClick.AddListener(() =>
        {
            // RemoveLayer returns false when no layer is open or when the top layer's Dismiss
            // returns false, and in both cases the map closes.
            if (!RemoveLayer())
            {
                gameObject.SetActive(false);
            }
        });
    }

    private void OnEnable()
    {
        m_MainTopPanel.SetActive(false);
        m_SidePanel.CheckActive();

        RemoveLayer();
        
        if (m_LayerToShow != null)
        {
            AddLayer(m_LayerToShow);

            // Cleared so the queued layer is shown only on this enable.
            m_LayerToShow = null;
        }
    }

    private void OnDisable()
    {
        // Failures while tearing down are only logged with their stack trace.
        try
        {
            RemoveLayer();

            m_MainTopPanel.SetActive(true);
            m_SidePanel.gameObject.SetActive(false);
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace);
        }
    }

    public void AddLayerToShow(AbstractLayer layer)
    {
        m_LayerToShow = layer;
    }

    public void AddLayer(AbstractLayer layer) {
        layer.gameObject.SetActive(true);
        m_Layers.Add(layer);
        m_SidePanel.gameObject.SetActive(false);
        m_TouchEventMonitor.enabled = false;
    }

    public Boolean RemoveLayer(){
        if (m_Layers != null && m_Layers.Count > 0) {
            Boolean processed = true;
            AbstractLayer target = m_Layers[m_Layers.Count - 1];

            if (target != null)
            {
                processed = target.Dismiss();
            }

            // The layer leaves the stack even when Dismiss returned false.
            m_Layers.Remove(target);

            if (m_Layers.Count == 0) {
                m_SidePanel.gameObject.SetActive(true);
                m_TouchEventMonitor.enabled = true;
            }

            return processed;
        }

        return false;
    }

    /// <summary>
    /// A horizontal position of 0 is the left edge, 1 the right and 0.5 the centre.
    /// </summary>
    public void ScrollToLeft()
    {
        m_ScrollRect.horizontalNormalizedPosition = 0;
    }

    public void ScrollToRight()
    {
        m_ScrollRect.horizontalNormalizedPosition = 1;
    }

    public void ScrollToCenter()
    {
        m_ScrollRect.horizontalNormalizedPosition = 0.5f;
    }
}
