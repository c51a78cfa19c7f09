/*
 * Binds a laboratory skill to a button. Reset sets interactivity from the unlock state, shows the
 * level when above zero, and routes clicks to the controller's SetAsCurrent. SetAsCurrent toggles
 * the highlight animation.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SkillButton : MonoBehaviour {
    [System.NonSerialized] public Skill m_Skill;

    public Button m_Button {
        get { return GetComponent<Button>(); }
    }
    public Text m_Text {
        get { return GetComponentInChildren<Text>(); }
    }
    public Sprite m_Icon {
        get { return GetComponent<Image>().sprite; }
    }

    public void Reset(LaboratoryController controller, Skill skill) {
        m_Skill = skill;
        m_Button.interactable = skill.unlocked;
        m_Text.text = skill.level > 0 ? skill.level.ToString() : string.Empty;
        SetAsCurrent(false);
        // Clearing listeners first keeps repeated Resets from stacking click handlers.
        m_Button.onClick.RemoveAllListeners();
        m_Button.onClick.AddListener(() => {
            controller.SetAsCurrent(this);
        });

    }

    public void SetAsCurrent(bool isCurrent = true) {
        GetComponent<Animator>().SetBool("Play", isCurrent);
    }
}
