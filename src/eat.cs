/*
 * On click, when the shop is closed and guiStat is set, calls EatSelect(0), or EventStart(3) for
 * coffee.
 */
using System;
using UnityEngine;

[Serializable]
public class eat : MonoBehaviour
{
	public bool coffee;

	public virtual void OnMouseDown()
	{
		if (!Cont.use.shop && Cont.use.guiStat)
		{
			if (!coffee)
			{
				Cont.use.EatSelect(0);
			}
			else
			{
				Cont.use.EventStart(3);
			}
		}
	}
}
