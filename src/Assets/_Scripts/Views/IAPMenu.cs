/*
 * BaseProductItem gives product rows a shared ending for a purchase: it clears the global
 * IsPurchasing flag, plays a sound, and on failure shows an alert. Before showing, IAPMenu points
 * the end mark of every child CollectButton at the diamond icon for the current view, so that
 * purchase effects move toward the counter on screen.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class BaseProductItem : MonoBehaviour
{
	[SerializeField]
	private AudioClip m_AudioOnSucc;

	[SerializeField]
	private AudioClip m_AudioOnFail;

	protected virtual void OnPurchaseSucc()
	{
		IAPMenu.IsPurchasing = false;
		GameManager.Instance.PlayAudioSource(m_AudioOnSucc);
	}

	protected virtual void OnPurchaseFail()
	{
		IAPMenu.IsPurchasing = false;
		GameManager.Instance.Alert("purchase_fail");
		GameManager.Instance.PlayAudioSource(m_AudioOnFail);
	}
}

public class IAPMenu : MenuController
{
    /// <summary>
    /// Product buttons set this to true on click; the success and failure handlers clear it.
    /// </summary>
    public static bool IsPurchasing = false;

    [SerializeField]
    private Transform m_IconDiamond;

    [SerializeField]
    private Transform m_IconDiamondInMapView;

	protected void Show(Transform endMark)
	{
		var buttons = GetComponentsInChildren<CollectButton>();
		foreach(var item in buttons)
		{
			item.m_EndMark = endMark;
		}
		base.Show();
	}
	
    public override void Show()
    {
		// When the world map is open, its own diamond icon is used as the effect target.
		if (GameManager.Instance.IsWorldMapOpened())
		{
			Show(m_IconDiamondInMapView);
			return;
		}
        Show(m_IconDiamond);
    }
}
