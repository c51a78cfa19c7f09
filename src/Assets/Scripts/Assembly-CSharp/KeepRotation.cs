/*
 * Pins the object's world rotation to its Awake value, reapplying it after each frame's updates.
 */
using UnityEngine;

public class KeepRotation : MonoBehaviour 
{
	private Quaternion m_Rotation;
	// Use this for initialization
	void Awake () 
	{
		m_Rotation = transform.rotation;
	}

	void LateUpdate () 
	{
		transform.rotation = this.m_Rotation;
	}
}
