using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public partial class TrashGame : MonoBehaviour
{
	public GameObject[] gObjs;

	public Cont c;

	public float speed;

	public Texture arrowGUI;

	private bool firstMove;

	private float fmTimer;

	public virtual void OnEnable()
	{
		StartTrashGame(1);
	}

	public virtual void OnDisable()
	{
		// During the tutorial, leaving the game resets games[0].a in Cont's data to 0.
		if (GameCont.use != null && Cont.use != null && GameCont.use.games[0].tutorial)
		{
			Debug.Log("Reset tutorial attempt");
			Cont.use.data.games[0].a = 0;
		}
		if (SceneManager.GetActiveScene().name == "Main")
		{
			// Only in the Main scene does disabling end the game and return the fan to speed 1.
			StartTrashGame(0);
		}
	}

	public virtual void Update()
	{
		if (firstMove)
		{
			// fmTimer loops from 0 to 2 at 1.5 per second, giving one arrow cycle about every 1.33
			// s.
			fmTimer += Time.deltaTime * 1.5f;
			if (fmTimer > 2f)
			{
				fmTimer = 0f;
			}
		}
	}

	public virtual void StartTrashGame(int v)
	{
		// 1 starts the game with the arrow hint shown until the first throw; 0 ends it and the fan
		// goes back to its own speed.
		firstMove = v == 1;
		fmTimer = 0f;
		if (v == 0)
		{
			c.fan["ventilator"].speed = 1f;
		}
	}

	public virtual void OnTriggerEnter(Collider v)
	{
		// A paper that lands in the bin counts a point.
		if (v.GetComponent(typeof(Paper)) != null)
		{
			GameCont.use.Hit();
		}
	}

	public virtual void HideArrow()
	{
		firstMove = false;
	}

	public virtual void NextMove()
	{
		// Random.Range with ints excludes 30, so speed runs from 1.0 to 2.9 in steps of 0.1, and
		// the fan turns at two thirds of it.
		speed = UnityEngine.Random.Range(10, 30) / 10f;
		c.fan["ventilator"].speed = speed / 1.5f;
		gObjs[2].SetActive(true);
	}

	public virtual void OnGUI()
	{
		if (string.IsNullOrEmpty(c.helpText[0]))
		{
			c.GUICurrent(gObjs[1].transform.position, new Vector2((0f - Cont.guiX) * 0.25f, Cont.guiX * 0.1f));
			GUI.Label(new Rect(c.cCurrect.x, Screen.height - c.cCurrect.y, Cont.guiX * 1.65f, Cont.guiX * 0.55f), " ⇒ " + speed, c.TextStyle);
		}
		if (firstMove)
		{
			// Integer division again: a screen height of 1080 px gives an arrow 603 px wide.
			float width = Screen.height / 16 * 9;
			GUI.color = c.times[c.cTime].guiColor;
			// During the first second the arrow stays opaque and its top moves up from 1.65 to
			// 0.65 screen heights; during the second it holds there and fades out.
			float alpha = (fmTimer <= 1f) ? 1f : (2f - fmTimer);
			Color color = GUI.color;
			color.a = alpha;
			GUI.color = color;
			GUI.DrawTexture(new Rect((Screen.width - width) / 2f, Screen.height * (1.65f - ((fmTimer <= 1f) ? fmTimer : 1f)), width, Screen.height / 2), arrowGUI);
			GUI.color = Color.white;
		}
	}
}
