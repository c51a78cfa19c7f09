/*
 * When ThisPlatform.IsIphoneX is true, multiplies the panel's height once at Awake, so 200 becomes
 * 600 with the default factor.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class PanelExtender : MonoBehaviour 
{
	[SerializeField]
	float m_ScaleFactor = 3f;

	void Awake()
	{
		if(ThisPlatform.IsIphoneX)
		{
			RectTransform rt = GetComponent<RectTransform>(); 
			rt.sizeDelta = new Vector2(rt.sizeDelta.x, m_ScaleFactor * rt.sizeDelta.y);
		}
	}
}
