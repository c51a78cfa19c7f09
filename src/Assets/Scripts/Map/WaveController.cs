/*
 * Restarts the animator's current state at a random point on Start and on each enable, so wave
 * copies do not move in step.
 */
using UnityEngine;

public class WaveController : MonoBehaviour
{
	private Animator m_Animator;

	// Use this for initialization
	void Start()
    {
		m_Animator = GetComponent<Animator>();
		Init();
	}

	void OnEnable()
	{
		Init();
	}

	void Init()
	{
		// On the first enable OnEnable runs before Start, so the animator is still null and the
		// call is skipped.
		if (m_Animator != null)
		{
			var state = m_Animator.GetCurrentAnimatorStateInfo(0);
			m_Animator.Play(state.fullPathHash, -1, Random.Range(0f, 1f));
		}
	}
}
