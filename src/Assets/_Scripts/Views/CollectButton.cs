/*
 * Wraps a Button so that it can ask EffectionManager to play a collect effect moving from a start
 * mark to an end mark, either as coins or not. Callers assign OnEffectFinish to run code once the
 * effect has finished. The start mark falls back to the button's own transform.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CollectButton : MonoBehaviour
{
	public delegate void OnEffectFinishAction();

	public OnEffectFinishAction OnEffectFinish;
	/// <summary>
	/// 指向UI中心的位置，如果为空，则为自身位置
	/// </summary>
	[SerializeField]
	private Transform m_StartMark;
    public Transform m_EndMark;
	/// <summary>
	/// This is filled in Start and not from the inspector, so the interactable property only works
	/// after Start has run.
	/// </summary>
	[System.NonSerialized]
	public Button m_Button;
	[SerializeField]
	private bool m_IsCoin = true;

    public void ShowCollectEffect()
    {
        EffectionManager.instance.ShowEffection(this, m_StartMark, m_EndMark, m_IsCoin);
    }

    /// <summary>
    /// Uses the serialized marks but overrides the coin flag for this single call.
    /// </summary>
    public void ShowCollectEffect(bool isCoin)
    {
        EffectionManager.instance.ShowEffection(this, m_StartMark, m_EndMark, isCoin);
    }

    public void ShowCollectEffect(Transform startMark, Transform endMark, bool isCoin, GameObject template = null)
    {
        EffectionManager.instance.ShowEffection(this, startMark, endMark, isCoin, template);
    }

    public bool interactable
    {
        get { return m_Button.interactable; }
        set { m_Button.interactable = value; }
    }

    protected void Start()
    {
        // With no start mark set, the effect starts at this button's own position.
        if(m_StartMark == null)
        {
            m_StartMark = transform;
        }
        m_Button = GetComponent<Button>();
    }
}
