/*
 * A learnable skill with a cost, a promotion multiplier and localized text for each level. It
 * keeps run and frozen timers per stage slot, where the slot is the stage id mod 5. Run starts a
 * 180-second run, and when the run time is used up the skill is frozen for a period set by id mod
 * 5 before it can run again. Skills whose id is a multiple of 5 are autowork: they count as
 * running whenever they are learned and skip the timers. OnResume creates empty timer arrays and
 * applies the time passed since the saved quit time.
 */
using UnityEngine;

[System.Serializable]
public class Skill
{
	public bool unlocked;
	public int 	location;
	public int 	id;
	public int 	level;
	public long[] remain_times;
	public long[] remain_frozens;
	public string intro;
	public double[] cashExp;
	public int[] supercash;
	public float[] promotion;
	public string brief;

    public double cash(int index)
    {
        // The cost is 10^cashExp[index], times 4 for autowork and times 10 otherwise. For example,
        // with exponent 3 a normal skill costs 10000.
        double cash = System.Math.Pow(10, cashExp[index]);
        if (id % 5 == 0)
            return cash * 4;
        else
            return cash * 10;
    }

	public bool IsLastLevel() {
		// The last level is reached when level equals the number of cost entries.
		return level == cashExp.Length;
	}

	public string GetLevelBrief(int level) {
		string next = Unity.LocalizationManager.instance.GetLocalizedValue("next_level");
		return next + GetBrief (level);
	}

    [System.NonSerialized]
    private string briefTemplate;

    public string GetBrief(int level)
    {
        if (string.IsNullOrEmpty(briefTemplate))
        {
            briefTemplate = Unity.LocalizationManager.instance.GetLocalizedValue(brief);
            if (string.IsNullOrEmpty(briefTemplate))
                return "TODO";
        }
        if (this.isAutowork())
            return briefTemplate;

        // Turns the multiplier into a percent change; for example, 1.5 gives 50. Abs makes the
        // percent positive for multipliers below 1 as well.
        int promote = Mathf.Abs(Mathf.FloorToInt((promotion[level] - 1) * 100));
        return briefTemplate.Replace("{}", promote.ToString());
    }

	public string GetBrief() {
		return GetBrief (level);
	}

	public string GetTitle() {
		string title = "title_" + this.intro;
		return Unity.LocalizationManager.instance.GetLocalizedValue (title);
	}

	public string GetIntro() {
		string intro = Unity.LocalizationManager.instance.GetLocalizedValue (this.intro);
		// location indexes LOCATIONS, so 0 is country, 1 is city and 2 is future.
		string location = Unity.LocalizationManager.instance.GetLocalizedValue (LOCATIONS [this.location]);
		return intro.Replace ("{}", location);
	}

	public string GetLevel() {
		return level.ToString ();
	}

	public long remain_frozen {
		get { 
			return remain_frozens [GameManager.Instance.GetStageID() % 5]; 
		} 
	}

	public long remain_time {
		get { 
			if (this.isAutowork()) {
				return long.MaxValue;
			}
			return remain_times[GameManager.Instance.GetStageID() % 5]; 
		} 
	}

	public void OnResume() {
		if(remain_times == null || remain_times.Length == 0) {
			remain_times = new long[5];
		}
		if(remain_frozens == null || remain_frozens.Length == 0) {
			remain_frozens = new long[5];
		}
		this.OnResume (GameManager.Instance.GetStageID () % 5);
	}

	void OnResume(int i) {
		// Returns early when neither timer is active, so QUITTIME is parsed only when a timer is
		// running.
		if (remain_times [i] == 0 && remain_frozens [i] == 0)
			return;

		var stage = GameManager.Instance.Stage;
		var dt = System.DateTime.Parse (
			PlayerPrefsExt.For(stage).GetString(Key.QUITTIME)
		);
		var elapsed = GameManager.Instance.Now ().Subtract (dt);
		var seconds = System.Convert.ToInt32 (elapsed.TotalSeconds);
		UpdateTime (i, seconds);
	}

    public void UpdateTime(long seconds = 1)
    {
        UpdateTime(GameManager.Instance.GetStageID() % 5, seconds);
    }

	int frozen_time {
		get {
			switch (this.id % 5) {
			// Frozen durations are in seconds; ids that are multiples of 5 get 0.
			case 1:
				return 600;
			case 2:
			case 3:
				return 480;
			case 4:
				return 900;
			}
			return 0;
		}
	}

	void UpdateTime(int i, long seconds) {
		// For example, with 30 seconds of run time left, 100 seconds passing and a 600-second
		// freeze: the run ends and the freeze starts 70 seconds in, so 530 seconds remain. A
		// MaxValue run time only clears the freeze.
		if (remain_times [i] > 0) {
			if (remain_times [i] == long.MaxValue) {
				remain_frozens [i] = 0;
			} else if (remain_times [i] <= seconds) {
				remain_frozens [i] = frozen_time;
				long delta = seconds - remain_times [i];
				if (remain_frozens [i] <= delta) {
					remain_frozens [i] = 0;
				} else {
					remain_frozens [i] -= delta;
				}
				remain_times [i] = 0;
			} else {
				remain_times [i] -= seconds;
				remain_frozens [i] = 0;
			}
		} else if (remain_frozens [i] > 0) {
			if (remain_frozens [i] <= seconds) {
				remain_frozens [i] = 0;
			} else {
				remain_frozens [i] -= seconds;
			}
			remain_times [i] = 0;
		}
	}

	public bool isLearned() {
		return level > 0;
	}

	public bool isRunning() {
        if (isAutowork())
            return isLearned();
		return isRunning (GameManager.Instance.GetStageID () % 5);
	}

	bool isRunning(int i) {
		return remain_times [i] > 0;
	}

	public bool isFrozen() {
		return isFrozen (GameManager.Instance.GetStageID () % 5);
	}

	bool isFrozen(int i) {
		return remain_frozens [i] > 0;
	}

	public bool isAutowork() {
		return id % 5 == 0;
	}

	public bool isEnabled() {
		int i = GameManager.Instance.GetStageID () % 5;
		return (
			(isAutowork () && isLearned ()) ||
			isRunning (i) ||
			isFrozen (i)
		);
	}

	public bool isCurrent() {
		return location == GameManager.Instance.GetLandID ();
	}

    static string[] LOCATIONS = { "country", "city", "future" };

    public bool Run()
    {
        if (!isAutowork())
            return Run(GameManager.Instance.GetStageID() % 5);
        return isLearned();
    }

	bool Run(int i) {
		// A run is refused while frozen. Calling Run during a run resets it to the full 180
		// seconds.
		if (remain_frozens [i] > 0)
			return false;
		remain_times [i] = 180;
		return true;
	}

	float GetPromoteRate( int i ) {
		if( isRunning(i) ) {
			// The level's multiplier applies only while running; otherwise the neutral factor 1 is
			// returned.
			return promotion [level];
		} else {
			return 1.0f;
		}
	}

	public float GetPromoteRate() {
		return GetPromoteRate (GameManager.Instance.GetStageID() % 5);
	}
}
