/*
 * Base for objects that react to taps or run on their own. Start hides the floating arrow and
 * points the automatic button at this object, and ShowGuide shows a guide step only in guiding
 * mode and only when the subclass supplies a target.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Touchable : Automaticable
{
    public FloatingArrow m_FloatingArrow;
    public ButtonAutomatic m_ButtonAutomatic;
    [SerializeField]
    Button m_MoveButton;
    [SerializeField]
    string m_MsgKey;
    // Use this for initialization
    public virtual void Start() {
        if (m_FloatingArrow != null)
        {
            m_FloatingArrow.gameObject.SetActive(false);
        }
        if(m_ButtonAutomatic!=null)
        {
            m_ButtonAutomatic.m_Target = this;
        }
    }

    public void ShowGuide()
    {
        if (GameManager.Instance.IsGuidingMode())
        {
            GameObject go = GetGuideGameObject();
            if (go != null)
            {
                GuideHelper.instance.Show(
                    new GuideItem(go, m_MsgKey, m_MoveButton, null, false)
                    );
            }
        }
    }

    //当被Touch开时的回调
    public virtual void OnTouched()
    {

    }

    public override void SetAutomatic(bool automatic)
    {
        base.SetAutomatic(automatic);
        // Turning automatic mode on fires one touch right away.
        if (automatic)
        {
            OnTouched();
        }
    }

    public abstract GameObject GetGuideGameObject();
}
