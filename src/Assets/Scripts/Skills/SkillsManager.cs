/*
 * A singleton that owns the loaded Skills, keeps the skills whose location matches the current
 * land, and ticks their timers once a second in Update. The index constants pick entries by
 * position in that filtered list, so each rate reads whichever current skill is at that position.
 * Init sets the instance and loads the skills, and it also hooks the game's backup event to save
 * them; they are saved again on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillsManager : MonoBehaviour {
	public static readonly int WATCHADS = 1;
	public static readonly int SPEEDUP = 2;
	public static readonly int INCOMEUP = 3;
	public static readonly int COSTDOWN = 4;
	public static readonly int AUTOWORK = 0;

	public delegate void AutomaticAction();

	public event AutomaticAction OnAutoWorkEnabled;

	public static SkillsManager		instance;
	Skills 							m_Skills;
	private Skill 					m_Current = null;
	private List<Skill> 			m_CurrentSkills = new List<Skill> ();
	private float 					m_NextTime = 0;
	private bool 					m_Autowork = false;

	public void LoadSkills() {
		m_Skills = Skills.Load ();

		m_CurrentSkills.Clear ();
		foreach (Skill s in m_Skills.skills) {
			if (s.isCurrent ()) {
				s.OnResume ();
				m_CurrentSkills.Add (s);
			}
		}

		// Starting m_NextTime at the current time makes the first Update tick at once.
		m_NextTime = Time.time;
		m_Autowork = false;
	}

	public Skills GetSkills() {
		if (m_Skills == null) {
			LoadSkills ();
		}
		return m_Skills;
	}

	void OnDestroy() {
		if (m_Skills != null) {
			Skills.Save (m_Skills);
		}
	}

	public Skill GetSkill(int i) {
		return m_Skills.skills [i];
	}

	public void Init() {
		if (!instance) {
			instance = this;

			LoadSkills ();
			GameManager.Instance.OnBackup += delegate {
				if (m_Skills != null) {
					Skills.Save (m_Skills);
				}
			};
		}
	}

	public bool AutoworkMode {
        get {
			return m_Autowork;
		}
    }

	// Update is called once per frame
	void Update () {
		if (Time.time >= m_NextTime) {
			foreach (Skill s in m_CurrentSkills) {
				if (!s.isEnabled ())
					continue;
				// Autowork mode turns on at most once per load, since LoadSkills resets the flag,
				// and never in guiding mode.
				if (s.isAutowork () && !m_Autowork && !GameManager.Instance.IsGuidingMode()) {
					m_Autowork = true;
					GameManager.Instance.UpdateIdleCashRate ();
					if (OnAutoWorkEnabled != null) {
						OnAutoWorkEnabled ();
					}
				}
				s.UpdateTime ();
			}
			// Adds exactly one second per tick instead of resetting to the current time. After a
			// long stall, each following frame runs one catch-up tick until the timer is back in
			// step.
			m_NextTime += 1;
		}
	}

	protected float GetPromoteRateFor(int index) {
		return m_CurrentSkills [index].GetPromoteRate ();
	}

	public float WatchAdsPromoteRate {
		get { return GetPromoteRateFor (WATCHADS); }
	}

	public float SpeedupPromoteRate {
		get { return GetPromoteRateFor (SPEEDUP); }
	}

	public float IncomeUpRate {
		get { return GetPromoteRateFor (INCOMEUP); }
	}

	public float CostDownRate {
		get { return GetPromoteRateFor (COSTDOWN); }
	}

	public void Autowork( ) {
		if (m_CurrentSkills == null)
			return;
		if (m_CurrentSkills [AUTOWORK].isLearned ()) {
			m_CurrentSkills [AUTOWORK].Run ();
		}
	}

	public bool IsAutoworkMode() {
		if (m_CurrentSkills.Count == 0) {
			// GetSkills reloads only when m_Skills is null, so this fills the list only in that
			// case.
			GetSkills ();
		}
		return m_CurrentSkills [AUTOWORK].isRunning ();
	}

	public double CashForAutowork() {
		if (m_CurrentSkills.Count == 0) {
			GetSkills ();
		}
		return m_CurrentSkills [AUTOWORK].cash (0);
	}
}
