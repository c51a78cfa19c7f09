/*
 * Moves a coin in two legs, from its source to a random middle point at half speed and then to its
 * destination at full speed. The static remain counter makes every coin of a group wait at its
 * middle point until all have arrived, then the group moves on together. The object destroys
 * itself once disabled at the end.
 */
using System.Collections;
using UnityEngine;

public class FlyingCoin : MonoBehaviour
{
    Vector2 m_Source;
    Vector2 m_Destination;
    Vector2 m_Middle;
    float m_Speed;

    public static int remain = 0; 

    public void Init(Vector2 source, Vector2 dest, float speed, float factor)
    {
		transform.position = m_Source = source;
        m_Destination = dest;
        m_Speed = speed;
        var dist = Vector3.Distance(source, dest);
        // The offset is Vector3.one turned by a random angle about z, so in the plane it has
        // length √2, scaled by factor, a random 0.1 to 1 and the source-to-destination distance.
        Vector2 midOffset = Quaternion.Euler(0, 0, Random.Range(0f, 360f)) * Vector3.one;
        m_Middle = m_Source + factor * Random.Range(0.1f, 1.0f) * dist * midOffset;
    }

	void OnDisable ()
	{
		Destroy(gameObject);
	}

    // Use this for initialization
    void Start()
    {
		SpriteRenderer s = GetComponent<SpriteRenderer>();
		if (s != null)
		{
			s.sortingLayerName = "Effection";
		}

		// With zero or negative speed no coroutine starts and the coin stays at its source.
		if (m_Speed > 0)
        	StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        float startTime = Time.time;
        var distance = Vector3.Distance(transform.position, m_Middle);
        // Lerp clamps its fraction at 1, so each leg ends exactly on its target and the loop
        // exits.
        while (Mathf.Abs(Vector3.Distance(transform.position, m_Middle)) > 0.0001f)
        {
            float distCovered = (Time.time - startTime) * m_Speed / 2;
            float fracJourney = distCovered / distance;
            transform.position = Vector3.Lerp(m_Source, m_Middle, fracJourney);
            yield return null;
        }

        // Counts this coin as arrived; the group leaves when the last one reaches its middle
        // point.
        remain --;
        while (remain > 0)
        {
            yield return null;
        }

        startTime = Time.time;
        distance = Vector3.Distance(transform.position, m_Destination);
        while (Mathf.Abs(Vector3.Distance(transform.position, m_Destination)) > 0.0001f)
        {
            float distCovered = (Time.time - startTime) * m_Speed;
            float fracJourney = distCovered / distance;
            transform.position = Vector3.Lerp(m_Middle, m_Destination, fracJourney);
            yield return null;
        }
        enabled = false;
    }
}
