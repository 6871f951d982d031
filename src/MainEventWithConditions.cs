/*
 * Adds the eligibility rules EventsCont.Start checks, plus num, the 1-based index it assigns.
 */
using System;
using UnityEngine;

[Serializable]
public class MainEventWithConditions : MainEvent
{
	public Vector3[] previousEventCheck;

	public int additionCondition;

	public int minMoney;

	public float minAllTime;

	public Vector2 timeLimit;

	public bool door;

	public bool loan;

	public int num;
}
