using UnityEngine;

public class WaveMoving : MonoBehaviour {
    private Vector3 m_OriginPosition;

    public float m_SpeedFactor = 0.1f;
    public float m_Strength = 0.2f;

    // Use this for initialization
    void Start () {
        m_OriginPosition = gameObject.transform.localPosition;    
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 pos = m_OriginPosition;
        // Abs of sine keeps the offset within [0, m_Strength], so the object only shifts right of
        // its origin. The period is π / m_SpeedFactor, about 31.4 s at 0.1.
        pos.x += Mathf.Abs(Mathf.Sin(Time.time * m_SpeedFactor)) * m_Strength;
        transform.localPosition = pos;
    }
}
