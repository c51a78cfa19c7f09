/*
 * Plays the reward-collection effect: it picks the top-bar cash or diamond icon as the destination
 * and runs a coroutine around the inherited RewardEffection.ShowEffection. The public overloads
 * feed the AnimateCashIcon coroutine. The coroutine disables the CollectButton, starts the flying
 * icons and a sound, and waits. It then pulses the destination icon and calls the button's
 * OnEffectFinish before enabling the button again. Only one instance is kept, reachable through
 * the static instance field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectionManager : RewardEffection
{
    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static EffectionManager instance;

    [SerializeField]
    private AudioClip[] m_AudioClips;
    [SerializeField]
    private GameObject[] m_TopCashIcons;
    [SerializeField]
    private GameObject[] m_TopDiamondIcons;

    Vector3 m_Position;

    [SerializeField]
    float m_Speed = 15;
    [SerializeField]
    float m_Range = 0.15f;
    [SerializeField]
    int m_Count = 30;

    void Awake () {
		if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
	}

    void Start()
    {
        m_Position = transform.localPosition;
    }

    /// <summary>
    /// Uses the Inspector values m_Speed, m_Range and m_Count, which default to 15, 0.15 and 30.
    /// </summary>
    public void ShowEffection(CollectButton button, Transform startMark, Transform endMark, bool isCoin = true, GameObject template = null)
    {
        ShowEffection(button, startMark, endMark, isCoin, template, m_Speed, m_Range, m_Count);
    }

    public void ShowEffection(CollectButton button, Transform startMark, Transform endMark, bool isCoin, GameObject template, float speed, float range, int count)
    {
        // The endMark passed in is replaced whenever the chosen icon is non-null. Element 1 of
        // each array is used while the world map is open and element 0 otherwise, so each array
        // needs at least two entries.
        GameObject topRewardIcon = null;
        if (isCoin)
        {
            topRewardIcon = GameManager.Instance.IsWorldMapOpened() ? m_TopCashIcons[1] : m_TopCashIcons[0];
        }
        else
        {
            topRewardIcon = GameManager.Instance.IsWorldMapOpened() ? m_TopDiamondIcons[1] : m_TopDiamondIcons[0];
        }
        if (topRewardIcon != null)
        {
            endMark = topRewardIcon.transform;
        }

        StartCoroutine(AnimateCashIcon(button, startMark, endMark, isCoin, template, speed, range, count));
    }

    private IEnumerator AnimateCashIcon(CollectButton button, Transform startMark, Transform endMark, bool isCoin, GameObject template, float speed, float range, int count)
    {
        // The button stays disabled for the whole sequence, about 1.8 s (1 s wait plus 4 × 0.2 s
        // pulses), and is enabled again only at the end.
        button.enabled = false;

        ShowEffection(startMark, endMark, template, speed, range, count);

        if (isCoin)
        {
            GameManager.Instance.PlayAudioSource(m_AudioClips[0], 2);
        }
        else
        {
            // m_AudioClips needs at least two clips: index 0 for cash and index 1 for diamonds.
            GameManager.Instance.PlayAudioSource(m_AudioClips[1], 4);
        }

        yield return new WaitForSeconds(1.0f);

        // Each pass scales the destination icon up by 1.4 and back down after 0.1 s. Multiplying
        // and then dividing returns the icon to its original scale after each of the 4 passes.
        for (int i = 0; i < 4; i++)
        {
            endMark.localScale *= 1.4f;
            yield return new WaitForSeconds(0.1f);
            endMark.localScale /= 1.4f;
            yield return new WaitForSeconds(0.1f);
        }

        if (button.OnEffectFinish != null)
        {
            button.OnEffectFinish();
        }

        button.enabled = true;
    }
}
