/*
 * Base class for upgrade menus that raise a model's level by 1, 10 or the largest count
 * `MaxBoostLevel` returns, picked with a three-position slider. `Show(model)` stores the model
 * through `Init`, which recomputes the selected level count in `OnValueChanged`. That method calls
 * the subclass's `UpdateUI` only when the count changes or a refresh is forced. The boost button
 * checks the model (missing, at max level, unaffordable), charges the cost, boosts and forces a
 * refresh. Any cash change also forces a refresh. `RewardOnBoost` routes a supercash reward
 * through the open boost menu's collect effect if one is current, or grants it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public abstract class BoostMenuController : MenuController
{

    [SerializeField]
    Text m_CashForBoost;

    [SerializeField]
    Button m_BoostButton;

    [SerializeField]
    private Slider m_ProgressBar;

    [SerializeField]
    private Slider m_Switch;

    [SerializeField]
    private string m_TitleKey;

    [SerializeField]
    private Text m_RewardDiamonds;
    [SerializeField]
    private Text m_ProgressBrief;

    static readonly string BOOST_LEVELS_KEY = "boost_for";
    static readonly string SECOND_KEY = "second";

    static readonly string REWARDS_KEY = "rewards_on_level";

    public static string PER_SECOND
    {
        get
        {
            return "/" + Unity.LocalizationManager.instance.GetLocalizedValue(SECOND_KEY);
        }
    }

    public Text m_Title;

    private CollectButton m_CollectButton;

    public BoostItemController[] m_Items;


    AudioSource m_AudioSource;

    protected Base m_Model;

    /// <summary>
    /// Starts at 1, the count of the slider's left position.
    /// </summary>
    protected int m_LevelsToBoost = 1;

    protected void Start()
    {
        m_AudioSource = GetComponent<AudioSource>();

        m_Switch.onValueChanged.RemoveAllListeners();

        // Slider moves are not forced, so dragging to the position already selected does not
        // redraw.
        m_Switch.onValueChanged.AddListener((float value) =>
        {
            OnValueChanged(value);
        });

        m_BoostButton.onClick.RemoveAllListeners();

        m_BoostButton.onClick.AddListener(() =>
        {
            // no data
            if (m_Model == null)
            {
                return;
            }

            if (m_Model.IsMaxLevel())
            {
                GameManager.Instance.Alert("alert_max_level");
                return;
            }

            // A count of 0 can come from `MaxBoostLevel` at the right position; it is treated like
            // a cash shortfall and opens the same dialog.
            if (m_LevelsToBoost == 0 ||
                !m_Model.CanBoost(m_LevelsToBoost))
            {
                // show cash less dialog
                CashLessDialog.CreateCashLessDialog().Show();
                return;
            }

            // The cost is read before `Boost` changes the model, so the charge matches the price
            // shown for the current level.
            double cash = m_Model.CashForBoost(m_LevelsToBoost);

            m_Model.Boost(m_LevelsToBoost);

            GameManager.Instance.PlayAudioSource(m_AudioSource.clip, 4f);

            GameManager.Instance.TotalCash -= cash;
            GameManager.Instance.UpdateIdleCashRate();

            // Forced refresh: the level count may be unchanged while the level and cash have
            // moved.
            OnValueChanged(m_Switch.value, true);
        });

        // Every cash change redraws, so the cost colour follows the player's current cash.
        GameManager.Instance.OnCashChanged += delegate
        {
            OnValueChanged(m_Switch.value, true);
        };
    }

    /// <summary>
    /// The model must be set before `OnValueChanged`, because subclasses cast `m_Model` inside
    /// `UpdateUI`.
    /// </summary>
    protected void Init(Base model)
    {
        m_Model = model;

        OnValueChanged(m_Switch.value, true);
    }

    protected abstract void UpdateUI();

    protected virtual void SetTitle()
    {
        string str = Unity.LocalizationManager.instance.GetLocalizedValue(m_TitleKey);

        // The localized title fills its "{0}" placeholder with the current level.
        m_Title.text = str.Replace("{0}", m_Model.level.ToString());
    }

    protected void SetBoostLevel(int levels)
    {
        bool canBoost = m_Model.CanBoost(levels);

        string str = Unity.LocalizationManager.instance.GetLocalizedValue(BOOST_LEVELS_KEY);

        m_BoostButton.GetComponentInChildren<Text>().text = str.Replace("{0}", levels.ToString());

        // At max level with no boost possible the cost label is blanked; otherwise the cost is
        // shown, white if affordable and red if not.
        if (!canBoost && m_Model.IsMaxLevel())
        {
            m_CashForBoost.text = string.Empty;
        }
        else
        {
            m_CashForBoost.text = CashUtil.CashToString(m_Model.CashForBoost(levels));
            m_CashForBoost.color = canBoost ? Color.white : ColorUtil.red;
        }
    }

    protected void SetProgress()
    {
        if (!m_Model.IsMaxLevel())
        {
            // Fraction of the way between reward milestones; `1f` forces float division. Example:
            // previous 10, next 25, level 16 gives 6/15 = 0.4.
            m_ProgressBar.value = (m_Model.level - m_Model.preLevelForRewards) * 
                1f / (m_Model.nextLevelForRewards - m_Model.preLevelForRewards);

            // This key uses a "{}" placeholder, not "{0}".
            m_ProgressBrief.text = Unity.LocalizationManager.instance.GetLocalizedValue(REWARDS_KEY).Replace
                ("{}", m_Model.nextLevelForRewards.ToString());

            m_RewardDiamonds.text = "+" + m_Model.GetRewardsNumber();
        }
        else
        {
            m_ProgressBar.value = 1f;
            m_RewardDiamonds.text = string.Empty;
            m_ProgressBrief.text = Unity.LocalizationManager.instance.GetLocalizedValue("alert_max_level");
        }
        
    }

    /// <summary>
    /// Compares floats exactly, so it expects the slider to rest at exactly 0, 0.5 or 1, as
    /// `CustomSlider` snaps it. Any other value leaves the current selection unchanged.
    /// </summary>
    private void OnValueChanged(float value, bool invalid = false)
    {
        int levels = 0;

        // set levels
        if (value == 0.5f)
        {
            // middle
            levels = 10;
        }
        else if (value == 1f)
        {
            // right
            levels = m_Model.MaxBoostLevel();
        } else if (value == 0f)
        {
            // left
            levels = 1;
        } else
        {
            return;
        }

        // `invalid` true forces `UpdateUI` even when the count is unchanged.
        if (levels == m_LevelsToBoost && !invalid)
        {
            return;
        }

        m_LevelsToBoost = levels;

        UpdateUI();
    }

    /// <summary>
    /// A null model is ignored and the menu stays closed. The guide appears half a second later
    /// through `Invoke`, which looks the method up by name.
    /// </summary>
    public void Show(Base model, bool guide = false)
    {
        if (model != null)
        {
            Init(model);
            Show();

            if (guide)
            {
                Invoke("ShowGuide", 0.5f);
            }
        }
    }

    void ShowGuide()
    {
        GuideHelper.instance.Show(new GuideItem(m_BoostButton));
    }

    /// <summary>
    /// With no boost menu current, the supercash is added at once and no effect plays.
    /// </summary>
    public static void RewardOnBoost(int supercash)
    {
        var boost = MenuController.Current as BoostMenuController;
        if (boost == null)
        {
            GameManager.Instance.AddSuperCash(supercash);
        } else
        {
            boost.RewardAndShowEffect(supercash);
        }
    }

    /// <summary>
    /// The collect button is found once, including inactive children, then cached. Each call
    /// replaces `OnEffectFinish`, so supercash is credited when the effect ends.
    /// </summary>
    void RewardAndShowEffect(int supercash)
    {
        if (m_CollectButton == null)
        {
            m_CollectButton = GetComponentInChildren<CollectButton>(true);
        }

        m_CollectButton.OnEffectFinish = delegate {
            GameManager.Instance.AddSuperCash(supercash);
        };

        m_CollectButton.ShowCollectEffect();
    }
}
