/*
 * Plays a tap effect for a single-finger tap whose release lands within `m_Threshold` pixels of
 * where it began. Touch start records the position and sets the animator's "clicked" flag. Touch
 * end, if close enough, moves the object to the tap's world point and clears the flag. Either way
 * the stored position is reset afterwards.
 */
using UnityEngine;

public class ClickEffect : MonoBehaviour
{

    /// <summary>
    /// Sentinel: its distance from any finite point is infinite, so a release with no recorded
    /// start never passes the threshold.
    /// </summary>
    static readonly Vector2 Infinity = new Vector2(float.PositiveInfinity, float.PositiveInfinity);

    Animator m_Animator;

    Vector2 m_Position;

    public float m_Threshold = 5f;

    // Use this for initialization
    void Start()
    {
        m_Animator = GetComponent<Animator>();
        m_Position = Infinity;
    }

    void Prepare(Vector2 position)
    {
        m_Position = position;

        m_Animator.SetBool("clicked", true);
    }

    void TriggerEffect(Vector2 position)
    {
        if (Vector2.Distance(position, m_Position) <= m_Threshold)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(position);

            // Z is forced to 0 so the effect sits on the 2D plane whatever depth the camera
            // conversion returns.
            transform.position = new Vector3(pos.x, pos.y, 0f);

            m_Animator.SetBool("clicked", false);
        }

        m_Position = Infinity;
    }

    // Update is called once per frame
    void Update()
    {

        // Only exactly one touch counts, so multi-finger gestures trigger nothing.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Prepare (Input.GetTouch(0).position);
                return;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                TriggerEffect(Input.GetTouch(0).position);
                return;
            }
        }
    }
}
