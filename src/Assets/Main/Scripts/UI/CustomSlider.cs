/*
 * Snaps a slider each frame to one of three positions: below 0.4 goes to 0, above 0.9 goes to 1,
 * and anything else goes to 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class CustomSlider : MonoBehaviour
{
    Slider m_Slider;
	// Use this for initialization
	void Start ()
    {
        m_Slider = GetComponent<Slider>();
	}

    /// <summary>
    /// Runs in `LateUpdate`, after input has moved the slider that frame; for example 0.85 snaps to
    /// 0.5 and 0.95 to 1.
    /// </summary>
    void LateUpdate ()
    {
        float value = m_Slider.value;
        if (value < 0.4f)
        {
            m_Slider.value = 0f;
        } else if (value > 0.9f)
        {
            m_Slider.value = 1f;
        } else
        {
            m_Slider.value = 0.5f;
        }
    }
}
