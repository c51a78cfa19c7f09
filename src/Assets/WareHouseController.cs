/*
 * Single warehouse that creates its model in Start and spawns cargador workers until their count
 * matches the model's number, and again after each boost. In guiding mode it disables itself and
 * hides the cargador and boost button, and OnEnable shows them again once the model exists. The
 * model is backed up on game backup and on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class WareHouseController : CloneableSpawner
{
    public static WareHouseController Instance = null;
    public ButtonBoostLevel m_ButtonBoostLevel;
    public CargadorController m_Cargador;

    [HideInInspector]
    public WareHouse Model { get; private set; }

    bool Initialized
    {
        get { return Model != null; }
    }

    void OnEnable()
    {
        if (Initialized)
        {
            m_Cargador.gameObject.SetActive(true);
            m_ButtonBoostLevel.gameObject.SetActive(true);
            ShowGuide();
        }
    }

    protected override CloneableWorker GetDefaultWorker()
    {
        return m_Cargador;
    }

    public void AddCargador()
    {
        // Each new worker is a clone of the default one, whose sorting layer is then fixed.
        AddWorker(m_DefaultWorker.Clone());

        (m_DefaultWorker as CargadorController).FixSortingLayer();
    }

    void Awake()
    {
        // A second copy destroys itself before it can become the instance.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        // Resets the shared loading count before any workers are spawned.
        CargadorController.NumberLoading = 0;

        Model = WareHouse.Create();

        m_ButtonBoostLevel.Model = Model;

        GameManager.Instance.OnBackup += () =>
        {
            Model.Backup();
        };

        if (GameManager.Instance.IsGuidingMode())
        {
            enabled = false;
            m_Cargador.gameObject.SetActive(false);
            m_ButtonBoostLevel.gameObject.SetActive(false);
        }

        InitAutomatic();

        while (Model.number > m_Workers.Count)
        {
            AddCargador();
        }

        Model.OnBoost += () =>
        {
            while (Model.number > m_Workers.Count)
            {
                AddCargador();
            }
        };
    }

    void OnDestroy()
    {
        if (Initialized)
            Model.Backup();
    }

    void LateUpdate()
    {
        // Retries automatic setup each frame until it is on, but only outside guiding mode and
        // while autowork mode is active.
        if (Automatic || GameManager.Instance.IsGuidingMode() || !SkillsManager.instance.AutoworkMode)
            return;
        InitAutomatic();
    }
}
