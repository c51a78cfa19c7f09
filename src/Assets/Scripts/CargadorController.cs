/*
 * Drives one cart worker through a cycle: walk left from its start point to an end point, load
 * cash from the elevator car, walk back, and bank the cash with the income multiplier. Update
 * moves the body according to the state and starts loading or unloading based on x position. Timed
 * Invoke calls finish loading and return the worker to idle. State changes set the animator's
 * Speed value, facing and clip, and the cash label follows Current. A static counter tracks how
 * many workers are loading at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class CargadorController : CloneableWorker {
	// 动画名称.
	int m_SpeedHashCode;
    public Text m_CashText;

    [UnityEngine.SerializeField]
    Transform m_StartPoint;
    [UnityEngine.SerializeField]
    Transform m_EndPoint;

	private double current;

	/// <summary>
	/// Shared by all workers: it goes up when a worker starts loading and down in OnLoadFinish.
	/// </summary>
	public static int NumberLoading = 0;

    WareHouse m_Model;

	[HideInInspector]
	public WareHouse Model { 
        // Looked up lazily from the spawner's WareHouseController, so m_Spawner must be set before
        // the first access.
        get {
            if (m_Model == null) {
                m_Model = m_Spawner.GetComponent<WareHouseController>().Model;
            }
            return m_Model;
        }
    }
	public double Current { 
        get {
            return current;
        }
        private set {
            current = value;
            SetCash(current);
        }
    }
    
	enum State {
		IDLE,
		WAITING,
		WALKING_FORWARD,
		WALKING_BACK,
		LOADING,
		UNLOADING
	}

	State m_State;
    State CurState {
        get {
            return m_State;
        }
        set {
            SetState(value);
        }
    }

    /// <summary>
    /// Returns early on an unchanged state unless forceReset is set. Update uses forceReset to
    /// reapply animation speed after the multiplier changes.
    /// </summary>
    void SetState(State value, bool forceReset = false) {
        if (value == m_State && !forceReset) {
            return;
        }
        m_State = value;
        switch (value) {
        case State.IDLE:
            m_Animator.SetInteger(m_SpeedHashCode, 0);
            m_SpriteRenderer.flipX = false;
            m_Batteries.enabled = false;
            break;
        case State.WALKING_FORWARD:
            // Speed 2 selects the fast walk whenever the multiplier exceeds 1, otherwise 1; the
            // non-walking states use 0.
            m_Animator.SetInteger(m_SpeedHashCode, Speedup > 1 ? 2 : 1);
            m_Animator.speed = Speedup;
            m_SpriteRenderer.flipX = false;
            break;
        case State.WALKING_BACK:
            m_Animator.SetInteger(m_SpeedHashCode, Speedup > 1 ? 2 : 1);
            m_Animator.speed = Speedup;
            m_SpriteRenderer.flipX = true;
            // The cash label appears on the way back only when something was loaded.
            m_CashText.gameObject.SetActive(Current > 0);
            break;
        case State.LOADING:
            m_Animator.SetInteger(m_SpeedHashCode, 0);
            m_SpriteRenderer.flipX = false;
            break;
        case State.UNLOADING:
            m_Animator.SetInteger(m_SpeedHashCode, 0);
            m_SpriteRenderer.flipX = true;
            break;
        }
        // Starting the clip at a random normalized time keeps several workers from animating in
        // lockstep.
        if (m_Animator.GetInteger(m_SpeedHashCode) == 0) {
            m_Animator.Play(Speedup > 1 ? m_FastIdleHashCode : m_StopHashCode, -1, Random.Range(0f, 1f));
        } else {
            m_Animator.Play(Speedup > 1 ? m_FastHashCode : m_RunHashCode, -1, Random.Range(0f, 1f));
        }
    }

    void SetCash(double cash) {
        m_CashText.text = CashUtil.CashToString(cash);
        // Only hides the label on zero; walking back with cash shows it again.
        if (cash == 0) {
            m_CashText.gameObject.SetActive(false);
        }
    }

    public void FixSortingLayer() {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // Raises the worker two sorting steps and keeps the battery sprite one step below it.
        spriteRenderer.sortingOrder += 2;
        if (m_Batteries == null) {
            m_Batteries = transform.Find("Batteries").GetComponent<SpriteRenderer>();
        }
        m_Batteries.sortingOrder = spriteRenderer.sortingOrder - 1;
    }

    SpriteRenderer m_SpriteRenderer;
    Animator m_Animator;
    Rigidbody2D m_Rigidbody;
    SpriteRenderer m_Batteries;
    AudioSource m_AudioSource;

    int m_StopHashCode;
    int m_RunHashCode;
    int m_FastIdleHashCode;
    int m_FastHashCode;

	void Start () {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody2D>();
        m_Batteries = transform.Find("Batteries").GetComponent<SpriteRenderer>();
        m_Batteries.enabled = false;
        m_AudioSource = GetComponent<AudioSource>();
        m_SpeedHashCode = Animator.StringToHash("Speed");
        m_StopHashCode = Animator.StringToHash("Stop");
        m_FastIdleHashCode = Animator.StringToHash("FastIdle");
        m_RunHashCode = Animator.StringToHash("Run");
        m_FastHashCode = Animator.StringToHash("Fast");
        SetCash(0);

        CurState = State.IDLE;

        // A cloned worker copies any cash popup Texts spawned by AddCashToBank. Destroying every
        // Text except the label clears them.
        Text[] texts = GetComponentsInChildren<Text>();
        foreach (Text text in texts) {
            if (text != m_CashText) {
                Destroy(text.gameObject);
            }
        }

        // Each worker's endpoints shift by its offset: with offset 2, the start is 2 to the right
        // of the start point and the end is 0.4 to the left of the end point.
        m_StartX = m_StartPoint.position.x + m_Offset;
        m_EndX = m_EndPoint.position.x - m_Offset / 5;
	}

    void OnDestroy() {
        Current = 0;
    }

    float m_Speedup = 1;
    float m_StartX;
    float m_EndX;

    void Update() {
        // A change of multiplier reapplies the current state, so animation speed and clip follow
        // it.
        if (m_Speedup != Speedup) {
            m_Speedup = Speedup;
            SetState(m_State, true);
        }

        // Reaching the start while walking back unloads. The worker returns to idle after 0.2 to
        // 0.5 seconds, divided by the multiplier.
        if (transform.position.x >= m_StartX) {
            if (CurState == State.WALKING_BACK) {
                CurState = State.UNLOADING;
                Invoke("BackToIdle", Random.Range(0.2f, 0.5f) / m_Speedup);
            }
        } else if (transform.position.x <= m_EndX && CurState == State.WALKING_FORWARD) {
            Stop();
            CargadorController.NumberLoading += 1;
            // Takes up to the warehouse capacity from the elevator car, and the amount taken sets
            // the loading time.
            Current = ElevatorCarController.Instance.LoadCash(Model.capacity);
            // Loading time is cash divided by speed: 300 cash at loading speed 100 with multiplier
            // 1.5 takes 2 seconds. If nothing was loaded, the worker skips straight to
            // OnLoadFinish.
            float time = (float)(Current / (Speedup * Model.loadingSpeed));
            if (time > 0) {
                CurState = State.LOADING;
                Invoke("OnLoadFinish", time);
            } else {
                OnLoadFinish();
            }
        }

        // Forward is toward negative x; every other state holds the body still.
        if (CurState == State.WALKING_FORWARD) {
            m_Rigidbody.velocity = new Vector2(-Model.movingSpeed, 0) * Speedup;
        } else if (CurState == State.WALKING_BACK) {
            m_Rigidbody.velocity = new Vector2(Model.movingSpeed, 0) * Speedup;
        } else {
            m_Rigidbody.velocity = Vector2.zero;
        }
	}

    /// <summary>
    /// Releases this worker's share of NumberLoading, shows the batteries if cash was taken,
    /// reports the amount to the elevator car and heads back.
    /// </summary>
    void OnLoadFinish() {
        CargadorController.NumberLoading -= 1;
        if (Current > 0) {
            m_Batteries.enabled = true;
        }
        SetCash(Current);
        ElevatorCarController.Instance.LoadFinish(Current);
        CurState = State.WALKING_BACK;
    }

    /// <summary>
    /// Whole numbers print without decimals and others with one: 2.0 gives 2, and 2.5 gives 2.5.
    /// </summary>
    string Format(float a) {
        int after = Mathf.FloorToInt(a);
        if ((a - after) <= 0.0f) {
            return after.ToString();
        }
        return string.Format("{0:0.0}", a);
    }

    /// <summary>
    /// Banks Current times the income rate, then spawns a copy of the cash label as a
    /// self-destroying popup, then clears Current.
    /// </summary>
    void AddCashToBank() {
        if (Current <= 0) {
            return;
        }
        GameManager.Instance.PlayAudioSource(m_AudioSource, 5, false);
        GameManager.Instance.AddCash(Current * SkillsManager.instance.IncomeUpRate);
        Text text = Instantiate<Text>(m_CashText, m_CashText.transform.parent);
        // The popup gets a multiplier prefix only above 1: income rate 1.5 with factor 1 gives
        // 1.5, shown as "1.5 × " before the amount.
        float improved = SkillsManager.instance.IncomeUpRate - 1f + GameManager.Instance.m_CashIncFactor;
        if (improved > 1f) {
            text.text = Format(improved) + " × " + text.text;
        }
        text.GetComponent<SelfDestory>().SetActive();
        text.GetComponent<Animator>().SetTrigger("Dismiss");
        Current = 0;
    }

    /// <summary>
    /// Idle must come before Stop, because Stop calls OnAwake when automatic and OnAwake only
    /// starts work from IDLE.
    /// </summary>
    void BackToIdle() {
        CurState = State.IDLE;
        AddCashToBank();
        Stop();
    }

    /// <summary>
    /// workers should call these methods.
    /// </summary>
    public override void OnAwake() {
        // Starts only from idle on an active object. PrepareToWork delays the walk according to
        // this worker's id among the spawner's workers.
        if (CurState == State.IDLE && gameObject.activeSelf) {
            PrepareToWork(() => {
                CurState = State.WALKING_FORWARD;
            });
        }
    }
}
