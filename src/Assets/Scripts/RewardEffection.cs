/*
 * Spawns a batch of flying coins from a template, which defaults to the end marker itself, and
 * resets the shared counter so the coins regroup before their final flight.
 */
using UnityEngine;

public class RewardEffection : MonoBehaviour
{
	public void ShowEffection(Transform startMark, Transform endMark, GameObject template = null, float speed = 15f, float range = 0.25f, int number = 20)
	{
		if (template == null)
			template = endMark.gameObject;

		FlyingCoin.remain = number;
        for (int i = 0; i < number; i++) 
        {
			var go = Instantiate(template, transform.parent, true);
			go.SetActive(true);
			var c = go.AddComponent<FlyingCoin>();
			c.Init(startMark.position, endMark.position, speed, range);
		}
	}
}
