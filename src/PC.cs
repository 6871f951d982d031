/*
 * Runs a desk computer in a Unity scene and draws an in-game shop on its screen. It picks which of
 * several computer models is active from saved shop data, and switches the screen between
 * slideshow frame sets for the chosen activity. Each frame it keeps the entries of the co click
 * menu in step with game data. OnGUI and ShopRenderer draw the shop as a scrolling row of
 * categories, items, or the entries flagged s or o that GetOrder collects. The scroll offset line
 * is shared between Update and ShopRenderer, and the open view is held in openMainItem, openItem
 * and openOrder. ShopExitWithText closes the shop to show a message, and Update reopens it once
 * the help text is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Linq;


[System.Serializable]
public class PC : MonoBehaviour
{
	/// <summary>
	/// Click menu whose entries actions[0] to actions[3] are rewritten by Update and UpdateAction.
	/// </summary>
	public ClickObject co;
	public bool startPC;
	/// <summary>
	/// Indexed by c.data.pcUpg, and its reciprocal is shown as the upgrade factor; the last index
	/// offers no further upgrade.
	/// </summary>
	public float[] upgradeCoof;
	/// <summary>
	/// One animation per computer model, indexed by pcNum, as are ss, win and objs.
	/// </summary>
	public Animation[] anim;
	public slideshow[] ss;
	public Light pcLight;
	public Texture[] code;
	public Texture[] learning;
	public Texture[] internet;
	public Texture[] games;
	public GUISkin skin;
	/// <summary>
	/// Index 0 is the shop screen texture, 1 the backdrop behind prices, 2 the cover on the left
	/// edge, and 3 the hint drawn below a scrollable row.
	/// </summary>
	public Texture[] shop;
	/// <summary>
	/// Shop categories, with the same indexing as c.data.shop.
	/// </summary>
	public MainItem[] item;
	public Action[] cheat;
	public Texture[] win;
	public Texture blank;
	public int pcNum;
	public GameObject[] objs;
	public Cont c;
	/// <summary>
	/// Horizontal scroll offset in item widths; every entry shifts left by line * 1.3 * guiX.
	/// </summary>
	float line;
	/// <summary>
	/// 1-based index of the open category, or 0 at top level; openItem is the 1-based index of the
	/// item shown in detail.
	/// </summary>
	int openMainItem;
	int openItem;
	/// <summary>
	/// Set when the shop was closed to show a message, so Update can reopen it afterwards.
	/// </summary>
	bool hideShop;
	/// <summary>
	/// Progress through the button sequence checked by CheatActivate; 11 means the sequence is
	/// complete.
	/// </summary>
	int ch;
	public OrderItem[] cOrders;
	bool openOrder;
	/// <summary>
	/// Upper scroll bound, equal to the entry count minus two.
	/// </summary>
	float lineLimit;
	/// <summary>
	/// x is the category and y the item of the purchase that Buy prepares and ContinueBuy
	/// completes.
	/// </summary>
	Vector2 cBuy;

	public virtual IEnumerator Start ()
	{
		ActivatePC();
		// The code below runs only after the first frame has finished rendering.
		yield return new WaitForEndOfFrame();
		
		// When the player is already at the computer, the mesh alpha is set to 0 and the slideshow
		// for the current activity resumes; cAction2 values 1, 2, 4 and 8 map to Work, Internet,
		// Games and Learning.
		if (c.player.cAction == 2) {
			int a;
			Color b;
			b = anim[pcNum].GetComponent<MeshRenderer>().material.color;
			a = 0;
			b.a = a;
			anim[pcNum].GetComponent<MeshRenderer>().material.color = b;
			startPC = true;
			switch (c.player.cAction2) {
				case 1:
					Work();
					break;
				case 2:
					Internet();
					break;
				case 4:
					Games();
					break;
				case 8:
					Learning();
					break;
			}
		}
		
		for (int i =0; i < item[0].item.Length; i++) item[0].item[i].about = string.Format(Localization.GetText(124), c.pillowsSet[i].coof);
		// Chairs with a coefficient of 1 or more get no text; a coefficient of 0.8 shows Round(0.2
		// * 100) = 20.
		for (int i =0; i < item[8].item.Length; i++) item[8].item[i].about = c.chairsSet[i].coof >= 1 ? string.Empty : string.Format(Localization.GetText(241), Mathf.Round((1 - c.chairsSet[i].coof) * 100), Localization.GetText(15));
	}

	public virtual void ActivatePC ()
	{
		// The in-use index of shop group 2 selects the model, and only objs[pcNum] stays active;
		// an out-of-range index leaves every model inactive.
		pcNum = c.data.shop[2].cUse;
		for (int i = 0; i < objs.Length; i++) objs[i].SetActive(pcNum == i);
		item[2].item[0].about = string.Format(Localization.GetText(211), 2, "\n", 2) + "\n" + Localization.GetText(259); 
		item[2].item[1].about = string.Format(Localization.GetText(211), 2, "\n", 4) + "\n" + Localization.GetText(260);
		item[2].item[2].about = string.Format(Localization.GetText(211), 4, "\n", 8) + "\n" + Localization.GetText(259); 
		// Clearing startPC makes Update run StartPC again on the next frame if the player is at
		// the computer.
		startPC = false;
	}

	public virtual void ObjectAnswer ()
	{
		if (c.data.eat.s) {
			c.eatBag.SetActive(false);
			c.eats[c.data.cEat].obj.SetActive(true);
		}
	}

	public virtual void Learning ()
	{
		// Runs only while the work level is below the last stage; the frames run learning, then
		// code, then learning again.
		if (c.data.wl.n < c.workStages.Length - 1) {
			ss[pcNum].enabled = false;
			ss[pcNum].tex = learning.Concat(code).ToArray().Concat(learning).ToArray();
			ss[pcNum].interval = 0.3f;
			ss[pcNum].enabled = true;
		}
	}

	public virtual void Work ()
	{
		if (!c.data.lOff) {
			ss[pcNum].enabled = false;
			ss[pcNum].tex = code;
			ss[pcNum].interval = 0.2f;
			ss[pcNum].enabled = true;
		}
	}

	public virtual void Internet ()
	{
		ss[pcNum].enabled = false;
		ss[pcNum].tex = internet;
		ss[pcNum].interval = 1.5f;
		ss[pcNum].enabled = true;
	}

	public virtual void Games ()
	{
		ss[pcNum].enabled = false;
		// Models 1 and 3 show their idle texture instead of game frames.
		if (pcNum != 1 && pcNum != 3) {
			ss[pcNum].tex = games;
			ss[pcNum].interval = 0.06f;
			ss[pcNum].enabled = true;
		} else ResetScreen();
	}

	public virtual void ResetScreen ()
	{
		ss[pcNum].mat.SetTexture("_MainTex", win[pcNum]);
	}

	public virtual void Shop ()
	{
		ss[pcNum].enabled = false;
		ss[pcNum].mat.SetTexture("_MainTex", shop[0]);
	}

	public virtual void Update ()
	{
		if (startPC) {
			// With an item open in a category or order list, line eases toward openItem - 0.65 at
			// 5 units per second, e.g. 2.35 for openItem 3. Otherwise, while the shop is open and
			// no help text shows, scroll input is clamped to 0..lineLimit.
			if (openItem != 0 && (openMainItem != 0 || openOrder)) line = Mathf.MoveTowards(line, openItem - 0.65f, 5 * Time.deltaTime);
			else if (c.shop && string.IsNullOrEmpty(c.helpText[0])) line = CameraCont.use.Scroll(0, line, new Vector2(0, lineLimit), 7, false);
			
			// The last chosen activity is remembered on its menu entry: 2 and 4 go on entry 0, and
			// 1 and 8 on entry 1.
			if (c.player.cAction2 == 2 || c.player.cAction2 == 4) co.actions[0].num = c.player.cAction2;
			else if (c.player.cAction2 == 1 || c.player.cAction2 == 8) co.actions[1].num = c.player.cAction2;
			
			// Runs every frame, so it restores the food entry after UpdateAction disabled all
			// entries.
			co.actions[2].enabled = !c.data.lOff || c.data.eat.s;
			co.actions[2].nextSelect = c.data.eat.s || c.data.eat.o || c.data.lOff ? 0 : 1;
			co.actions[3].hide = !c.data.spice;
			
			c.player.playerSettings[2].guiCurrect.y = c.data.events[6] != 2 ? 0.85f : 0.35f;
			
			// A food option is enabled only while the money covers its price.
			for (int i = 0; i < c.eats.Length; i++) co.actions[2].actions[i].enabled = c.data.money >= c.eats[i].price;
			
			co.actions[2].message = co.actions[2].nextSelect == 0 ? "EatSelect" : string.Empty;
			// With only o set, text 68 is shown; with s set, the selected food's own text is
			// shown.
			co.actions[2].about = (c.data.eat.s || c.data.eat.o) && c.data.cEat < co.actions[2].actions.Length ? Localization.GetText(!c.data.eat.s ? 68 : co.actions[2].actions[c.data.cEat].aboutNum) : string.Empty;
			co.actions[2].textColor = c.data.eat.s ?  new Color(0.1f, 0.9f, 0.1f, 1) : c.data.eat.o ? Color.yellow : Color.white; 
		}
		
		// On arrival UpdateAction runs once and the computer starts unless lOff is set. startPC is
		// set either way, so this branch runs once per visit, and leaving runs EndPC.
		if (c.player.cAction == 2 && !startPC) {
			UpdateAction();
			if (!c.data.lOff && !startPC) StartPC();
			startPC = true;
		} else if (c.player.cAction != 2 && startPC) EndPC();
		// Reopens a shop that ShopExitWithText closed, once the message has been dismissed.
		if (hideShop && string.IsNullOrEmpty(c.helpText[0])) {
			c.player.Shop(true);
			hideShop = false;
		}
	}

	public virtual void StartPC ()
	{
		ActivatePC();
		ResetScreen();
		if (!c.data.lOff) {
			pcLight.enabled = true;
			anim[pcNum].Play("startPC");
		}
	}

	public virtual void EndPC ()
	{
		ss[pcNum].enabled = false;
		// The off animation also plays under lOff if the light is still on, so a running computer
		// is switched off.
		if (!c.data.lOff || pcLight.enabled) {
			pcLight.enabled = false;
			anim[pcNum].Play("endPC");
		}
		startPC = false;
	}

	public virtual void UpdateAction ()
	{
		Vector3 v;
		// v.x holds the earning, and v.y starts at 5 for model 0; it becomes 2.5 for models 1 and
		// 2 and 1.25 for model 3.
		v = new Vector3(c.GetWorkEarning(0), 5, 0);
		if (pcNum == 3) v.y = 1.25f;
		else if (pcNum > 0) v.y = 2.5f;
		
		co.actions[0].nextSelect = c.data.lOff ? 0 : 1;
		co.actions[1].nextSelect = !(c.data.wl.n < c.workStages.Length - 1 && !c.data.lOff) ? 0 : 1;
		co.actions[2].nextSelect = c.data.eat.s || c.data.eat.o || c.data.lOff ? 0 : 1;
		
		co.actions[0].message = co.actions[0].nextSelect != 1 ? "Work" : string.Empty;
		co.actions[1].message = co.actions[1].nextSelect != 1 ? "Work" : string.Empty;
		
		co.actions[1].messageHimself = co.actions[1].nextSelect != 1 ? "Work" : string.Empty;
		co.actions[1].disableAction = !(co.actions[1].nextSelect == 1);
		if (co.actions[1].nextSelect == 1) {
		 	v.z = c.GetWorkEarning(1);
		 	// The remaining stage time, workStages[n] - t, is halved while speedTime is positive.
		 	co.actions[1].actions[0].about = string.Format(Localization.GetText(326), v.y, c.TextTimer((c.workStages[c.data.wl.n] - c.data.wl.t) / (c.data.speedTime <= 0 ? 1 : 2), false), v.z, v.x);
		}
		
		co.actions[1].about = !c.data.lOff ? string.Format(Localization.GetText(40), (v.x / (c.data.speedTime <= 0 ? 1 : 2)), v.y) : string.Empty;
		co.actions[1].actions[1].about = co.actions[1].about;
		co.actions[0].actions[2].enabled = (pcNum == 0 || pcNum == 2);
		
		v.x = InternetCalmCoof() / 2;
		co.actions[0].actions[1].about = string.Format(Localization.GetText(35), v.x);
		if (co.actions[0].actions[2].enabled) {
			// Model 2 shows 1 / upgradeCoof at the current level, e.g. 0.5 gives 2; the other
			// model shows 4.
			v.x = pcNum != 2 ? 4 : 1 / upgradeCoof[c.data.pcUpg];
			co.actions[0].actions[2].aboutNum = 0;
			co.actions[0].actions[2].about = string.Format(Localization.GetText(36), v.x);
		} else co.actions[0].actions[2].aboutNum = 259;
		
		// This overrides every enabled flag set above whenever lOff is set.
		foreach (MainActions i in co.actions) i.enabled = !c.data.lOff;
	}

	public static float InternetCalmCoof ()
	{
		// 2 to the power pcNum + 1, so model 0 gives 2 and model 3 gives 16; UpdateAction shows
		// half of it.
		return Mathf.Pow(2, Cont.use.pc.pcNum + 1);
	}

	public virtual void ShopRenderer (ShopItem[] v, bool main, int dcu)
	{
		float a;	
		Rect b;
		// Square slots are guiX * 1.25 wide with a 1.3 * guiX step; the first sits at centre -
		// guiX, shifted left by the scroll.
		b = new Rect((Screen.width / 2)- Cont.guiX - (line * Cont.guiX * 1.3f), (Screen.height / 2) - Cont.guiX * 0.875f, Cont.guiX * 1.25f, Cont.guiX * 1.25f);
		
		float side = 0.675f;
		if (pcNum > 0) side = 1;
		
		if (openItem == 0) {
			// Only rows with more than two entries scroll; shorter rows reset line to 0.
			if (v.Length > 2) {
				lineLimit = v.Length - 2;
				GUI.DrawTexture(new Rect((Screen.width / 2)- Cont.guiX * 0.125f, (Screen.height / 2) + Cont.guiX * 1.1f, Cont.guiX * 0.75f, Cont.guiX * 0.75f), shop[3]);
			} else line = 0;
		}
		
		// At top level, or in a category or order list, h is the saved state of the entry and
		// gives its price and status.
		Item h = null;
		for (int i = 1; i <= v.Length; i++) {
			if (v[i - 1] != null) {
				
				if (!main) h = GetContItem(i);
				if (openItem == 0 || openItem == i) {
					// a insets the picture on both sides by texDiff item widths.
					a = v[i - 1].texDiff * Cont.guiX;

					// Entries further left than centre - 1.675 * guiX are skipped, unless they are
					// the open one.
					if (openItem == i || b.x >= (Screen.width / 2)- Cont.guiX * 1.675f) {
						bool d;

						d = false;
						
						if (b.x <= (Screen.width / 2) + Cont.guiX * 0.6f) {
							
							GUI.Label(new Rect(b.x, b.y + Cont.guiX * 1.275f, b.width, b.height - Cont.guiX * 0.5f), Localization.GetText(v[i - 1].nameNum));
							
							if (h != null && v[i - 1].price != 0) {
								skin.label.normal.textColor = new Color(1, 0.45f, 0);
								string e;
								e = string.Empty;
								if (h != null) if (h.s) e = Localization.GetText(131); else if (h.o) e = Localization.GetText(132);
								if (string.IsNullOrEmpty(e)) e = v[i - 1].price + " ₽";
								GUI.Label(new Rect(b.x, b.y + Cont.guiX * 1.45f, b.width, b.height - Cont.guiX * 0.5f), e);
								GUI.DrawTexture(new Rect(b.x, b.y + Cont.guiX * 1.2f, b.width, b.height - Cont.guiX * 0.2f), shop[1]);
							}
							
							skin.label.normal.textColor = Color.black;
						}
						if (b.x <= (Screen.width / 2) + Cont.guiX * 0.3f) {
							d = GUI.Button(new Rect(b.x, b.y, b.width, b.height), string.Empty);
							
							GUI.DrawTexture(new Rect(b.x + a, b.y, b.width - a * 2, b.height), v[i - 1].tex);
						
							// Details appear only after the open item has slid left. With line at
							// openItem - 0.65, its x is centre - guiX - 0.35 * 1.3 * guiX = centre
							// - 1.455 * guiX, which passes the 1.4 limit.
							if (openItem == i && b.x <= (Screen.width / 2)- Cont.guiX * 1.4f) {
								if (v[i - 1].aboutNum != 0) v[i - 1].about = Localization.GetText(v[i - 1].aboutNum);
								GUI.Label(new Rect(b.x + Cont.guiX * 1.2f, b.y, b.width + Cont.guiX * 0.6f, b.height + Cont.guiX * 0.5f), v[i - 1].about);
								
								int e;
								e = 0;
								int f = i;
								// In an order list, the entry maps back to its category and item,
								// and openMainItem is set to that category.
								if (openOrder) {
										openMainItem = cOrders[i - 1].groupNum + 1;
										f = cOrders[i - 1].itemNum + 1;
								}
								// Free entries and entries flagged s get a use button unless cUse
								// already equals f + dcu; group 3 item 2 in use gets an upgrade
								// button instead. o entries show the o status, and all others a
								// buy button.
								if (h.s || v[i - 1].price == 0) {
									if (c.data.shop[openMainItem - 1].cUse != f + dcu) e = 82;
									else if (openMainItem == 3 && f == 2) e = 312;
								} else if (h.o) e = 106;
								else e = 129;
								
								if (e != 0 && GUI.Button(new Rect(b.x + Cont.guiX * 1.25f, b.y + Cont.guiX * 1.25f, b.width + Cont.guiX * 0.5f, b.height / 2), Localization.GetText(e)) && string.IsNullOrEmpty(c.helpText[0])) if (h.s || v[i - 1].price == 0) {
									if (c.data.shop[openMainItem - 1].cUse != f + dcu) UseItem(openMainItem - 1, f - 1);
									else if (openMainItem == 3 && f == 2) UpgradeEvent();
								} else if (h.o) ShopExitWithText(Localization.GetText(106), OrderText(v[i - 1].nameNum, (float)h.t));
								else Buy(openMainItem - 1, f - 1);
							}
						} else if (b.x < (Screen.width / 2) + Cont.guiX * 1.7f) {
							float g;
							// Past the full-draw limit, the entry is clipped at centre + 1.6 *
							// guiX, and the texture's u range shrinks in the same ratio.
							g = ((Screen.width / 2) + Cont.guiX * 1.6f) - (b.x + a);
							if (g > b.width - a * 2) g = b.width - a * 2;
							if (g > 0) {
								d = GUI.Button(new Rect(b.x, b.y, g, b.height), string.Empty);
								GUI.DrawTextureWithTexCoords(new Rect(b.x + a, b.y, g, b.height), v[i - 1].tex, new Rect(0, 0, g / Cont.guiX / (1.25f - v[i - 1].texDiff * 2), 1));
							}
						}
						// A click is ignored while help text shows. With no message and no event,
						// it opens the category or the item; an event number starts that event,
						// and a message is sent to cont, or to this object if cont is null.
						if (d && string.IsNullOrEmpty(c.helpText[0])) if (string.IsNullOrEmpty(v[i - 1].message)) if (v[i - 1].eventNum == 0) if (main) {
							openMainItem = i;
							line = 0;
						} else openItem = i;
						else {
							SetEventPrice(v[i - 1], i - 1);
							ShopExitWithText(v[i - 1].eventNum);
						} else {
							if (v[i - 1].cont != null) c.player.Shop(false);
							(v[i - 1].cont == null ? gameObject : v[i - 1].cont).SendMessage(v[i - 1].message);
						}
					}
				}
			}
			// Advances even for null entries, so they leave an empty slot.
			b.x = b.x + Cont.guiX * 1.3f;
		}
		
		if (v.Length == 0) GUI.Label(new Rect(b.x + Cont.guiX * 0.25f, b.y + Cont.guiX * 0.75f, b.width + Cont.guiX, b.height + Cont.guiX * 0.5f), Localization.GetText(130));	
		if (openItem == 0) GUI.DrawTexture(new Rect((Screen.width / 2) - Cont.guiX * (0.975f + side), b.y, Cont.guiX * side, Cont.guiX * 1.95f), shop[2]);
	}

	public virtual void SetEventPrice (ShopItem v, int i)
	{
		// Free entries leave the answer unchanged; the state checked is that of the first saved
		// item in group i.
		if (v.price != 0) if (c.data.shop[i].items[0].s) c.actionEvents[v.eventNum].@event.answer[0].name = Localization.GetText(131);
		else if (c.data.shop[i].items[0].o) c.actionEvents[v.eventNum].@event.answer[0].name = Localization.GetText(132);
		else c.actionEvents[v.eventNum].@event.answer[0].name = Localization.GetText(129) + c.Space() + "(" + v.price + c.Space() + Localization.GetText(234) + ")";
	}

	public virtual void UpgradeEvent ()
	{
		StartCoroutine(c.ResetText(1));
		c.actionEvents[16].@event.text = string.Format(Localization.GetText(313), 1 / upgradeCoof[c.data.pcUpg]);
		// E.g. at level 0 with upgradeCoof[1] = 0.5, this shows 2 and 1000; the last level shows
		// text 315 instead.
		if (c.data.pcUpg < upgradeCoof.Length - 1) c.actionEvents[16].@event.answer[0].name = Localization.GetText(129) + c.Space() + string.Format(Localization.GetText(314), 1 / upgradeCoof[c.data.pcUpg + 1], ((1 / upgradeCoof[c.data.pcUpg + 1]) * 500));
		else c.actionEvents[16].@event.answer[0].nameNum = 315;
		ShopExitWithText(16);
	}

	public virtual string OrderText (int n, float v)
	{
		// A time of zero or less gives the text for a finished order, and a positive time gives
		// the remaining time.
		return v <= 0 ? (string.Format(Localization.GetText(108), Localization.GetText(n)) + "\n" + string.Format(Localization.GetText(69), string.Empty)) : string.Format(Localization.GetText(107), Localization.GetText(n), c.TextTimer(v, true)); 
	}

	public virtual Item GetContItem (int i)
	{
		Item a;
		// i is 1-based. The top level returns null, and an order list reads through cOrders' group
		// and item numbers.
		if (openMainItem != 0 || openOrder) {
			if (!openOrder) a = c.data.shop[openMainItem - 1].items[i - 1];
			else a = c.data.shop[cOrders[i - 1].groupNum].items[cOrders[i - 1].itemNum];
		} else a = null;
		return a;
	}

	public virtual void Buy (int mi, int i)
	{
		cBuy = new Vector2(mi, i);
		ShopItem a = item[mi].item[i];
		c.actionEvents[23].@event.nameNum = a.nameNum;
		c.actionEvents[23].@event.text = string.Format(Localization.GetText(442), "\n", a.price, c.TextTimer(item[mi].leadTime, true));
		ShopExitWithText(23);
	}

	public virtual void ContinueBuy ()
	{
		ShopItem i = item[(int) cBuy.x].item[(int) cBuy.y];
		// On success the item is flagged o and its timer t set to the lead time; on failure the
		// shop closes with no event.
		if (c.Purchase(i.price)) {
			c.data.shop[(int) cBuy.x].items[(int) cBuy.y].o = true;
			c.data.shop[(int) cBuy.x].items[(int) cBuy.y].t = item[(int) cBuy.x].leadTime;
			ShopExitWithText(Localization.GetText(109), (string.Format(Localization.GetText(110), Localization.GetText(i.nameNum)) + "\n" + Localization.GetText(111) + " " + c.TextTimer(item[(int) cBuy.x].leadTime, true)));
		} else ShopExitWithText(0);
	}

	public virtual void UseItem (int g, int i)
	{
		c.shop = false;
		c.player.Shop(false);
		switch (g) {
			case 0:
				c.PillowSet(i);
				break;
			case 1:
				StartCoroutine(c.Posters(i, true));
				break;
			case 2:
				// cUse is stored 1-based, and ActivatePC then swaps the model; categories with no
				// case only close the shop and reset the screen.
				c.data.shop[g].cUse = i + 1;
				ActivatePC();
				break;
			case 3:
				c.FiguresMode(i);
				break;
			case 7:
				c.player.SetFace(i);
				break;
			case 8:
				c.ChairSet(i);
				break;
	   }
		ResetScreen();
	}

	public virtual void ShopExitWithText (string v, string v2)
	{
		c.player.Shop(false);
		c.helpText[0] = v;
		c.helpText[1] = v2;
		hideShop = true;
	}

	public virtual void ShopExitWithText (int v)
	{
		c.player.Shop(false);
		// 0 closes the shop without starting an event.
		if (v != 0) c.EventStart(v);
		hideShop = true;
	}

	public virtual void OnGUI ()
	{
		if (c.shop) {
			GUI.skin = skin;
			// Font sizes scale with guiX: 14 points at 100.
			skin.label.fontSize = (int) (14 * Cont.guiX / 100);
			skin.button.fontSize = (int) (14 * Cont.guiX / 100);
			if (ch != 11) {
				// Each list button rebuilds cOrders from the s or o flags and also counts as a
				// step in the CheatActivate sequence.
				if (GUI.Button(new Rect((Screen.width / 2) - Cont.guiX * 0.4f, (Screen.height / 2) - Cont.guiX * 1.425f, Cont.guiX, Cont.guiX * 0.3f), Localization.GetText(131))) {
					GetOrder(1);
					CheatActivate(true);
					openMainItem = 0;
					openItem = 0;
					openOrder = true;
				}
				if (GUI.Button(new Rect((Screen.width / 2) + Cont.guiX * 0.7f, (Screen.height / 2) - Cont.guiX * 1.425f, Cont.guiX, Cont.guiX * 0.3f), Localization.GetText(132))) {
					GetOrder(2);
					CheatActivate(false);
					openMainItem = 0;
					openItem = 0;
					openOrder = true;
				}
				skin.button.fontSize = (int) (20 * Cont.guiX / 100);
				if (openOrder) ShopRenderer(cOrders, false, 0);
				else if (openMainItem == 0) ShopRenderer(item, true, 0);
				else if (openMainItem - 1 < item.Length && openMainItem - 1 < c.data.shop.Length) ShopRenderer(item[openMainItem - 1].item, false, item[openMainItem - 1].diffCUse);
			} else {
				GUI.Label(new Rect((Screen.width / 2) - Cont.guiX, (Screen.height / 2) - Cont.guiX * 1.35f, Cont.guiX * 2, Cont.guiX * 0.5f), "Cheats:");
				for (int i = 0; i < cheat.Length; i++) if (GUI.Button(new Rect((Screen.width / 2) - Cont.guiX, ((Screen.height / 2) - Cont.guiX) + (Cont.guiX * 0.45f) * i, Cont.guiX * 2, Cont.guiX * 0.4f), cheat[i].name)) c.SendMessage(cheat[i].message);	
			}
			GUI.skin = c.skin;
			if (string.IsNullOrEmpty(c.helpText[0]) && GUI.Button(new Rect(Screen.width-Cont.guiX * 1.025f, Screen.height-Cont.guiX * 0.525f, Cont.guiX, Cont.guiX / 2), Localization.GetText(81))) ShopBack();
		}
	}

	public virtual void SetCategory (int v)
	{
		openMainItem = v;
		openItem = 0;
	}

	public virtual void CheatActivate (bool v)
	{
		// ch advances only when the button pressed matches the step. The sequence is first, first,
		// second, first, first, second, first, second, first, second, second, and it reaches 11 to
		// show the cheat list; any other press resets ch to 0.
		if (v && (ch == 0 || ch == 1 || ch == 3 || ch == 4 || ch == 6 || ch == 8) || !v && (ch == 2 || ch == 5 || ch == 7 || ch == 9 || ch == 10)) ch++;
		else ch = 0;
	}
	
	public virtual void GetOrder (int v)
	{
		int cnt;
		cnt = 0;
		// The first pass counts matches so the array can be sized; the second fills it, bounded by
		// both item and saved-data lengths.
		for (int i = 0; i < item.Length && i < c.data.shop.Length; i++) {
			for (int l = 0; l < item[i].item.Length && l < c.data.shop[i].items.Length; l++) {
				if ((c.data.shop[i].items[l].s && v == 1) || (c.data.shop[i].items[l].o && v == 2)) cnt++;
			}
		}
		if (cnt != 0) {
			cOrders = new OrderItem[cnt];
			cnt = 0;
			for (int i = 0; i < item.Length && i < c.data.shop.Length; i++) {
				for (int l = 0; l < item[i].item.Length && l < c.data.shop[i].items.Length; l++) {
					if ((c.data.shop[i].items[l].s && v == 1) || (c.data.shop[i].items[l].o && v == 2)) {
						// The JsonUtility round trip builds a separate OrderItem carrying the
						// ShopItem's serialized fields.
						cOrders[cnt] = JsonUtility.FromJson<OrderItem>(JsonUtility.ToJson(item[i].item[l]));
						cOrders[cnt].groupNum = i;
						cOrders[cnt].itemNum = l;
						cnt++;
					}
				}
			}
		} else cOrders = new OrderItem[0];
	}


	public virtual void ShopBack ()
	{
		// Back steps out one level at a time: item, then category or order list, then closing the
		// shop. In the cheat view it only resets ch.
		if (ch != 11) if (openItem != 0) {
			if (openMainItem != 0) BackCurrect(openItem, item[openMainItem - 1].item.Length - 2);
			else if (openOrder) BackCurrect(openItem, cOrders.Length - 2);
			openItem = 0;
		} else if (openMainItem != 0) {
			BackCurrect(openMainItem, item.Length - 2);
			openMainItem = 0;
		} else if (openOrder) openOrder = false;
		else {
			c.player.Shop(false);
			ResetScreen();
		} else ch = 0;
	}

	public virtual void BackCurrect (int v, int l)
	{
		line = v - 1;
		if (line > l) line = l;
	}
}
