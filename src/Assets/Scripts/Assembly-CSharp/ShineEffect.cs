/*
 * Animates a shine across the material of this object's Renderer, or of its Image when there is no
 * Renderer. It steps the material's "_ShineLocation" from 0 to just past 1 and then wraps back to
 * 0. Disabling the object stops the loop and resets the location to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShineEffect : MonoBehaviour 
{
	private Material m_ShinyMaterial;
	public float m_ShineDuration = 1;
	public float m_ShineWidth = 0.2f;

	void OnEnable()
	{
		Renderer render = GetComponent<Renderer>();
		if(render != null)
		{
			m_ShinyMaterial = render.material;
		}
		else
		{
			Image image = GetComponent<Image>();
			if(image != null)
			{
				m_ShinyMaterial = image.material;
			}
		}
		if(m_ShinyMaterial != null)
		{
			m_ShinyMaterial.SetFloat("_ShineWidth", m_ShineWidth);
			StartCoroutine(ShineRoutine());
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
		if(m_ShinyMaterial)
		{
			m_ShinyMaterial.SetFloat("_ShineLocation", 0f);
		}
	}

	IEnumerator ShineRoutine()
	{
		if(m_ShinyMaterial != null)
		{
			float location = 0f;
			float interval = 0.04f;
			// With the default duration of 1, each 0.04-second wait advances the location by 0.04,
			// so one sweep from 0 to 1 takes about a second.
			float offset = interval / m_ShineDuration;

			while(true)
			{
				yield return new WaitForSeconds(interval);
				m_ShinyMaterial.SetFloat("_ShineLocation", location);
				location += offset;
				if (location > 1f) 
				{
					location = 0f;
				}
			}
		}
	}
}
