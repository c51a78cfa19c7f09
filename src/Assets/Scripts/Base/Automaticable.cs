/*
 * Holds an automatic-work flag for a component. InitAutomatic turns the flag on at once when
 * auto-work mode is active outside guiding mode, and again whenever auto-work is enabled later.
 * Speedup reads the current speed multiplier.
 */
using UnityEngine;

public abstract class Automaticable : MonoBehaviour {
   
    protected bool Automatic {get; set;}

    public virtual void SetAutomatic(bool automatic) {
        Automatic = automatic;
    }

    protected void InitAutomatic() {
        if (!GameManager.Instance.IsGuidingMode()
            && SkillsManager.instance.AutoworkMode) {
            SetAutomatic(true);
        }
        SkillsManager.instance.OnAutoWorkEnabled += () => {
            SetAutomatic(true);
        };
    }

    protected float Speedup {
        get {
            return SkillsManager.instance.SpeedupPromoteRate;
        }
    }
}
