/*
 * Guides the player to the autowork skill. While not in autowork mode it watches cash, and once
 * the total reaches the autowork cost it shows guide06 on this button. After that guide shows, it
 * stops watching, reveals the bottom bar's IAP and store buttons, and saves a guide flag. The next
 * click, outside guide mode, opens the skill menu and runs a chain: after 0.5 s it highlights the
 * learning button, and 0.5 s after that is clicked it highlights the boost button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

class ButtonSkill : MonoBehaviour
{
    [SerializeField]
    MenuController m_SkillMenu;

    [SerializeField]
    Button m_LearningButton;

    Button m_Button;

    [SerializeField]
    Button m_BoostButton;

    bool m_IsGuiding = false;

    void Start()
    {
        m_Button = GetComponent<Button>();

        // The skill menu always opens; the guide chain runs only once because `m_IsGuiding` is
        // cleared first.
        m_Button.onClick.AddListener(delegate {

            m_SkillMenu.Show();

            if (m_IsGuiding && !GameManager.Instance.IsGuidingMode())
            {
                m_IsGuiding = false;

                if (!SkillsManager.instance.IsAutoworkMode())
                {
                    Invoke("ShowGuide", 0.5f);
                }
            }

        });

        // In autowork mode there is nothing to guide, so cash is never watched.
        if (!SkillsManager.instance.IsAutoworkMode())
        {
            GameManager.Instance.OnCashChanged += OnCashChanged;
        }
    }

    void ShowGuide()
    {

        // The listener is removed in `OnLearnClicked`, so one learning click advances the chain
        // only once.
        m_LearningButton.onClick.AddListener(OnLearnClicked);

        GuideHelper.instance.Show(new GuideItem(m_LearningButton));
    }

    void OnLearnClicked()
    {
        m_LearningButton.onClick.RemoveListener(OnLearnClicked);

        Invoke("ShowGuide2", 0.5f);
    }

    void ShowGuide2()
    {
        GuideHelper.instance.Show(new GuideItem(m_BoostButton));
    }

    void OnCashChanged()
    {
        // Reaching autowork mode ends the guide and unsubscribes.
        if (SkillsManager.instance.IsAutoworkMode())
        {
            m_IsGuiding = false;
            GameManager.Instance.OnCashChanged -= OnCashChanged;
            return;
        }

        if (GameManager.Instance.IsGuidingMode())
        {
            return;
        }

        if (GameManager.Instance.TotalCash >= SkillsManager.instance.CashForAutowork())
        {
            m_IsGuiding = true;

            // The active state is remembered so a refused guide can restore the button's
            // visibility.
            bool activeSelf = m_Button.gameObject.activeSelf;

            m_Button.gameObject.SetActive(true);

            // `Show` reports whether the guide appeared. If it did not, the subscription stays and
            // the next cash change tries again.
            bool isShown = GuideHelper.instance.Show(new GuideItem(m_Button, "guide06", new System.Collections.Generic.List<System.Type>() { typeof(ButtonSkill) }, false));

            if (isShown)
            {
                GameManager.Instance.OnCashChanged -= OnCashChanged;
                GameManager.Instance.BottomBar.ShowButton(BottomBarController.BTN_IAP);
                GameManager.Instance.BottomBar.ShowButton(BottomBarController.BTN_STORE);

                PlayerPrefsExt.SetBool (Key.GUIDE_LEARN_SKILLS, true);
            } else
            {
                m_IsGuiding = false;
                m_Button.gameObject.SetActive(activeSelf);
            }

            
        }
    }
}
