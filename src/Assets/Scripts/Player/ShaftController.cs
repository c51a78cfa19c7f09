using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

class ShaftController : CloneableSpawner
{
    /// <summary>
    /// AddMiner does nothing once this many workers exist.
    /// </summary>
    public static int MAX_WORKER_COUNT = 3;

    public Text m_ShaftNumberText;      /* UI text */
    public ButtonBoostLevel m_ButtonBoostLevel;
    public Text m_CashText;             /* UI text*/
    public Transform m_Anchor;
    [SerializeField]
    private float m_Distance = 1;

    /* The shaft model to save the attribute info*/
    [HideInInspector]
    public Shaft Model
    {
        get;
        private set;
    }

    [HideInInspector]
    public int m_ShaftNumber
    {
        get
        {
            // The shaft number lives in the UI text; parsing throws if that text is not an
            // integer.
            return int.Parse(m_ShaftNumberText.text);
        }
        set
        {
            m_ShaftNumberText.text = value.ToString();
        }
    }

    // cache
    [HideInInspector]
    public BatteryAnimation m_Battery;
    Transform m_CraneBody;

    protected override CloneableWorker GetDefaultWorker()
    {
        return GetComponentInChildren<MinerController>();
    }

    public void AddMiner()
    {
        if (WorkersCount < MAX_WORKER_COUNT)
        {
            /* Clone a new worker */
            CloneableWorker newWorker = m_DefaultWorker.Clone();
            AddWorker(newWorker);

            /* Move one of them to a new position for display */
            if (WorkersCount == 2) {
                newWorker.transform.position += new Vector3(m_Distance, 0, 0);
            }
            else {
                newWorker.transform.position -= new Vector3(m_Distance, 0, 0);
            }
        }
    }

    /* Init overide the method in base class */
    public override void Start()
    {
        base.Start();

        m_Battery = GetComponentInChildren<BatteryAnimation>();

        Model = Shaft.Create(m_ShaftNumber);

        // Model.number sets how many miners this shaft gets.
        while (Model.number > WorkersCount)
        {
            /* Create a new worker for a new shaft */
            AddMiner();
        }

        // A boost can raise Model.number, so the miners and the automatic button are refreshed.
        Model.OnBoost += () => {
            while (Model.number > WorkersCount)
            {
                /* Create a new worker for a new shaft */
                AddMiner();
            }

            /* enable the automatic button */
            m_ButtonAutomatic.gameObject.SetActive(Model.IsAutomatic());
        };

        m_ButtonBoostLevel.Model = Model;
        m_ButtonBoostLevel.m_BoostMenu = ShaftBoostMenu.instance;

        m_ButtonAutomatic.gameObject.SetActive(Model.IsAutomatic());

        GameManager.Instance.OnBackup += () => {
            Model.Backup();
        };

        m_CraneBody = transform.Find("crane-body");

        OnNewShaft();

        GameManager.Instance.OnNewShaft += OnNewShaft;

        UpdateCash();

        /* Init the auto button */
        InitAutomatic();

        GameManager.Instance.UpdateIdleCashRate();

        /* show guide */
        ShowGuide();
    }

    public void OnNewShaft() {
        // The crane is hidden only once the total shaft count reaches the maximum.
        if (GameManager.Instance.m_TotalShaftNumber == GameManager.Instance.MaxShaftNumber) {
            /* Remove the crane */
            m_CraneBody.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Backup manually
        Model.Backup();
    }

    /* Update the cash on the UI for player */
    public void UpdateCash()
    {
        m_CashText.text = CashUtil.CashToString(Model.current);

        /* In this case, worker is busy */
        if (Model.current > 0 && !ElevatorCarController.Instance.enabled)
        {
            ElevatorCarController.Instance.enabled = true;
        }
    }

    public bool IsTop()
    {
        return m_ShaftNumber == GameManager.Instance.m_TotalShaftNumber;
    }

    public void Clicked(int n) {
        // n is a miner slot; taps on slots without a miner are ignored.
        if (n < WorkersCount) {
            OnTouched();
        }
    }
}
