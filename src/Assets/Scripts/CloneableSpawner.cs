/*
 * Base class for touchable spawners that own a list of cloned workers, starting with a default
 * worker added in Start. Touching wakes each worker and passes on the spawner's automatic flag.
 * Turning automatic off also turns it off for every worker. Turning it on reaches workers only
 * when they are touched or added.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CloneableSpawner : Touchable {
    protected CloneableWorker m_DefaultWorker;
    protected abstract CloneableWorker GetDefaultWorker();

    protected List<CloneableWorker> m_Workers = new List<CloneableWorker>();
    [SerializeField]
    float m_GapSize;

    [HideInInspector]
    public int WorkersCount {
        get { return m_Workers.Count; }
    }

    /// <summary>
    /// Id is the count before adding, so ids start at 0. The offset spaces workers apart: the third
    /// worker with gap 0.5 gets 1.0.
    /// </summary>
    protected void AddWorker(CloneableWorker worker) {
        worker.m_Spawner = gameObject;
        worker.m_Id = WorkersCount;
        worker.SetAutomatic(Automatic);
        worker.m_Offset = WorkersCount * m_GapSize; 
        m_Workers.Add(worker);
    }

    /// <summary>
    /// Sets the default worker's spawner in Awake, before any Start runs, because worker code reads
    /// the spawner.
    /// </summary>
    protected void Awake() {
        GetDefaultWorker().m_Spawner = gameObject;
    }

    public override void Start() {
        base.Start();
        m_DefaultWorker = GetDefaultWorker();
        AddWorker(m_DefaultWorker);
    }

    public override void OnTouched() {
        base.OnTouched();
        // wake up all workers.
        AwakeWorkers();
    }

    private void AwakeWorkers() {
        foreach (var worker in m_Workers) {
            worker.OnAwake();
            worker.SetAutomatic(Automatic);
        }
    }

    public override void SetAutomatic(bool automatic) {
        base.SetAutomatic(automatic);
        if (!automatic) {
            foreach (var worker in m_Workers) {
                worker.SetAutomatic(false);
            }
        }
    }

    public override GameObject GetGuideGameObject() {
        return GetDefaultWorker().gameObject;
    }
}
