/*
 * Runs a seven-slot daily reward panel whose progress lives in player prefs: REWARDDAYS counts
 * claimed slots and REWARDDATE stores the last claim time. Check decides from elapsed time whether
 * a reward is due and resets the streak after two days. Show opens or hides the panel from that
 * result. A click on the reward button marks the slot and plays the collect effect, credits the
 * diamonds when the effect ends, and advances and saves the counter and date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewards : MonoBehaviour
{
	[SerializeField]
	GameObject[] m_Rewards;

	[SerializeField]
	Button m_RewardButton;

	[SerializeField]
	Button m_HUDButton;

	AudioSource m_AudioSource;

    int m_CurrentID;

	[HideInInspector]
	public bool m_IsGuiding;

    /// <summary>
    /// Diamond amount per day slot, indexed by the same i as m_Rewards, so the panel must not hold
    /// more slots than this table has entries.
    /// </summary>
    static readonly int[] DAILY_REWARDS = new int[] { 20, 50, 20, 20, 20, 50, 100 };

    const int HOURS_TO_CLEAR_REWARD = 24;

    void InitReward(int i, bool disabled = true)
    {
		var r = m_Rewards[i];
        var cash = r.transform.Find("Cash").GetComponent<Text>();
        cash.text = DAILY_REWARDS[i].ToString();
        var mask = r.transform.Find("Mask");
        // disabled shows the mask, marking a slot as claimed; the default marks the slot being
        // claimed now.
        mask.gameObject.SetActive(disabled);
        var outline = r.transform.Find("outline");
		if (outline != null) 
		    outline.gameObject.SetActive(i == m_CurrentID);
    }

	void Start()
	{
		m_AudioSource = GetComponent<AudioSource>();

		m_CurrentID = PlayerPrefsExt.GetInt(Key.REWARDDAYS);
		for (var i = 0; i < m_Rewards.Length; i++)
		{
		    // Slots below the saved count are masked as claimed, e.g. a count of 3 masks slots 0
		    // to 2.
		    InitReward(i, i < m_CurrentID);
		}
		// The wrap happens only after masking, so a finished week still renders fully masked
		// before counting restarts at slot 0.
		if (m_CurrentID >= m_Rewards.Length)
		    m_CurrentID = 0;

		m_RewardButton.onClick.AddListener(delegate
        {
            InitReward(m_CurrentID);
		    m_HUDButton.gameObject.SetActive(false);

            // Read before m_CurrentID is incremented below, so the callback credits the slot
            // actually claimed.
            int diamonds = DAILY_REWARDS[m_CurrentID];
            var collectButton = m_RewardButton.GetComponent<CollectButton>();
            // Diamonds are credited only when CollectButton reports its effect finished, not at
            // click time.
            collectButton.OnEffectFinish = () => {
                GameManager.Instance.AddSuperCash(diamonds);
                if (m_IsGuiding)
                {
                    m_IsGuiding = false;
                    GameManager.Instance.ShowGuideForLuckyWheel();
                }
            };
		    GameManager.Instance.PlayAudioSource(m_AudioSource, 1, false);
            collectButton.ShowCollectEffect();
			gameObject.SetActive(false);
			m_CurrentID++;

            PlayerPrefsExt.SetInt(Key.REWARDDAYS, m_CurrentID);

			UpdateRewardDate();
		});
	}

    void UpdateRewardDate()
    {
		var now = GameManager.Instance.Now();
		PlayerPrefsExt.SetString(Key.REWARDDATE, now.ToString());
    }

    public bool Check()
    {
        m_HUDButton.gameObject.SetActive(false);

		if (m_CurrentID == m_Rewards.Length)
			m_CurrentID = 0;

		// Last claim time, falling back to the quit time for a player who has never claimed.
		var previous = PlayerPrefsExt.GetString(Key.REWARDDATE);
		if (String.IsNullOrEmpty(previous))
			previous = PlayerPrefsExt.GetString(Key.QUITTIME);
		
		if (String.IsNullOrEmpty(previous))
		{
			// During the tutorial a missing date is replaced by now, so the panel still opens.
			if (m_IsGuiding)
				previous = GameManager.Instance.Now().ToString();
			else
				return false;
		}
		else
		{
            PlayerPrefs.SetString(Key.REWARDDATE, previous);
		}

        if (m_IsGuiding)
        {
            m_HUDButton.gameObject.SetActive(true);
            return true;
        }

		// Example: a claim 30 hours ago gives Days 1, so the reward is offered; 50 hours gives
		// Days 2, which deletes the saved count and date and detaches the click handler.
		var dt = GameManager.Instance.GetDate(DateTime.Parse(previous));
		var span = GameManager.Instance.Now().Subtract(dt);
		if (span.Days >= 1 || span.Hours >= HOURS_TO_CLEAR_REWARD)
		{
			if (span.Days >= 2 || span.Hours >= HOURS_TO_CLEAR_REWARD*2)
			{
				PlayerPrefsExt.DeleteKey(Key.REWARDDAYS);
				PlayerPrefsExt.DeleteKey(Key.REWARDDATE);
				m_RewardButton.onClick.RemoveAllListeners();

				return false;
			}

            m_HUDButton.gameObject.SetActive(true);
			return true;
		}
		return false;
	}

	public void Show()
	{
		var showed = Check();

		if (showed && !gameObject.activeSelf)
		{
            Debug.LogWarning("[DialyRewards] showed!");
			gameObject.SetActive(true);
			if (m_IsGuiding)
			{
				// The guide is delayed by half a second through a name-based Invoke.
				Invoke("ShowGuide", 0.5f);
			}
		}
		else if (!showed)
		{
            Debug.LogWarning("[DialyRewards] failed!");

            gameObject.SetActive(false);
		}
	}

	void ShowGuide()
	{
        GuideHelper.instance.Show(new GuideItem(m_RewardButton, null, new List<System.Type>{ typeof(CollectButton) }));
	}
}
