/*
 * Enlarges a button by `m_ScaleFactor` while pressed and restores its rest scale on release. It
 * can also play a click sound through `GameManager`.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class ButtonClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Vector3 m_Scale = Vector3.one;

    [SerializeField]
    AudioClip m_AudioClip;

    public float m_ScaleFactor = 1.2f;

    // Use this for initialization
    void Start()
    {
        // The rest scale is captured once, so a scale set elsewhere later is overwritten on the
        // next release.
        m_Scale = transform.localScale;

        if (m_PlayAudioOnClick)
        {
            GetComponent<Button>().onClick.AddListener(PlayAudio);
        }
    }

    public bool m_IsConfigButton = true;

    [SerializeField]
    bool m_PlayAudioOnClick = true;

    public void PlayAudio()
    {
        // With no clip assigned, click handling falls back to `GameManager` with the config flag.
        if (m_AudioClip == null)
        {
            GameManager.Instance.OnButtonClicked(m_IsConfigButton);
        } else
        {
            GameManager.Instance.PlayAudioSource(m_AudioClip, 1f);
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // For example, rest scale 1 with factor 1.2 gives 1.2 while pressed.
        transform.localScale = m_ScaleFactor * m_Scale;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = m_Scale;
    }

    
}
