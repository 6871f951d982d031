/*
 * Turns a vertical mouse drag into a paper throw: Update records the press point and starts Drop
 * on release. Drop throws only if the drag spans more than a fifth of the screen height. It then
 * hides the hand paper and the TrashGame arrow, clears the move flag, and spawns a paper aimed by
 * the release x and powered by the release height.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ArmTrashGame : MonoBehaviour
{
	public Rigidbody paperPrefab;

	public GameObject paperInHand;

	public Transform paperSpawn;

	public Animation a;

	public TrashGame tg;

	private float xPos;

	private bool pressed;

	private Vector2 mousePos;

	public virtual void Update()
	{
		if (!a.isPlaying && GameCont.use.games[0].move && Cont.use.helpText[0] == string.Empty)
		{
			if (Input.GetMouseButton(0))
			{
				if (!pressed)
				{
					mousePos = Input.mousePosition;
					pressed = true;
				}
			}
			else if (pressed)
			{
				StartCoroutine(Drop());
			}
		}
	}

	public virtual IEnumerator Drop()
	{
		pressed = false;
		float scrollDist = Mathf.Abs(mousePos.y / Screen.height - Input.mousePosition.y / Screen.height);
		if (scrollDist > 0.2f)
		{
			tg.HideArrow();
			paperInHand.SetActive(false);
			GameCont.use.games[0].move = false;
			a.Play("gameArmDrop");
			yield return new WaitForSeconds(a["gameArmDrop"].length / 3f);
			// Integer division applies here: at 1920x1080, 1080/16 is 67, so dropZone is 603 and
			// xPos becomes 960-164.6=795.4. A release at x 1200, y 540 then gives dir 0.27 (about
			// 24 degrees of yaw) and force 0.5, which is a speed of 10.
			float dropZone = Screen.height / 16 * 9;
			float cMousePos = Input.mousePosition.x;
			xPos = Screen.width / 2;
			if (dropZone < Screen.width)
			{
				xPos -= (Screen.width - dropZone) / 8f;
				cMousePos -= (Screen.width - dropZone) / 8f;
			}
			float dir = (cMousePos - xPos) / dropZone / 1.5f;
			float force = Input.mousePosition.y / Screen.height;
			Vector3 angles = paperSpawn.localEulerAngles;
			angles.y = dir * 90f;
			paperSpawn.localEulerAngles = angles;
			Rigidbody p = Instantiate(paperPrefab, paperSpawn.position, paperSpawn.rotation);
			p.velocity = paperSpawn.TransformDirection(force * 20f, 0f, 0f);
		}
	}

	public virtual void OnDisable()
	{
		pressed = false;
	}
}
