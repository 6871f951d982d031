/*
 * Estimates frame rate. FPS fills each fpss slot with timeScale/deltaTime, waiting about one frame
 * between samples, then stores the rounded mean in fpsOut and restarts through OnEnable. OnGUI
 * draws the value in the lower left.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fps : MonoBehaviour
{
	public int fpsOut;

	private float currentTime;

	public float[] fpss;

	[NonSerialized]
	public static fps use;

	public bool showFPS;

	private float fpsSum;

	public fps()
	{
		currentTime = 0.1f;
		showFPS = true;
	}

	public virtual void Start()
	{
		use = this;
	}

	public virtual void OnEnable()
	{
		fpsSum = 0f;
		// An empty array gives no samples to average, so the component disables itself.
		if (fpss.Length != 0)
		{
			StartCoroutine(FPS());
		}
		else
		{
			Debug.LogError("FPS FAIL", gameObject);
			base.enabled = false;
		}
	}

	public virtual IEnumerator FPS()
	{
		for (int j = 0; j < fpss.Length; j++)
		{
			// Example: timeScale 1 and deltaTime 0.02 give 50.
			fpss[j] = Time.timeScale / Time.deltaTime;
			fpsSum += fpss[j];
			yield return new WaitForSeconds(Time.deltaTime);
		}
		fpsOut = (int)Mathf.Round(fpsSum / fpss.Length);
		OnEnable();
	}

	public virtual void OnGUI()
	{
		if (showFPS && fpsOut != 0)
		{
			GUI.Label(new Rect(10f, Screen.height - 30, 200f, 50f), "FPS: " + fpsOut);
		}
	}
}
