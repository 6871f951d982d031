/*
 * Picks and runs the day's story event and applies its outcomes. Start restores a pending door or
 * screen event from saved data. Otherwise, once per in-game day while the player lives, it gathers
 * eligible events into cEvents and starts one at random, with CheckEventCondition and inline
 * checks deciding eligibility. Answers reach ChildEventStart, and EndEvent, EndEventWithNum or
 * NeighborLoan finish through FullEnd, which clears the saved event and stamps the day.
 * c.data.events holds a per-event counter that both gates and records events.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EventsCont : MonoBehaviour
{
	[NonSerialized]
	public static EventsCont use;

	public MainEventWithConditions[] events;

	public LoanOption[] loans;

	public Cont c;

	/// <summary>
	/// Index into events to start directly after a random delay; -1 runs normal selection instead.
	/// </summary>
	public int testEvent;

	/// <summary>
	/// Candidate buffer; its 16 slots cap how many eligible events one roll can consider.
	/// </summary>
	private MainEventWithConditions[] cEvents;

	private int cEvent;

	private bool[] eventCondition;

	/// <summary>
	/// Counts rejected and loan events during a scan; when it nears events.Length, the repeatable
	/// events are reset.
	/// </summary>
	private int endedEvent;

	public EventsCont()
	{
		testEvent = -1;
		cEvents = new MainEventWithConditions[16];
	}

	public virtual IEnumerator Start()
	{
		use = this;
		yield return new WaitForEndOfFrame();
		if (c == null)
		{
			c = GetComponent<Cont>();
		}
		if (testEvent == -1)
		{
			// doorEvent and cEvent are 1-based, with 0 meaning none. A saved door event is only
			// restored here and is not started.
			if (c.data.doorEvent != 0)
			{
				cEvents = new MainEventWithConditions[1];
				cEvents[0] = events[c.data.doorEvent - 1];
			}
			else if (c.data.cEvent != 0)
			{
				if (c.data.cEvent - 1 < events.Length && c.data.cEvent >= 1)
				{
					cEvents = new MainEventWithConditions[1];
					cEvents[0] = events[c.data.cEvent - 1];
					cEvents[0].Start();
				}
			}
			else if (c.data.lastEventDay != TimeCont.use.time.DayOfYear && !c.player.dead)
			{
				yield return new WaitForSeconds(UnityEngine.Random.Range(3, 10));
				int limit = 0;
				eventCondition = new bool[5];
				eventCondition[0] = !c.data.windowOpen;
				eventCondition[1] = !(c.data.eat.o || c.data.eat.s);
				eventCondition[2] = !c.data.spice;
				eventCondition[3] = !c.data.coffeeMachine;
				eventCondition[4] = c.cTime == 1 && c.data.lamp && !c.data.lOff;
				for (int i = 0; i < events.Length && limit < cEvents.Length; i++)
				{
					if (CheckEventCondition(events[i].previousEventCheck, events[i].additionCondition))
					{
						if (events[i].loan)
						{
							endedEvent++;
						}
						// Loan events require no active loan, and a counter of 5 or more excludes
						// an event. timeLimit bounds are inclusive hours where 0 means unbounded,
						// so x=18, y=0 allows 18:00 onward.
						if (((events[i].loan && c.data.loan.num == 0) || !events[i].loan) && c.data.money >= events[i].minMoney && c.data.allTime >= events[i].minAllTime && c.data.events[i] < 5 && ((events[i].timeLimit.x == 0) || events[i].timeLimit.x <= TimeCont.use.time.Hour) && ((events[i].timeLimit.y == 0) || events[i].timeLimit.y >= TimeCont.use.time.Hour))
						{
							cEvents[limit] = events[i];
							// Stored 1-based so that saved data can use 0 for none.
							cEvents[limit].num = i + 1;
							limit++;
						}
					}
				}
				// Example: with 20 events, 17 counted triggers a reset of every event whose
				// additionCondition is below 3.
				if (endedEvent + 3 >= events.Length)
				{
					for (int j = 0; j < events.Length; j++)
					{
						if (events[j].additionCondition < 3)
						{
							c.data.events[j] = 0;
						}
					}
					Debug.Log("Events Reset");
				}
				Debug.Log(limit);
				if (limit > 0 && !Logs.gameError)
				{
					// The chosen event waits until cRoom returns to 0.
					while (Cont.use.cRoom != 0)
					{
						yield return new WaitForEndOfFrame();
					}
					cEvent = UnityEngine.Random.Range(0, limit);
					if (c.shop)
					{
						c.player.Shop(false);
					}
					StartCoroutine(c.ResetText(1));
					if (cEvents[cEvent].door)
					{
						c.data.doorEvent = cEvents[cEvent].num;
						c.DoorKnockText();
					}
					else
					{
						cEvents[cEvent].Start();
						if (c.menu)
						{
							c.OpenMenu();
						}
						c.data.cEvent = cEvents[cEvent].num;
					}
				}
			}
		}
		else
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(3, 10));
			events[testEvent].Start();
		}
	}

	/// <summary>
	/// A condition from 1 to 5 selects eventCondition[condition-1], and 0 skips it; Start builds
	/// that array before calling here. Each v entry is (event index, count, mode): mode 0 rejects
	/// when the counter equals y, and mode 1 rejects when it differs, so (4,1,1) requires
	/// events[4]==1.
	/// </summary>
	public virtual bool CheckEventCondition(Vector3[] v, int condition)
	{
		if (condition != 0 && !eventCondition[condition - 1])
		{
			endedEvent++;
			return false;
		}
		for (int i = 0; i < v.Length; i++)
		{
			if (c.data.events[(int)v[i].x] == v[i].y && v[i].z == 0 || c.data.events[(int)v[i].x] != v[i].y && v[i].z == 1)
			{
				endedEvent++;
				return false;
			}
		}
		return true;
	}

	public virtual void ChildEventStart(ChildEvent v)
	{
		if (!string.IsNullOrEmpty(v.message))
		{
			SendMessage(v.message, v.messageNum);
		}
		if (v.money != 0)
		{
			c.Purchase(v.money);
		}
		if (v.minusMoodPercent != 0)
		{
			// Positive values are negated and passed to PlusStateFromCurrent, while negative ones
			// pass their magnitude to PlusStates, both on state 2.
			if (v.minusMoodPercent > 0)
			{
				c.player.PlusStateFromCurrent(-v.minusMoodPercent, 2);
			}
			else
			{
				StartCoroutine(c.player.PlusStates(2, -v.minusMoodPercent));
			}
		}
		if (!string.IsNullOrEmpty(v.answer))
		{
			c.helpText[1] = Localization.GetText(v.answerNum);
			c.SetOption(null);
		}
		if (v.endEvent != 0)
		{
			EndEvent(v.endEvent);
		}
	}

	public virtual void LoanYes(int v)
	{
		NeighborLoan(true, v);
	}

	public virtual void LoanNo(int v)
	{
		NeighborLoan(false, v);
	}

	/// <summary>
	/// v is a 0-based events index. The counter grows by one per completion, and once it reaches 5
	/// the event is no longer selected.
	/// </summary>
	public virtual void EndEvent(int v)
	{
		c.data.events[v] = c.data.events[v] + 1;
		Debug.Log("End event: " + cEvents[cEvent].name);
		FullEnd(events[v].door);
	}

	public virtual void EndEventWithNum(int v)
	{
		// A counter of 5 excludes the event from selection in Start.
		c.data.events[v] = 5;
		FullEnd(events[v].door);
	}

	public virtual void FullEnd(bool v)
	{
		c.blockButton = false;
		c.data.cEvent = 0;
		// Stamping the day stops Start from rolling another event until the day of year changes.
		c.data.lastEventDay = TimeCont.use.time.DayOfYear;
		StartCoroutine(CloseDoor(v));
		StartCoroutine(c.Sync(0));
	}

	public virtual void NeighborLoan(bool stat, int num)
	{
		c.data.doorEvent = 0;
		if (stat)
		{
			// Accepting records 1 for this event and stores the loan 1-based, which blocks other
			// loan events while loan.num is nonzero. num 0 also clears event 2's counter.
			if (num == 0)
			{
				c.data.events[2] = 0;
			}
			c.data.events[num] = 1;
			c.data.loan.num = num + 1;
			c.data.loan.t = loans[num].t;
		}
		else
		{
			c.data.events[num] = 2;
		}
		FullEnd(true);
	}

	public virtual IEnumerator OpenWindow()
	{
		c.ResetText();
		yield return new WaitForEndOfFrame();
		ClickObject windowObj;
		windowObj = GameObject.Find("/Room/Window").GetComponent<ClickObject>();
		windowObj.Click(Vector3.zero);
		while (!windowObj.GetRenderStat())
		{
			yield return new WaitForEndOfFrame();
		}
		windowObj.SendMessage("Window");
		c.helpText[0] = cEvents[cEvent].name;
		c.helpText[1] = Localization.GetText(149);
	}

	public virtual IEnumerator CloseDoor(bool v)
	{
		c.blockButton = false;
		if (v)
		{
			// The door closes only after the help title has been cleared.
			while (c.helpText[0] != string.Empty)
			{
				yield return new WaitForEndOfFrame();
			}
			c.door.Close();
		}
	}

	public virtual void Spice()
	{
		c.data.spice = true;
		// Event 6 gets counter 5, which bars it from selection.
		EndEventWithNum(6);
	}

	public virtual void CoffeeShop()
	{
		c.data.coffeeMachine = true;
		c.specialObjects[2].SetActive(true);
	}

	public virtual void Candy()
	{
		StartCoroutine(c.player.PlusStates(1, 0));
	}

	public virtual void RollGift()
	{
		c.data.eat.s = true;
		c.data.cEat = 2;
		c.eatBag.SetActive(true);
	}
}
