using UnityEngine;

public abstract class CloneableWorker : Automaticable {
    /// <summary>
    /// Invokes when the worker wakes up.
    /// </summary>
    public abstract void OnAwake();

	public float m_MaxStartupDeltatime = 0.3f;

    [HideInInspector]
    public GameObject m_Spawner;
    [HideInInspector]
    public int m_Id;
    [HideInInspector]
    public Vector3? m_SpawnPoint;
    [HideInInspector]
    public float m_Offset;

    protected delegate void WorkDelegate();
    WorkDelegate m_StartWork;

    /// <summary>
    /// Prepares to work in a few seconds with a delegate value.
    /// </summary>
    protected void PrepareToWork(WorkDelegate startWork) {
        int count = m_Spawner.GetComponent<CloneableSpawner>().WorkersCount;
        m_StartWork = startWork;
        // Staggers start by id: delay = id × m_MaxStartupDeltatime / count, e.g. id 2 of 4 workers
        // at 0.3 waits 0.15 seconds.
        Invoke("StartWork",  (m_Id * m_MaxStartupDeltatime / count));
    }

    void StartWork() {
        m_StartWork.Invoke();
    }

    /// <summary>
    /// Stops working.
    /// </summary>
    protected void Stop() {
        // In automatic mode, stopping schedules the next round of work right away.
        if (Automatic) {
            OnAwake();
        }
    }

    /// <summary>
    /// Clone a new worker.
    /// </summary>
    public virtual CloneableWorker Clone() {
        return Instantiate<CloneableWorker>(this, transform.parent);
    }

    /// <summary>
    /// Does not call base; enabling wakes the worker immediately.
    /// </summary>
    public override void SetAutomatic(bool automatic) {
        Automatic = automatic;
        if (automatic) {
            OnAwake();
        }
    }
}
