/*
 * Counts an attempt when a thrown paper appears, and starts the next move once the paper nearly
 * stops, falls below y -5 or loses its rigidbody.
 */
using System;
using UnityEngine;

[Serializable]
public class Paper : MonoBehaviour
{
	public Rigidbody r;

	private bool forced;

	private bool ended;

	private TrashGame t;

	public virtual void Start()
	{
		if (GameCont.use != null)
		{
			GameCont.use.Attempt();
		}
	}

	public virtual void Update()
	{
		if (r != null && transform.position.y > -5f && GameCont.use != null)
		{
			// The first time the paper crosses x 0, the TrashGame speed is added once to its z
			// velocity; if no TrashGame is found, the paper is destroyed instead.
			if (transform.position.x < 0f && !forced)
			{
				if (t == null)
				{
					t = FindObjectOfType<TrashGame>();
				}
				if (t != null)
				{
					Vector3 velocity = r.velocity;
					velocity.z = r.velocity.z + t.speed;
					r.velocity = velocity;
				}
				else
				{
					Destroy(gameObject);
				}
				forced = true;
			}
			if (r.velocity.sqrMagnitude < 0.1f && !ended)
			{
				StartCoroutine(GameCont.use.NextMove());
				ended = true;
			}
			return;
		}
		if (!ended)
		{
			StartCoroutine(GameCont.use.NextMove());
		}
		enabled = false;
	}
}
