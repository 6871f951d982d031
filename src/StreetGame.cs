/*
 * Keeps five looping animated figures, one per hs slot. OnEnable bumps cWork and starts AddHuman
 * for each slot. Each figure plays a random clip at a speed set by games[1].a, and then
 * RestartHuman destroys and recreates it. Start swaps two sprites when the day of the year is at
 * most 59 or at least 335.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StreetGame : MonoBehaviour
{
	public GameObject humanPref;

	public AnimationClip[] clips;

	public Sprite[] ws;

	public SpriteRenderer[] wsr;

	public GameObject[] hs;

	private int cWork;

	public StreetGame()
	{
		hs = new GameObject[5];
	}

	public virtual void Start()
	{
		int day = TimeCont.use.time.DayOfYear;
		if (day <= 59 || day >= 335)
		{
			wsr[0].sprite = ws[0];
			wsr[1].sprite = ws[1];
		}
	}

	public virtual void OnEnable()
	{
		// cWork marks this enable, so loops started before a later enable see a different value
		// and stop.
		cWork++;
		for (int i = 0; i < hs.Length; i++)
		{
			StartCoroutine(AddHuman(i, true));
		}
	}

	public virtual IEnumerator AddHuman(int c, bool rand)
	{
		int cw = cWork;
		if (hs[c] == null)
		{
			hs[c] = Instantiate(humanPref, Vector3.zero, Quaternion.identity);
			hs[c].transform.parent = transform;
		}
		else
		{
			Debug.Log(hs[c].name, hs[c].gameObject);
		}
		Animation a = hs[c].GetComponent<Animation>();
		a.clip = clips[UnityEngine.Random.Range(0, clips.Length)];
		if (rand)
		{
			float r = UnityEngine.Random.Range(0f, a[a.clip.name].length);
			a[a.clip.name].time = r;
		}
		// An a of 0 gives speed 1.5, 4 gives 1.3, and 10 gives 1.
		a[a.clip.name].speed = (10 - Cont.use.data.games[1].a) / 20f + 1f;
		a.Play();
		yield return new WaitForSeconds((a[a.clip.name].length - a[a.clip.name].time) / a[a.clip.name].speed);
		if (cw == cWork && a != null)
		{
			StartCoroutine(RestartHuman(c));
		}
	}

	public virtual IEnumerator RestartHuman(int c)
	{
		Destroy(hs[c]);
		// Destroy takes effect at the end of the frame, so waiting lets hs[c] read as null and
		// AddHuman instantiates a new figure.
		yield return new WaitForEndOfFrame();
		StartCoroutine(AddHuman(c, false));
	}

	public virtual void NextMove()
	{
	}
}
