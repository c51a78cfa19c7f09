/*
 * Moves the background by a fraction of the foreground's vertical movement. After a new shaft, or
 * when more than one shaft exists at start, the next LateUpdate re-anchors to the current
 * positions instead of moving, so the background does not jump.
 */
using UnityEngine;

public class BackgroundManipulator : MonoBehaviour {

    public GameObject m_Foreground;

    public float m_SpeedScale = 0.125f;

    Vector3 m_Reference;
    Vector3 m_Position;
    bool m_Valid;

    void Start()
    {
        m_Reference = m_Foreground.transform.position;
        m_Position = transform.position;
        m_Valid = true;
        if (GameManager.Instance.m_TotalShaftNumber > 1)
        {
            m_Valid = false;
        }
        GameManager.Instance.OnNewShaft += OnNewShaft;
    }

    void OnDestroy()
    {
        GameManager.Instance.OnNewShaft -= OnNewShaft;
    }

    void LateUpdate()
    {

        Vector3 position = m_Foreground.transform.position;

        float delta = position.y - m_Reference.y;
        if (m_Valid)
        {
            // For example, with a scale of 0.125 the foreground rising 8 units moves the
            // background 1 unit.
            delta *= m_SpeedScale;
            transform.position = new Vector3(0, delta, 0) + m_Position;
        }
        else
        {
            m_Position = transform.position;
            m_Reference = position;
            m_Valid = true;
        }
    }

    void OnNewShaft()
    {
        m_Valid = false;
    }
}
