/*
 * Forwards touches to an assignable delegate; with no guide object, ShowGuide shows nothing for
 * it.
 */
using UnityEngine;

public class TouchProxy : Touchable {

    public delegate void OnTouchAction();

    public OnTouchAction m_OnTouch;

    public override void OnTouched()
    {
        base.OnTouched();
        if(m_OnTouch!=null)
            m_OnTouch();
    }

    public override GameObject GetGuideGameObject()
    {
        return null;
    }
}
