/*
 * Drives a skill-upgrade panel. Each time it is enabled, it reloads the skills, binds three rows
 * of five SkillButtons to skills 0–4, 5–9 and 10–14, picks a selection and rewires the two buy
 * buttons. SetAsCurrent fills in the icon, prices and description. A purchase passes
 * CheckBeforeUnlock, deducts cash or supercash, then Promote raises the level and may unlock the
 * next skill. UpdateTextColor, hooked to cash changes, tints unaffordable prices red.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LaboratoryController : AbstractLayer {

	[SerializeField] private SkillButton[] m_CountrySkills;
	[SerializeField] private SkillButton[] m_CitySkills;
	[SerializeField] private SkillButton[] m_FutureSkills;

	[SerializeField] private Button m_CashButton;
	[SerializeField] private Button m_SupercashButton;
	[SerializeField] private Text m_CashAmount;
	[SerializeField] private Text m_SupercashAmount;

	[SerializeField] private Image m_Icon;
	[SerializeField] private Text m_Description;
	[SerializeField] private Text m_Default;


	[SerializeField] Animator m_Animator;
	[SerializeField] AudioClip m_AudioClip;

	private Skills m_SkillsModel;

	private SkillButton m_Active;

	void OnEnable(){
		Reset();
	}
	
	void OnDisable(){
		
	}

	void Start(){
		// register listener for cash changing
		GameManager.Instance.OnCashChanged += UpdateTextColor;
	}

	private void Reset() {
		// load the skills from file
		m_SkillsModel = SkillsManager.instance.GetSkills();
		int id = GameManager.Instance.GetLandID();
		// Index id * 5 is the first skill of the current land's row, so land 1 unlocks skill 5.
		m_SkillsModel.skills[id * 5].unlocked = true; // unlock the first one on each scene

		// update the display details
		for (int i = 0; i < 5; ++i) {
			m_CountrySkills[i].Reset(this, m_SkillsModel.skills[i]);
			m_CitySkills[i].Reset(this, m_SkillsModel.skills[5 + i]);
			m_FutureSkills[i].Reset(this, m_SkillsModel.skills[10 + i]);
		}

		// make sure we have something selected
		if (m_Active != null) {
			// m_Active survives Reset, so the last selection is kept. Otherwise the first button
			// of the land's row is chosen, and any id above 1 picks the future row.
			SetAsCurrent(m_Active);
		} else if (id == 0) {
			SetAsCurrent(m_CountrySkills[0]);
		} else if (id == 1) {
			SetAsCurrent(m_CitySkills[0]);
		} else {
			SetAsCurrent(m_FutureSkills[0]);
		}

		// Reset runs on every enable, so clearing before adding keeps a single listener per
		// button.
		m_CashButton.onClick.RemoveAllListeners();
		m_CashButton.onClick.AddListener(OnCashButtonClicked);
		m_SupercashButton.onClick.RemoveAllListeners();
		m_SupercashButton.onClick.AddListener(OnSupercashButtonClicked);
	}

	public void SetAsCurrent(SkillButton skillButton) {

		if (m_Active != null && m_Active != skillButton) {
			m_Active.SetAsCurrent(false);
		}
		m_Active = skillButton;

		// With no selection, the buy buttons are hidden and the first country skill's icon and
		// intro are shown.
		if (skillButton == null) {
			m_CashButton.gameObject.SetActive(false);
			m_SupercashButton.gameObject.SetActive(false);
			m_Default.enabled = true;
			m_Icon.sprite = m_CountrySkills[0].m_Icon;
			m_Description.text = m_SkillsModel.skills[0].GetIntro();
			return;
		}

		Skill _skill = m_Active.m_Skill;

		// failed to learn also need this update
		m_Default.enabled = false;
		m_Icon.sprite = m_Active.m_Icon;

		string lastLevel = Unity.LocalizationManager.instance.GetLocalizedValue("last_level");

		// Autowork skills are unlocked and logged the first time they are selected. The guard
		// fails afterwards, so the event is logged once.
		if (_skill.isAutowork() && !_skill.unlocked) {
			if (!_skill.unlocked) {
				_skill.unlocked = true;
			}
			GameManager.Instance.LogEvent("UNLOCK_SKILL", new System.Collections.Generic.Dictionary<string, string>(){ {"skillid", _skill.id.ToString()} });
		}
		
		if (_skill.IsLastLevel()) {
			m_CashButton.gameObject.SetActive(false);
			m_SupercashButton.gameObject.SetActive(false);
		} else {
			// Prices are indexed by the current level, the cost of reaching the next one. At level
			// 2 the panel shows cash(2), supercash[2] and the brief for level 3.
			int level = m_Active.m_Skill.level;
			m_CashButton.gameObject.SetActive(true);
			m_SupercashButton.gameObject.SetActive(true);

			m_CashAmount.text = CashUtil.CashToString(_skill.cash(level));
			m_SupercashAmount.text = "" + _skill.supercash[level];

			lastLevel = _skill.GetLevelBrief(level + 1);
		}

		// Learned skills fill the {intro}, {level} and {next} placeholders of skill_desc.
		// Unlearned ones show only the next-level or last-level text.
		if (_skill.isLearned()) {
			string skill_desc = Unity.LocalizationManager.instance.GetLocalizedValue("skill_desc");
			m_Description.text = skill_desc.Replace("{intro}", _skill.GetIntro()).Replace("{level}", _skill.GetLevel()).Replace("{next}", lastLevel);
		} else {
			m_Description.text = lastLevel;
		}

		m_Active.SetAsCurrent(true);
		UpdateTextColor();
	}

	private void Promote() {
		m_Animator.SetTrigger("Boost");

		Skill _skill = m_Active.m_Skill;

		if (_skill.IsLastLevel()) {
			return;
		}

		// upgrade the skill
		_skill.level++;
		
		GameManager.Instance.PlayAudioSource(m_AudioClip, 5f);//播放一个音效

		m_Active.Reset(this, _skill);
		SetAsCurrent(m_Active);

		// Level 1 means the skill was just learned. The next id is unlocked only if it shares the
		// location, so one row's end never unlocks the next row.
		if (_skill.level == 1) {
			// _skill.id -> skill learnt first time!
			Skill _newSkill = _skill.id + 1 < m_SkillsModel.skills.Length ? m_SkillsModel.skills[_skill.id+1] : null;
			if (_newSkill != null && !_newSkill.unlocked && _newSkill.location == _skill.location) {
				_newSkill.unlocked = true;
				GameManager.Instance.LogEvent("UNLOCK_SKILL", new System.Collections.Generic.Dictionary<string, string>(){ {"skillid", _newSkill.id.ToString()} });

				// update name
				if (_newSkill.id < 5) {
					// Looks up the new skill's button by reference, from the row its id implies
					// onward, and returns after the first refresh.
					foreach (SkillButton sButton in m_CountrySkills) {
						if (sButton.m_Skill == _newSkill) {
							sButton.Reset(this, _newSkill);
							return;
						}
					}
				}
				if (_newSkill.id < 10) {
					foreach (SkillButton sButton in m_CitySkills) {
						if (sButton.m_Skill == _newSkill) {
							sButton.Reset(this, _newSkill);
							return;
						}
					}
				}
				{
					foreach (SkillButton sButton in m_FutureSkills) {
						if (sButton.m_Skill == _newSkill) {
							sButton.Reset(this, _newSkill);
							return;
						}
					}
				}
			}
		}

	}

	private bool CheckBeforeUnlock(Skill skill) {
		// Location 1 needs world-map entry 5 unlocked, and location 2 needs entry 10. Other
		// locations pass; a failure alerts and cancels the purchase.
		if (skill.location == 1) {
			if (WorldMap.Load()[5].isUnlocked()) {
				return true;
			} else {
				GameManager.Instance.Alert("unlock_a_city_first");
				return false;
			}
		} else if (skill.location == 2) {
			if (WorldMap.Load()[10].isUnlocked()) {
				return true;
			} else {
				GameManager.Instance.Alert("unlock_a_future_city_first");
				return false;
			}
		}
		return true;
	}

	private void OnCashButtonClicked() {
		if (m_Active == null) {
			return;
		}
		
		Skill _skill = m_Active.m_Skill;

		double cash = _skill.cash(_skill.level);

		if (!CheckBeforeUnlock(_skill))
			return;

		if (GameManager.Instance.TotalCash >= cash)
		{
			// Deducting before Promote means the refreshed price colours use the new balance.
			GameManager.Instance.TotalCash -= cash;
			Promote();
		} else {
			GameManager.Instance.ShowNoEnoughCash();
		}
	}
	
	private void OnSupercashButtonClicked() {
		if (m_Active == null) {
			return;
		}

		Skill _skill = m_Active.m_Skill;
		// As on the cash path, but a shortfall opens the diamond-shortage dialog.
		int supercash = _skill.supercash[_skill.level];

		if (!CheckBeforeUnlock(_skill))
			return;

		if (GameManager.Instance.TotalSuperCash >= supercash) {
			GameManager.Instance.TotalSuperCash -= supercash;
			Promote();
		} else {
			CashLessDialog.CreateDiamondLessDialog().Show();
		}
	}

	/// <summary>
	/// At the last level there is no next price, so nothing is recoloured.
	/// </summary>
	private void UpdateTextColor() {
		if (m_Active == null) {
			return;
		}

		Skill _skill = m_Active.m_Skill;

		if (_skill.IsLastLevel()) {
			return;
		}

		double cash = _skill.cash(_skill.level);

		if (GameManager.Instance.TotalCash >= cash) {
			m_CashAmount.color = Color.white;
		} else {
			m_CashAmount.color = ColorUtil.red;
		}

		int supercash = _skill.supercash[_skill.level];

		if (GameManager.Instance.TotalSuperCash >= supercash) {
			m_SupercashAmount.color = Color.white;
		} else {
			m_SupercashAmount.color = ColorUtil.red;
		}
	}

}
