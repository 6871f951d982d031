/*
 * Switches one lamp light and keeps its clickable action's color in sync. When saveNum is not -1,
 * the on/off state is loaded from and saved to Cont.use.data.lampStat.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class lamp : MonoBehaviour
{
	public ClickObject co;

	public int actionNum;

	public int actionNum2;

	public GameObject lightObj;

	public int saveNum;

	private bool stat;

	public lamp()
	{
		actionNum = 2;
		actionNum2 = -1;
		saveNum = -1;
	}

	public virtual IEnumerator Start()
	{
		if (saveNum != -1)
		{
			// Waits one frame if Cont.use is not yet assigned.
			if (Cont.use == null)
			{
				yield return new WaitForEndOfFrame();
			}
			stat = Cont.use.data.lampStat[saveNum];
			lightObj.SetActive(stat);
			ButtonColor();
		}
	}

	public virtual void LampTurn()
	{
		// Turning off is always allowed, but turning on is refused with message 426 while lOff is
		// set.
		if (!stat && !Cont.use.data.lOff || stat)
		{
			stat = !stat;
			lightObj.SetActive(stat);
			if (saveNum != -1)
			{
				Cont.use.data.lampStat[saveNum] = stat;
			}
			ButtonColor();
		}
		else
		{
			Cont.use.Error(Localization.GetText(426));
		}
	}

	public virtual void ButtonColor()
	{
		// The action is disabled while lOff is set and shows green while the light is active.
		GetAction().enabled = !Cont.use.data.lOff;
		GetAction().textColor = ((!lightObj.activeInHierarchy) ? Color.white : Color.green);
	}

	public virtual Action GetAction()
	{
		// actionNum2 of -1 selects the top-level action rather than a nested one.
		return (actionNum2 != -1) ? co.actions[actionNum].actions[actionNum2] : co.actions[actionNum];
	}

	public virtual void ObjectAnswer()
	{
		ButtonColor();
	}
}
