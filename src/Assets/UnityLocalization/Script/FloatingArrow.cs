/*
 * Bobs a UI element up and down around its starting local position along a sine wave over game
 * time, with the swing size scaled by the element's own rect height.
 */
using UnityEngine;

[RequireComponent(typeof (RectTransform))]
public class FloatingArrow : MonoBehaviour
{
    public float m_FloatingStrength = 0.1f;
    public float m_SpeedFactor = 2.0f;
    public bool m_IsGuideArrow = true;

    private Vector3 m_OriginPosition;
    private float m_Strength;

    void Start()
    {
        m_OriginPosition = transform.localPosition;
        RectTransform rectTransform = GetComponent<RectTransform>();
        // The amplitude is a fraction of the rect height, so 0.1 on a 200-unit tall rect gives a
        // swing of 20 units either way.
        m_Strength = m_FloatingStrength * rectTransform.rect.height;
    }

    void Update()
    {
        Vector3 pos = m_OriginPosition;
        pos.y += Mathf.Sin(Time.time * m_SpeedFactor) * m_Strength;
        transform.localPosition = pos;
    }
}
