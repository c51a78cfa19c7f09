using UnityEngine;
using UnityEngine.UI;

namespace GALDAVIK{
	public class ExtentScrollView : MonoBehaviour {
		
		public Transform m_GameScene;

		private RectTransform m_Rect;
		
		// Use this for initialization
		void Start () {
			m_Rect = GetComponent<RectTransform>();
			
			//create enough shafts
			for(var i=0; i<GameManager.Instance.m_TotalShaftNumber; i++){
				OnNewShaft();
			}
			
			GameManager.Instance.OnNewShaft += OnNewShaft;
		}
		
		void OnDestroy(){
			GameManager.Instance.OnNewShaft -= OnNewShaft;
		}
		
		void OnNewShaft(){
			float diff = m_GameScene.localScale.y * GameManager.Instance.m_ShaftHeight;
			
			//top of the container always top
			m_Rect.offsetMax = new Vector2(m_Rect.offsetMax.x, m_Rect.offsetMax.y+diff);
			
			//when the new shaft created, move all the other shafts down to make the new shaft apear above the view port
			m_GameScene.localPosition += new Vector3(0, -diff);

		}
	}
}
