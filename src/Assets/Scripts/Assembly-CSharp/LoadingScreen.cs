/*
 * Loads the main scene asynchronously and shows its progress each frame in a slider and a
 * whole-percent label, so 0.45 shows "45 %".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour 
{
	public Slider m_ProgressSlider;

	public Text m_ProgressText;

	void Start() 
	{
		StartCoroutine(LoadSceneAsync());
	}

	IEnumerator LoadSceneAsync()
	{
		var op = SceneManager.LoadSceneAsync("MainScene");

		while(!op.isDone)
		{
			m_ProgressText.text = string.Format("{0} %", (int)(op.progress * 100));
			m_ProgressSlider.value = op.progress;
			yield return null;
		}
	}
}
