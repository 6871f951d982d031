/*
 * Both Unity callbacks are empty, so the component does nothing at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class PaperDetect : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
