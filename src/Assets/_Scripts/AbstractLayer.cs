using UnityEngine;

public abstract class AbstractLayer : MonoBehaviour {

	[SerializeField] private WorldMapController m_WorldMap;

	/// <summary>
	/// Is the layer nested by other layers?
	/// </summary>
	private bool m_Nested = false;

	/// <summary>
	/// Show this specified layer.
	/// </summary>
	/// <param name="nested">true if this layer will be displayed according to mother layer.</param>
	public void Show(bool nested) {
		m_Nested = nested;
		if (!gameObject.activeSelf) {
			if (!nested) {
				m_WorldMap.gameObject.SetActive(true);
				m_WorldMap.AddLayer(this);
			} else {
				m_WorldMap.AddLayer(this);
			}
		}
	}

	public bool Dismiss() {
		gameObject.SetActive(false);

		return m_Nested;
	}

}
