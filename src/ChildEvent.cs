/*
 * Describes one answer's effects, which EventsCont.ChildEventStart applies: message, money, mood
 * change, reply text and event ending.
 */
using System;
using UnityEngine;

[Serializable]
public class ChildEvent : ClassWithNameNum
{
	public Font font;

	public bool hide;

	public string message;

	public int messageNum;

	public int money;

	public int minusMoodPercent;

	public string answer;

	public int answerNum;

	public int endEvent;
}
