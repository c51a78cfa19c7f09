/*
 * Level-label button for a boostable model that opens the boost menu when clicked. Setting `Model`
 * refreshes the label and the floating arrow. `Start` runs its setup once: it subscribes
 * `UpdateUI` to cash changes and wires the click. If the stage setting for boost buttons is off,
 * it registers the object in `m_BoostButtons` and hides it. Later enables hide it again while that
 * setting is off, otherwise they refresh it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonBoostLevel : MonoBehaviour
{
    [SerializeField]
    bool m_Guide = false;

    Base m_Model;

    [HideInInspector]
    public Base Model
    {
        get
        {
            return m_Model;
        }
        set
        {
            m_Model = value;
            UpdateUI();
        }
    }

    Button m_Button;
    Text m_Text;
    FloatingArrow m_FloatingArrow;
    public BoostMenuController m_BoostMenu;

    bool m_Initialized;

    void OnEnable()
    {
        // Unity calls `OnEnable` before `Start`, so the first enable skips this check and `Start`
        // handles hiding.
        if (m_Initialized &&
            !PlayerPrefsExt.For(GameManager.Instance.Stage).GetBool(Key.SHOW_BOOSTBTNS))
        {
            gameObject.SetActive(false);
            return;
        }


        if (m_Model != null)
        {
            UpdateUI();
        }
    }

	void Start ()
    {

        if (m_Initialized)
        {
            return;
        }

        m_Button = GetComponent<Button>();
        m_Text = GetComponentInChildren<Text>();
        m_FloatingArrow = GetComponentInChildren<FloatingArrow>();

        UpdateUI();

        GameManager.Instance.OnCashChanged += UpdateUI;

        m_Button.onClick.AddListener(delegate {

            if (m_BoostMenu != null)
            {
                // The guide is offered only outside global guide mode, for buttons flagged
                // `m_Guide`, when the model can boost one level and is still at level 1.
                bool guide = !GameManager.Instance.IsGuidingMode() && m_Guide &&
                    Model.CanBoost(1) && Model.level == 1;

                m_BoostMenu.Show(Model, guide);
            }
        });

		if (!PlayerPrefsExt.For(GameManager.Instance.Stage).GetBool(Key.SHOW_BOOSTBTNS)) 
		{
			GameManager.Instance.m_BoostButtons.Add (gameObject);
			gameObject.SetActive (false);
		}
        m_Initialized = true;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// `m_Text` and `m_FloatingArrow` are null until `Start`, so a `Model` assignment before then
    /// updates nothing. With no model the label shows level 1.
    /// </summary>
    void UpdateUI()
    {
        if (m_Text != null)
        {
            if (Model == null)
            {
                m_Text.text = string.Format(Unity.LocalizationManager.instance.GetLocalizedValue("level_x"), 1);
            }
            else
            {
                m_Text.text = string.Format(Unity.LocalizationManager.instance.GetLocalizedValue("level_x"), Model.level.ToString());
            }
        }

        if (m_FloatingArrow != null)
        {
            if (Model == null)
            {
                m_FloatingArrow.gameObject.SetActive(false);
            } else
            {
                bool isShown = Model.CanBoost(1);
                m_FloatingArrow.gameObject.SetActive(isShown);

                // Same conditions as the click guide. When they hold, boost buttons are revealed,
                // the view scrolls, and guide05 highlights this button.
                if (!GameManager.Instance.IsGuidingMode() &&
                    m_Guide && 
                    isShown && 
                    Model.level == 1)
                {
                    GameManager.Instance.ShowBoostButtons();
                    GameManager.Instance.ScrollDown2();
                    GuideHelper.instance.Show(new GuideItem(gameObject, "guide05", m_Button, new System.Collections.Generic.List<System.Type>() { typeof(ButtonBoostLevel) }, true));
                }
            }
        }
    }
}
