/*
 * Destory removes the game object. After SetActive, LateUpdate keeps its world x fixed at the
 * value from that call while y keeps moving.
 */
using UnityEngine;

public class SelfDestory : MonoBehaviour
{
	float x;
	bool active = false;

	public void Destory()
	{
		Destroy(gameObject);
	}

	public void SetActive() {
		this.active = true;
		this.x = transform.position.x;
	}

	void LateUpdate()
	{
		if (active) {
			transform.position = new Vector2(x, transform.position.y);
		}
	}
}
