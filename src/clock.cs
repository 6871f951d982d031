/*
 * Drives three clock hands from the time held by t and swaps in the earth texture on day 112 of
 * the year. On click, when buttons aren't blocked, it fills the help text with the current time.
 */
using System;
using UnityEngine;

[Serializable]
public class clock : MonoBehaviour
{
	public GameObject[] obj;

	public double time;

	public Texture earth;

	public Cont c;

	public TimeCont t;

	private float secondTarget;

	public virtual void Start()
	{
		if (t.time.DayOfYear == 112)
		{
			Material material = GetComponent<MeshRenderer>().material;
			material.SetTexture("_MainTex", earth);
		}
	}

	public virtual void Update()
	{
		// At 03:00:00, the 10800 s put obj[0] at 180 and obj[1] at 1170 (90 mod 360). obj[0] turns
		// once per 12 h and obj[1] once per hour, while obj[2] moves 6 degrees per second plus
		// t.timer times 6.
		time = t.time.Hour * 3600 + t.time.Minute * 60 + t.time.Second;
		double angle = time / 120.0 + 90.0;
		Vector3 eulerAngles = obj[0].transform.eulerAngles;
		eulerAngles.z = (float)angle;
		obj[0].transform.eulerAngles = eulerAngles;
		angle = time / 10.0 + 90.0;
		eulerAngles = obj[1].transform.eulerAngles;
		eulerAngles.z = (float)angle;
		obj[1].transform.eulerAngles = eulerAngles;
		angle = time * 6.0 + 90.0 + t.timer * 6f;
		eulerAngles = obj[2].transform.eulerAngles;
		eulerAngles.z = (float)angle;
		obj[2].transform.eulerAngles = eulerAngles;
	}

	public virtual void OnMouseDown()
	{
		if (!c.blockButton && c.guiStat)
		{
			StartCoroutine(c.ResetText(1));
			c.helpText[0] = Localization.GetText(63);
			c.helpText[1] = Localization.GetText(64) + c.Space() + c.ZeroTime(t.time.Hour) + ":" + c.ZeroTime(t.time.Minute) + ":" + c.ZeroTime(t.time.Second) + "\n" + Localization.GetText((c.cTime != 0) ? 401 : 402) + c.Space() + Localization.GetText(403) + c.Space() + c.times[(c.cTime != 0) ? 0 : 1].startTime;
			if (t.time.DayOfYear == 112 && Localization.use.saveName == "Русский")
			{
				c.helpText[1] = c.helpText[1] + "\nС Днем Земли!";
			}
		}
	}
}
