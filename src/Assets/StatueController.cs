/*
 * A statue falls under physics until it has hit a Roof-tagged object twice, then stops and becomes
 * kinematic. SetStatue picks the animation by id, turns physics back on and resets the hit count.
 */
using UnityEngine;

public class StatueController : MonoBehaviour
{
    [HideInInspector]
    public AudioSource m_AudioSource { get { return GetComponent<AudioSource>(); } }
    int m_ID = 1;
    int m_CollisionTimes=0;

    public void SetStatue(int id)
    {
        m_ID = id;
        GetComponent<Animator>().SetInteger("ID", m_ID);
        GetComponent<Rigidbody2D>().isKinematic = false;
        m_CollisionTimes = 0;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag != "Roof")
            return;
        m_CollisionTimes += 1;
        if (m_CollisionTimes >= 2)
        {
            Rigidbody2D rigid = GetComponent<Rigidbody2D>();
            rigid.velocity = Vector3.zero;
            rigid.isKinematic = true;
        }
    }
}
