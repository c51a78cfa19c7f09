/*
 * Sizes the sidebar's scroll view to its visible stage rows and wires its two rewarded-ad buttons.
 * The collect button needs a finished ad; the panel then collapses, an effect plays, and when the
 * effect ends the idle cash of other stages is paid out doubled. The boost button doubles idle
 * income for m_BoostDuration seconds, but only shows an ad when no increase is running. Update
 * enables both buttons only when there is cash to collect.
 */
using UnityEngine;
using UnityEngine.UI;

public class SidebarController : MonoBehaviour
{
    public SidePanel m_SidePanel;
    public CollectButton m_CollectX2;
    public RewardedVideoButton m_BoostButton;
    public SidebarItemController[] m_Items;
    public LayoutElement m_ScorllView;

    private VerticalLayoutGroup m_LayoutGroup;

    [SerializeField]
    private int m_MaxItemsInView = 8;
    [SerializeField]
    private int m_BoostDuration = 600;

    void Reset()
    {
        int n = 0;

        foreach (SidebarItemController item in m_Items)
        {
            item.Reset();

            if(item.gameObject.activeSelf) {
                ++n;
            }
        }

        // The view grows with the active rows up to m_MaxItemsInView. For example, 3 rows give a
        // height of 330, and 10 rows are capped at 8, which gives 880.
        if (n >= m_MaxItemsInView) {
            n = m_MaxItemsInView;
        }

        float newHeight = n * 110;

        if(newHeight != m_ScorllView.minHeight) {
            m_ScorllView.preferredHeight = m_ScorllView.minHeight = newHeight;
            m_LayoutGroup.childControlHeight = true;
            m_LayoutGroup.childControlWidth = true;
            // Toggling the layout group off and on forces it to rebuild with the new heights.
            m_LayoutGroup.enabled = false;
            m_LayoutGroup.enabled = true;
        }
    }

	// Use this for initialization
	void Start()
    {
        m_LayoutGroup = GetComponent<VerticalLayoutGroup>();

        Reset();

        m_CollectX2.OnEffectFinish = () => {
            Collect(m_CollectX2, 2.0f);
        };

        m_CollectX2.GetComponent<RewardedVideoButton>().OnAdFinished = () => {
            m_SidePanel.Collapse();
            m_CollectX2.ShowCollectEffect();
        };

        m_BoostButton.OnAdFinished = () => {
            GameManager.Instance.SetIdleCashIncFactor(2, m_BoostDuration);
        };

        m_BoostButton.GetComponent<Button>().onClick.AddListener(() => 
        {
            Increasement inc = GameManager.Instance.GetIdleCashIncreasement();

            if (inc == null) {
                m_BoostButton.ShowRewardedViedo();
            } else {
                GameManager.Instance.Alert("watch_ads_alert");
            }
        });
    }

    void Collect(CollectButton button, float factor = 1)
    {
        double totalCash = Sum;

        // Nothing is paid when no other stage has cash. Otherwise, for example, a Sum of 150 with
        // factor 2 adds 300.
        if (totalCash <= 0) {
            return;
        }

        totalCash *= factor;

        foreach (SidebarItemController item in m_Items)
        {
            // The collect call runs for every row, including the current stage, although Sum
            // leaves that stage out of the payout.
            GameManager.Instance.CollectIdleCashForStage(item.StageName);
        }

        GameManager.Instance.AddCashWithoutInc(totalCash);
    }
    
    double Sum
    {
        get {
            double totalCash = 0;

            foreach (SidebarItemController item in m_Items)
            {
                // The stage being played is left out of the collectable total.
                if (item.StageName != GameManager.Instance.Stage) {
                    double cash;

                    GameManager.Instance.GetIdleCashForStage(item.StageName, out cash);
                    totalCash += cash;
                }
            }

            return totalCash;
        }
    }

	// Update is called once per frame
	void Update()
    {
        // This counts entries in the array, not active rows.
        bool state = Sum > 0 && m_Items.Length > 1;

        m_BoostButton.button.enabled = state;
        m_CollectX2.m_Button.enabled = state;
    }
}
