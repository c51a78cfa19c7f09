/*
 * Plays a battery charging animation. It uses themed sprites when the current theme gives a path
 * for every key, and otherwise falls back to the Animator's Charge parameter. Start picks the mode
 * once, and Play and Stop then drive that mode.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (SpriteRenderer))]
public class BatteryAnimation : MonoBehaviour {
    [SerializeField]
    string[] m_SpriteKeys;
    [SerializeField]
    float m_Time = 0.1f;

    SpriteRenderer m_SpriteRenderer;
    Animator m_Animator;
    Sprite[] m_Sprites;
    WaitForSeconds m_WaitTime;

	void Start () {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_Animator = GetComponent<Animator>();
        m_Sprites = new Sprite[m_SpriteKeys.Length];
        for (int i = 0; i < m_SpriteKeys.Length; ++i) {
            string path = ThemeManager.instance.GetThemeConstumeData(m_SpriteKeys[i]);
            // A single missing key drops all the themed sprites, so the Animator handles both Play
            // and Stop from then on.
            if (path == null) {
                m_Sprites = null;
                m_Animator.enabled = true;
                return;
            }
            m_Sprites[i] = Resources.Load<Sprite>(path);
        }

        m_Animator.enabled = false;
        m_WaitTime = new WaitForSeconds(m_Time);
        m_SpriteRenderer.sprite = m_Sprites[0];
	}

	public void Play() {
        if (m_Animator.enabled) {
            m_Animator.SetBool("Charge", true);
            return;
        }
        // Stopping first keeps a second Play from running two loops that fight over the sprite.
        StopAllCoroutines();
        StartCoroutine(PlayAnimation());
	}

    public void Stop() {
        if (m_Animator.enabled) {
            m_Animator.SetBool("Charge", false);
            return;
        }
        StopAllCoroutines();
        m_SpriteRenderer.sprite = m_Sprites[0];
    }

    IEnumerator PlayAnimation() {
        for (int i = 0; ; ++i) {
            // Loops until stopped and wraps the index: with three sprites and 0.1 s it shows 0, 1,
            // 2, 0 and so on, one every tenth of a second.
            m_SpriteRenderer.sprite = m_Sprites[i % m_Sprites.Length];
            yield return m_WaitTime;
        }
    }
}
