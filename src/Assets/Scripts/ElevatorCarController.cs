/*
 * Drives a single elevator car that rides between a bottom and a top trigger, collecting cash from
 * the shafts it passes on the way up and unloading it into the house stock at the bottom. Trigger
 * collisions move it through its states, FixedUpdate turns the current state into a velocity, and
 * Resume ends a timed loading stop. The Elevator model holds carried cash, stored cash, capacity
 * and speeds. LoadCash and LoadFinish hand stored cash out in two steps, keeping it in the house
 * label until LoadFinish.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Util;

public class ElevatorCarController : Touchable
{
	enum State
	{
		IDLE,
		MOVING_UP,
		MOVING_DOWN,
		LOADING,
		UNLOADING
	}

    [HideInInspector]
    public static ElevatorCarController Instance { get; set; }

    public ButtonBoostLevel m_ButtonBoostLevel;
	
	public Text m_CashForCarText;
	
	public Text m_CashForHouseText;

	public SpriteRenderer[] m_Batteries;

	[SerializeField]
	AudioClip m_AudioDing;

	[SerializeField]
	AudioClip m_Electronic;

	AudioSource m_AudioSource;
	
	BatteryAnimation m_Battery;

	ShaftController m_CurrentShaft;
	
	double m_LoadingCash = 0;

    [HideInInspector]
    public float SpeedupFactor { get; set; }

    Elevator Model { get; set; }

    Rigidbody2D m_Rigidbody;
    State m_State;
    
    /// <summary>
    /// When Automatic, assigning IDLE is routed through OnTouched, which sets MOVING_UP only if the
    /// stored state is already IDLE and the component is enabled; otherwise the previous state is
    /// kept.
    /// </summary>
    State CurState
    {
        get
        {
            return m_State;
        }
        set
        {
            if (value == State.IDLE && Automatic)
            {
                OnTouched();
            }
            else
            {
                m_State = value;
            }
        }
    }

    void Awake()
    {
        // A second instance hides its child sprites and disables itself, leaving the first as
        // Instance.
        if (Instance != null && Instance != this)
        {
            foreach (var r in gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                if (r.gameObject != gameObject)
                    r.enabled = false;
            }
            enabled = false;
        }
        else
        {
            Instance = this;
        }
    }
	
	public override void Start()
	{
		base.Start();

		CurState = State.IDLE;

		m_Rigidbody = GetComponent<Rigidbody2D>();
		m_AudioSource = GetComponent<AudioSource>();
        SpeedupFactor = 1;

		Model = Elevator.Create();

        m_ButtonBoostLevel.Model = Model;

        // Saves the model whenever GameManager raises its backup event.
        GameManager.Instance.OnBackup += () => {
            Model.Backup();
        };

		UpdateCash();

		// In guide mode the car stays disabled, so OnTouched cannot start it; OnEnable later
		// restores the boost button and shows the guide.
		if (GameManager.Instance.IsGuidingMode())
		{
			m_ButtonBoostLevel.gameObject.SetActive(false);
			m_FloatingArrow.gameObject.SetActive(false);
            enabled = false;
		}

        InitAutomatic();
	}

    void OnDestroy()
    {
        if (Model != null)
		    Model.Backup();
    }

    void OnEnable()
    {
		if (Model != null)
		{
            m_ButtonBoostLevel.gameObject.SetActive(true);
			ShowGuide();
		}

        foreach (var r in m_Batteries)
            r.enabled = false;
    }
	
	void FixedUpdate()
	{
		if (CurState == State.MOVING_DOWN)
		{
			// Speed comes from the model, multiplied by Speedup.
			m_Rigidbody.velocity = new Vector2(0, -Model.movingSpeed) * Speedup;
		}
		else if (CurState == State.MOVING_UP)
		{
			m_Rigidbody.velocity = new Vector2(0, Model.movingSpeed) * Speedup;
		}
		else
		{
			m_Rigidbody.velocity = Vector2.zero;
		}
	}

	void HideCashForCar()
	{
		if (Model.current == 0)
			m_CashForCarText.text = String.Empty;

		if (Model.cashInHouse == 0 && m_LoadingCash == 0)
			m_CashForHouseText.text = String.Empty;
	}

	public void UpdateCash()
	{
		m_CashForCarText.text = String.Format("coin {0}", CashUtil.CashToString(Model.current));
		m_CashForHouseText.text = String.Format("coin {0}", CashUtil.CashToString(Model.cashInHouse + m_LoadingCash));

		HideCashForCar();

		if (Model.cashInHouse > 0)
		{
			WareHouseController.Instance.enabled = true;
		}
	}
	
	/// <summary>
	/// Takes up to amount from the house stock and parks it in m_LoadingCash, returning what was
	/// actually taken. Example: 30 stored and 50 requested gives 30, leaving 0 stored and 30
	/// loading.
	/// </summary>
	public double LoadCash(double amount)
	{
		if (Model.cashInHouse <= 0)
		{
			Model.cashInHouse = 0;
			return 0;
		}

		if (Model.cashInHouse < amount)
			amount = Model.cashInHouse;

		Model.cashInHouse -= amount;

		m_LoadingCash += amount;
		
		return amount;
	}
	
	public void LoadFinish(double amount)
	{
		// Reduces the loading amount without going below zero, then refreshes the labels.
		if (m_LoadingCash > amount)
			m_LoadingCash -= amount;
		else
			m_LoadingCash = 0;

		UpdateCash();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "ElevatorTop")
		{
			CurState = State.MOVING_DOWN;
		}
		else if (other.gameObject.tag == "ElevatorBottom")
		{
			// Only a car coming down unloads; touching the bottom in any other state is ignored.
			if (CurState != State.MOVING_DOWN)
				return;

            GameManager.Instance.PlayAudioSource(m_AudioSource, m_AudioDing, 1);

			CurState = Automatic ? State.MOVING_UP : State.IDLE;
			
			// Carried cash moves into the house stock and the car is emptied.
			Model.cashInHouse += Model.current;
			Model.current = 0;

            foreach (var r in m_Batteries)
                r.enabled = false;
            
            UpdateCash();
        }
		else if (other.gameObject.tag == "Shaft" && CurState == State.MOVING_UP &&
		         (! Model.IsFull()))
		{
			m_CurrentShaft = other.gameObject.GetComponentInParent<ShaftController>();

            var model = m_CurrentShaft.Model;
            if (! m_CurrentShaft.Model.IsEmpty())
			{
		         // At Speedup 2 or more the car is placed on the shaft anchor before it stops to
		         // load.
		         if (Speedup >= 2)
		         {
		             transform.position = m_CurrentShaft.m_Anchor.position;
		         }
                 CurState = State.LOADING;
				
				m_Battery = m_CurrentShaft.m_Battery;
				m_Battery.Play();

                GameManager.Instance.PlayAudioSource(m_AudioSource, m_Electronic, 1);

                // Loads what the shaft holds, capped by the car's free space. Example: shaft 80,
                // free 50 and loadingSpeed 25 load 50 and resume after 2 seconds.
                var amount = Util.Math.Clamp(model.current, 0, Model.Remain());

                Model.current += amount;
				model.current -= amount;
				
				Invoke("Resume", (float)(amount/Model.loadingSpeed));
			}
			else
			{
				// An empty shaft is passed without a stop.
				Resume();
			}
		}
	}
	
	void Resume()
	{
		if (m_Battery != null)
		{
			m_Battery.Stop();
            m_Battery = null;
			m_AudioSource.Stop();
		}

		// Heads down after the top shaft or when full, otherwise keeps climbing.
		if (m_CurrentShaft.IsTop() || Model.IsFull())
		{
			CurState = State.MOVING_DOWN;
		}
		else
		{
			CurState = State.MOVING_UP;
		}

        foreach(var r in m_Batteries)
            r.enabled = false;
        // Battery level sprite: with capacity 100, a load of 95 lights the third, 50 the second, 5
        // the first and 0 none.
        if (Model.current >= 0.9f*Model.capacity)
        {
            m_Batteries[2].enabled = true;
        }
        else if (Model.current >= 0.1f*Model.capacity)
        {
            m_Batteries[1].enabled = true;
        }
        else if (Model.current > 0)
        {
            m_Batteries[0].enabled = true;
        }

        m_CurrentShaft.UpdateCash();
        UpdateCash();
	}
	
	public override void OnTouched()
	{
        base.OnTouched();

		if (CurState == State.IDLE && enabled)
		{
			CurState = State.MOVING_UP;
		}
	}

	public override GameObject GetGuideGameObject()
	{
		return gameObject;
	}

    void LateUpdate()
    {
        // Calls InitAutomatic once autowork mode is on and the car is not yet automatic, outside
        // guide mode.
        if (Automatic || GameManager.Instance.IsGuidingMode() || !SkillsManager.instance.AutoworkMode)
            return;
        InitAutomatic();
    }
}
