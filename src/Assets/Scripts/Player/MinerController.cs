/*
 * Animates one miner in a shaft and produces its output. OnAwake starts work from idle. In
 * automatic mode, once Start has run, this happens at once; otherwise it waits for PrepareToWork.
 * After Model.time seconds BackToIdle adds capability to the shaft's current amount, refreshes its
 * cash label, returns to idle and, in automatic mode, schedules the next OnAwake. SetState plays
 * run or idle clips, using the fast variants when Speedup is above 1. It also moves a Moving
 * counter on the shared floor animator up when work starts and down when work stops.
 */
using UnityEngine;

public class MinerController : CloneableWorker
{
    public Animator m_FloorAnimator;
    public float m_MaxDeltaTime;

    enum State
    {
        /* idle state*/
        IDLE = 0,

        /* waiting for other group members */
        WAITING = 1,

        /* working */
        WORKING = 2,

        /* Level Boost */
        BOOSTING = 3,
    }

    private float m_Speedup; // cached speedup factor in controler state.
    private ShaftController m_ShaftController;

    /* Component's references */
    private Animator m_Animator;
    private Rigidbody2D m_Rigidbody;
    private TouchProxy m_TouchProxy;

    [HideInInspector]
    public Shaft Model
    {
        get {
            return m_ShaftController.Model;
        }
    }

    /* States */
    private State m_State;
    private State CurState {
        get {
            return m_State;
        }
        set {
            SetState(value);
        }
    }

    /// <summary>
    /// forceReset replays the current state's animation, which Update uses after a speed change.
    /// BOOSTING has no branch, so setting it only stores the value.
    /// </summary>
    private void SetState(State value, bool forceReset=false)
    {
        if (value == m_State && !forceReset) { return; }

        m_State = value;
        switch (value)
        {
            case State.IDLE:
                /* rules out the running states */
                m_Animator.SetInteger(m_SpeedHashCode, 0);
                
                // For example, a Speedup of 1.5 plays FastIdle and a Speedup of 1 plays Idle. Each
                // clip starts at a random point so miners are not in sync.
                if (Speedup > 1) {
                    m_Animator.Play(m_FastIdleHashCode, -1, Random.Range(0f, 1f));
                } else {
                    m_Animator.Play(m_IdleHashCode, -1, Random.Range(0f, 1f));
                }

                // The floor's Moving integer counts the shaft's working miners. IDLE and WAITING
                // subtract one, and WORKING adds one.
                int m1 = m_FloorAnimator.GetInteger(m_MovingHashCode);
                m_FloorAnimator.SetInteger(m_MovingHashCode, --m1);
                
                break;
            case State.WORKING:
                if (Speedup > 1) {
                    m_Animator.SetInteger(m_SpeedHashCode, 2);
                    m_Animator.Play(m_FastRunHashCode, -1, Random.Range(0f, 1f));
                } else {
                    m_Animator.SetInteger(m_SpeedHashCode, 1);
                    m_Animator.Play(m_RunHashCode, -1, Random.Range(0f, 1f));
                }

                int m2 = m_FloorAnimator.GetInteger(m_MovingHashCode);
                m_FloorAnimator.SetInteger(m_MovingHashCode, ++m2);
                m_FloorAnimator.Play(m_MovingHashCode, -1, Random.Range(0f, 1f));
                break;
            case State.WAITING:
                m_Animator.SetInteger(m_SpeedHashCode, 0);
                m_Animator.Play(m_IdleHashCode, -1, Random.Range(0f, 1f));

                int m3 = m_FloorAnimator.GetInteger(m_MovingHashCode);
                m_FloorAnimator.SetInteger(m_MovingHashCode, --m3);
                break;
        }
    }

    /* animation's parameters */
    private int m_SpeedHashCode;
    private int m_RunHashCode;
    private int m_FastRunHashCode;
    private int m_IdleHashCode;
    private int m_FastIdleHashCode;
    private int m_MovingHashCode;

    // Use this for initialization
    void Start()
    {
        m_SpeedHashCode = Animator.StringToHash("Speed");
        m_RunHashCode = Animator.StringToHash("Run");
        m_FastRunHashCode = Animator.StringToHash("Fast Run");
        m_IdleHashCode = Animator.StringToHash("Idle");
        m_FastIdleHashCode = Animator.StringToHash("FastIdle");
        m_MovingHashCode = Animator.StringToHash("Moving");

        m_Animator = GetComponent<Animator>();

        // m_State starts as IDLE (0), so this returns early and leaves the floor counter
        // untouched.
        CurState = State.IDLE;
        // If Speedup is not 1, the first Update sees the difference and replays the state with the
        // fast clips.
        m_Speedup = 1.0f;

        m_ShaftController = m_Spawner.GetComponent<ShaftController>();

        Canvas canvasInChild = GetComponentInChildren<Canvas>();
        if (canvasInChild) {
            canvasInChild.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// This is only true after Start has fetched the animator. Before that, OnAwake always goes
    /// through PrepareToWork.
    /// </summary>
    private bool Initialized
    {
        get {
            return m_Animator != null;
        }
    }

    public override void OnAwake()
    {
        if (CurState == State.IDLE)
        {
            // if we are in auto mode
            if(Automatic && Initialized)
            {
                CurState = State.WORKING;
                // Work lasts Model.time seconds before BackToIdle adds the output.
                Invoke("BackToIdle", Model.time);
                return;
            }

            // waiting for grouping.
            PrepareToWork(() => {
                CurState = State.WORKING;
                Invoke("BackToIdle", Model.time);
            });
        }
    }

    void BackToIdle()
    {
        Model.current += Model.capability;
        m_ShaftController.UpdateCash();

        CurState = State.IDLE;

        if (Automatic)
        {
            // The next cycle starts after a random 10–90% of Model.time. For example, a time of 4
            // gives a delay of 0.4 to 3.6 seconds.
            Invoke("OnAwake", Random.Range(0.1f, 0.9f) * Model.time);
        }
    }

    void Update()
    {
        // The cached factor makes the replay happen only once per change, not every frame.
        if (m_Speedup != Speedup) {
            m_Speedup = Speedup;
            SetState(m_State, forceReset: true);
        }
    }
}
