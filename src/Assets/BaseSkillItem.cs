/*
 * Drives one skill's button from that skill's state. Update polls the skill every frame and picks
 * locked, frozen, running or ready in that priority, and SetState swaps the caption, sprite and
 * click handler only on a change while refreshing the countdown on every call. The skill is looked
 * up per land, so the item follows whichever land is current.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity;
using UnityEngine.Events;

public class BaseSkillItem : MonoBehaviour
{
    /// <summary>
    /// ILL is only the starting value from Awake, so the first real state always counts as a
    /// change.
    /// </summary>
    protected enum State
    {
        ILL = -1,
        LOCKED,//未学会
        READY,//可以点击使用
        USING,//正在使用中
        FROZEN,//冷却阶段不可以点击使用
    }
    [SerializeField]
    protected int m_Id;
    [SerializeField]
    protected Text m_Title;
    [SerializeField]
    protected Text m_Brief;
    [SerializeField]
    protected Button m_Button;
    /// <summary>
    /// Indexed by SetState: 0 for locked, 1 for ready or frozen, 2 for running.
    /// </summary>
    [SerializeField]
    protected Sprite[] m_ButtonSkins;
    [SerializeField]
    protected AudioClip m_AudioClip;
    protected Skill m_Skill;
    protected State m_State;
    protected State state
    {       
        set { SetState(value); }
        get { return m_State; }
    }

    void Awake()
    {
        m_State = State.ILL;
    }
    void SetButton(string key, int spriteId, UnityAction call)
    {
        Text text = m_Button.GetComponentInChildren<Text>();
        text.text = Unity.LocalizationManager.instance.GetLocalizedValue(key);
        text.color = Color.white;
        m_Button.GetComponent<Image>().sprite = m_ButtonSkins[spriteId];
        m_Button.onClick.AddListener(call);
    }
    void ShowCountingDown(string key, long seconds, Color color, bool enableEffect = true)
    {
        Text text = m_Button.GetComponentInChildren<Text>();
        text.text = Unity.LocalizationManager.instance.GetLocalizedValue(key) + ": " + AbstractCashBoard.TimeToString(seconds);
        text.color = color;
    }
    protected void SetState(State state)
    {
        if (state != m_State)
        {
            // Old listeners are cleared first so a click runs only the current state's action.
            m_Button.onClick.RemoveAllListeners();
            switch (state)
            {
                case State.LOCKED:
                    SetButton("not_learn", 0, () =>
                    {
                        GameManager.Instance.Alert("alert_skill_not_learn");
                    });
                    break;
                case State.READY:
                    SetButton("enable_skill", 1, () =>
                    {
                        GameManager.Instance.PlayAudioSource(m_AudioClip, 1f);
                        m_Skill.Run();
                    });
                    break;
                case State.FROZEN:
                    SetButton("frozen", 1, () =>
                    {
                        GameManager.Instance.Alert("alert_skill_frozen");
                    });
                    break;
                // USING lands here and gets the third sprite plus an alert instead of running the
                // skill again.
                default:
                    SetButton("skill_enabled", 2, () =>
                    {
                        GameManager.Instance.Alert("alert_skill_enabled");
                    });
                    break;
            }
        }

        // Runs on every call, not only on a change, so the remaining time ticks each frame.
        if(state == State.FROZEN)
            ShowCountingDown("frozen", m_Skill.remain_frozen, ColorUtil.red, false);
        else if(state == State.USING)
            ShowCountingDown("skill_enabled", m_Skill.remain_time, Color.white);

        m_State = state;
    }

    void OnEnable()
    {
        if(SkillsManager.instance!=null)
            m_Skill = SkillsManager.instance.GetSkill(5 * GameManager.Instance.GetLandID() + m_Id);
        if (m_Skill != null)
        {
            m_Title.text = m_Skill.GetTitle();
            m_Brief.text = m_Skill.GetBrief();
            // Sets the button at once rather than waiting for the first frame.
            Update();
        }
    }

    void Update()
    {
        if (SkillsManager.instance != null)
            m_Skill = SkillsManager.instance.GetSkill(5 * GameManager.Instance.GetLandID() + m_Id);
        if (m_Skill == null)
            return;
        // Order matters: a frozen skill shows as frozen even if isRunning is also true.
        if (!m_Skill.isLearned())
        {
            state = State.LOCKED;
        }
        else if (m_Skill.isFrozen())
        {
            state = State.FROZEN;
        }
        else if (m_Skill.isRunning())
        {
            state = State.USING;
        }
        else
        {
            state = State.READY;
        }
    }
}
