/*
 * A clickable scene object that walks the player to a clamped point or starts a numbered player
 * action, then opens a fading pop-up menu of its actions when the player is in range. Click leads,
 * directly or through ObjectAnswer, to GUIStat. GUIStat switches the menu on or off. Update
 * animates the alpha and X offset, and OnGUI draws up to two nested submenu levels chosen through
 * the cca and cca2 indices. Each drawn row advances the shared c.cCurrect cursor, so the drawing
 * calls depend on their order. Closing keeps the menu flag set until the alpha has faded to zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClickObject : MonoBehaviour {

    public string objName;
    public int objNameNum;
    public bool plane;
    /// <summary>
    /// When false, a click skips walking and answers at once through ObjectAnswer, and a repeated
    /// answer closes an open menu.
    /// </summary>
    public bool go = true;
    /// <summary>
    /// The x component is the lower bound and y the upper bound for the clamp in Click; goLimitZ
    /// works the same way on the z axis.
    /// </summary>
    public Vector2 goLimitX = new Vector2(-4, 4);
    public Vector2 goLimitZ = new Vector2(-8, -2);
    public int playerScaleX;
    public bool guiStat = true;
    public int actionNum;
    public int ignoreActionNum;
    /// <summary>
    /// Zero disables the range check, a positive value is a radius, and a negative value makes
    /// CheckDist always fail.
    /// </summary>
    public float maxDist;
    public Vector3 customTarget;
    public float guiX;  // Координата игрока на GUI при селекте этого объекта
    public int nootropNum;
    public float sideButton; //Для view
    public MainActions[] actions;
    public Cont c;
    public Vector3 customGUIPosition;
    bool menu; //GUI меню
    bool tMenu; //Рендерить ли меню?
    /// <summary>
    /// Menu alpha moves toward tColorA at 5 per second, so a full fade takes 0.2 seconds; row
    /// buttons react only at exactly 1.
    /// </summary>
    float colorA;
    float tColorA;
    /// <summary>
    /// Index of the open first-level submenu row, and cca2 the second level; -1 means none is open.
    /// </summary>
    int cca = -1;
    int cca2 = -1;
    float targetX;
    Vector2 localGuiCurrect;
    Vector2 cGUICurrect;
    public Boo.Lang.ICallable guiRender;
    bool speedRenderer;

    public virtual void Start(){
    	// Indexes playerSettings by actionNum even when it is 0, so that entry must exist.
    	targetX = c.player.playerSettings[actionNum].guiCurrect.x;
    }

    public virtual void Update () {

    	//Move
        if(actionNum != 0)
            c.player.playerSettings[actionNum].guiCurrect.x = Mathf.MoveTowards(c.player.playerSettings[actionNum].guiCurrect.x, targetX, Time.deltaTime * 5);
        else if(customGUIPosition != Vector3.zero)
            localGuiCurrect.x = Mathf.MoveTowards(localGuiCurrect.x, targetX, Time.deltaTime * 5);

        //Если игрок пошёл куда-то другое, когда объект был выбран
    	if(menu){
    		// The bool becomes 0 or 1, the alpha target for the fade.
    		tColorA = System.Convert.ToInt32(tMenu);
    		colorA = Mathf.MoveTowards(colorA, tColorA, Time.deltaTime * 5);

		    // Leaving range while the menu is shown fades it out and, through GUIStat(false,
		    // false), also calls c.GUIStat(false).
		    if(!CheckDist())
        		StartCoroutine(GUIStat(false, false));
	    }

    }

    public virtual void Click(Vector3 v){
        // Disabled components ignore clicks, and a nonzero ignoreActionNum blocks clicks while the
        // player's current action equals it.
        if(enabled)
        if((c.player.cAction != ignoreActionNum || ignoreActionNum == 0)){

            // Other menus are closed first, so only this object's menu can open.
            Cont.use.CloseAllClickObjects();
            //При нажатии на игрое, если он уже выполняет какое-либо действие (по умолчанию 0) и этот объект не ожидается
            if(c.player.cAction != actionNum || actionNum == 0) {
                //Idle or Walk
                if((plane || customTarget != Vector3.zero) && go){

                        // A custom target replaces the click point but is still clamped below.
                        if(customTarget != Vector3.zero)
                            v = customTarget;

                        // The nested ternaries clamp the value: with goLimitX (-4, 4), x = 6
                        // becomes 4, x = -5 becomes -4 and x = 1 stays 1.
                        v.x = v.x >= goLimitX.x ? v.x <= goLimitX.y ? v.x : goLimitX.y : goLimitX.x;
                        v.z = v.z >= goLimitZ.x ? v.z <= goLimitZ.y ? v.z : goLimitZ.y : goLimitZ.x;
                        c.player.Go(v, gameObject);

                    }else if(!go)
                        SendMessage("ObjectAnswer");

                //При положительном значении действия начинай его
                if(actionNum != 0)
                    StartCoroutine(c.player.Action(actionNum, gameObject));
            }else
                SendMessage("ObjectAnswer");
        }
    }

    public virtual void ObjectAnswer(){

        //Поменять размер игрока
        if(playerScaleX != 0)
            c.player.transform.localScale = new Vector3(playerScaleX, c.player.transform.localScale.y, c.player.transform.localScale.z);

        //Если есть действия, то отобразить GUI
        if(actions.Length > 0){
        	//Выключи другие GUI
	        if(!c.player.guiStat && customGUIPosition == Vector3.zero && go) //Custom GUI имеет свои параметры
            	StartCoroutine(c.GUIStat(true));

        	//Включить своё
        	if(!menu || go){

		        if(CheckDist())
	            	StartCoroutine(GUIStat(true, true));

        	}else
        		StartCoroutine(GUIStat(false, false));

        }
    }

        //Проверка дистанции, от вызываемого объекта
    public virtual bool CheckDist(){
    	// For example, maxDist 3 with the player 2.5 away gives true, and at 3 away it gives
    	// false.
    	return maxDist == 0 ? true : maxDist > 0 ? Vector3.Distance(transform.position, Cont.use.player.transform.position) < maxDist : false;
    }

    //Нужно выводить GUI заранее, нельзя вырезать OnGUI
    public virtual void OnGUI(){

        // Drawing needs this object's menu flag, c.guiStat and guiStat all set.
        if(menu && c.guiStat && guiStat){

            GUI.skin = c.skin;

            // If the player has switched to a different action, the menu fades out instead.
            if(c.player.cAction == actionNum || actionNum == 0){

			    if(customGUIPosition != Vector3.zero)
			            c.GUICurrent(customGUIPosition + (Vector3)localGuiCurrect, Vector2.zero);
				else
			        c.player.GUICurrent();

			    // Clamping skips camera scrolling and keeps the 1.65 guiX wide window inside the
			    // screen width.
			    if(!CameraCont.use.scrollStat){
				    //Ограничения по X позиция на экране
				    if(c.cCurrect.x < 0)
				        c.cCurrect.x = 0;
				    else if(c.cCurrect.x > Screen.width - Cont.guiX * 1.65f)
				        c.cCurrect.x = Screen.width - Cont.guiX * 1.65f;
			    }

		        // The cursor is saved before submenu shifts, so guiRender receives the top-level
		        // position.
		        cGUICurrect = c.cCurrect;

		        if(objNameNum != 0)
			        objName = Localization.GetText(objNameNum);

		        int lastAction;
		        bool ySideCheck;

		        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, colorA);

		        if(nootropNum != 0)
		            if(nootropNum != cca + 1)
		                c.DoubleButton(new Vector2(c.cCurrect.x + Cont.guiX * 1.6f, c.cCurrect.y + Cont.guiX * (0.525f * nootropNum)), 0);

		        RenderSelectAction(actions, objName, false, sideButton);

		        if(guiRender != null)
		            guiRender.Call(new object[]{ cGUICurrect });

		        // The object's own guiX applies only while no submenu is open.
		        if(guiX != 0)
		            if(cca == -1)
		                targetX = guiX;

		        if(cca != -1){

		            if(actions[cca].guiX != 0)
		                targetX = actions[cca].guiX;

		            // Example: cca 0, shift -1 and three children give lastAction -1; then -1 + 3
		            // > -2 and -1 < 2, so ySideCheck is true and customGUI becomes 2.
		            lastAction = cca + actions[cca].childActionYSide;
		            ySideCheck = lastAction + actions[cca].actions.Length > -2 && lastAction < 2;

		            if(actionNum != 0)
		                c.customGUI = ySideCheck ? 2 : 1;

		            // Each level moves two guiX sideways, past the window width, to the right or
		            // to the left when coofGShift is at most 0.
		            c.cCurrect.x += Cont.guiX * 2 * (c.player.playerSettings[c.player.cAction].coofGShift <= 0 ? -1 : 1);
		            // The submenu is lowered to the chosen row by counting visible rows and then
		            // shifted by childActionYSide rows.
		            AddYCCurrect(actions, cca);
		            c.cCurrect.y += actions[cca].childActionYSide * Cont.guiX * 0.525f;
		            if(nootropNum == cca + 1)
		                c.DoubleButton(new Vector2(c.cCurrect.x + Cont.guiX * 1.6f, c.cCurrect.y + Cont.guiX * 0.1f), 0);

		            RenderSelectAction(actions[cca].actions, Localization.GetText(actions[cca].nameNum), actions[cca].childActionYSide < 0, 0);

		            if(cca2 != -1){

		                if(actions[cca].actions[cca2].guiX != 0)
		                    targetX = actions[cca].actions[cca2].guiX;

		                // The second-level row and its shift add to the running offset used for
		                // customGUI 3 or 2.
		                lastAction += cca2 + actions[cca].actions[cca2].childActionYSide + 1;

		                if(ySideCheck && actionNum > 0)
		                    c.customGUI = lastAction + actions[cca].actions[cca2].actions.Length > -2 && lastAction < 2 ? 3 : 2;
		                
		                c.cCurrect.x += Cont.guiX * 2 * (c.player.playerSettings[c.player.cAction].coofGShift <= 0 ? -1 : 1);
		                AddYCCurrect(actions[cca].actions, cca2);
		                c.cCurrect.y += actions[cca].actions[cca2].childActionYSide * Cont.guiX * 0.525f;

		                RenderSelectAction(actions[cca].actions[cca2].actions, Localization.GetText(actions[cca].actions[cca2].nameNum), actions[cca].actions[cca2].childActionYSide < 0, 0);
		            }

		        }

            }else
                StartCoroutine(GUIStat(false, false));

        }

    }

    /// <summary>
    /// Draws one window and one row per visible action at c.cCurrect. ySideStat mirrors the
    /// highlight side for upward submenus, and sb adds extra height above the rows.
    /// </summary>
    public virtual void RenderSelectAction(ObjectAction[] v, string title, bool ySideStat, float sb){

        if(v != null){

	    int cs;
            // The count is the visible rows plus one for the title: four actions with one hidden
            // give c2 4, a height of guiX·4·0.55 plus guiX·sb.
            int c2 = v.Length + 1;

            // A window lying entirely off screen horizontally is not drawn at all.
            if(!(c.cCurrect.x >= Screen.width || c.cCurrect.x + Cont.guiX * 1.65f <= 0)){

                for(cs=0; cs < v.Length; cs++)
                    if(v[cs].hide)
                        c2--;

                c.RenderWindow(c.cCurrect, new Vector2(Cont.guiX * 1.65f, Cont.guiX * c2 * 0.55f + Cont.guiX * sb), colorA, title + ":");

                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, colorA);

		        float localColor;
                bool select;
                bool styleType;
                Texture tex;
                Rect r;
                float xCoof;
                float sideShift;
                int aNum;
                int time;
                int lastAction;
                c.cCurrect.y += Cont.guiX * sb;

                for(cs=0; cs < v.Length; cs++)
                    if(!v[cs].hide){

                        c.cCurrect.y += Cont.guiX * 0.525f;
                        xCoof = c.player.playerSettings[c.player.cAction].coofGShift;

                        if(v[cs].enabled || v[cs].nextSelect > 0){

                            // A row counts as selected when it is the open submenu at its level:
                            // level 1 is checked against cca and level 2 against cca2.
                            select = v[cs].nextSelect == 1 && cca == cs || v[cs].nextSelect == 2 && cca2 == cs;
                            // A nonzero num equal to the player's cAction2 highlights the row
                            // green.
                            styleType = c.player.cAction2 == v[cs].num && v[cs].num != 0;

                            if(styleType || select){
                                if(styleType){
                                    GUI.skin.button.normal.textColor = new Color(0.1f, 0.9f, 0.1f);
                                    if(v[cs].nextSelect != 0)
                                        GUI.skin.button.normal.textColor -= new Color(-0.1f, 0.05f, -0.1f, 0);

                                    if(!select)
                                        if(ySideStat) xCoof *= -1;

                                }else

                                    GUI.skin.button.normal.textColor = Color.white;

                                if(styleType || select){

                                    tex = null;

                                    if(!select){

                                        if(v[cs].nextSelect == 0)
                                            tex = c.guiTex[xCoof >= 0 ? 2 : 1];

                                    }else{

                                        tex = c.guiTex[xCoof >= 0 ? 4 : 5];
                                        xCoof *= -1;

                                    }

                                    if(tex != null){

                                        r = new Rect();

                                        if(c.cTime == 0)
                                            GUI.color = new Color(0.2f, 0.2f, 0.2f, GUI.color.a * 1.5f);

                                        if(v[cs].childActionYSide == 0 || v[cs].nextSelect == 0)
                                            r = new Rect(c.cCurrect.x + (Cont.guiX * 0.65f) - Cont.guiX * xCoof, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.4f, Cont.guiX * 0.4f);

                                        else{

                                            sideShift = 0;
                                            time = -1;
                                            lastAction = v[cs].childActionYSide;

                                            // For a shifted submenu, a connector of
                                            // |childActionYSide| segments covers the rows in
                                            // between: shift 2 places them at row offsets 1 and 0,
                                            // and shift -2 at -2 and -1.
                                            if(xCoof < 0)
                                                sideShift = 0.1f;

                                            if(lastAction < 0){
                                                lastAction *= -1;
                                                time = 1;
                                            }

                                            r = new Rect(c.cCurrect.x + Cont.guiX * (0.65f + sideShift) - Cont.guiX * xCoof, c.cCurrect.y - Cont.guiX * 0.025f + v[cs].childActionYSide * Cont.guiX * 0.525f, Cont.guiX * 0.3f, Cont.guiX * 0.4f);

                                            for(aNum=0; aNum < lastAction; aNum++)
                                                GUI.DrawTexture(new Rect(c.cCurrect.x + Cont.guiX * (0.665f - (sideShift * 1.4f)) - Cont.guiX * xCoof, c.cCurrect.y + Cont.guiX * 0.175f + (v[cs].childActionYSide + (time - 1) * 0.5f + aNum * time) * Cont.guiX * 0.525f, Cont.guiX * 0.525f, Cont.guiX * 0.525f), c.guiTex[18]);

                                            GUI.DrawTexture(new Rect(c.cCurrect.x + Cont.guiX * (0.93f - (sideShift * 3)) - Cont.guiX * xCoof, c.cCurrect.y - Cont.guiX * 0.082f, Cont.guiX * 0.15f, Cont.guiX * 0.5f), c.guiTex[19]);

                                        }

                                        GUI.DrawTexture(r, tex);
                                        GUI.color = new Color(1, 1, 1, GUI.color.a);
                                    }
                                    if(select)xCoof *= -1;
                                }

                            }else
                                GUI.skin.button.normal.textColor = v[cs].num != 0 ? Color.white : v[cs].textColor;

                        }else
                            GUI.skin.button.normal.textColor = new Color(0.7f, 0.7f, 0.7f);

			            GUI.skin.button.normal.textColor *= c.currectColor;

                        // A localized text overwrites the inline about whenever aboutNum is set.
                        if(v[cs].aboutNum != 0)
                            v[cs].about = Localization.GetText(v[cs].aboutNum);

                        // The side button exists only for help text or a submenu, and the main
                        // button narrows from 1.45 to 1.15 guiX to make room.
                        if(v[cs].about != string.Empty || v[cs].nextSelect != 0){

                            localColor = 1.15f;

                            // A submenu row shows ">" or "<" by the sign of xCoof; otherwise "?"
                            // shows help.
                            if(GUI.Button(new Rect(c.cCurrect.x + Cont.guiX * 1.25f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.3f, Cont.guiX * 0.5f), v[cs].nextSelect > 0 ? xCoof > 0 ? ">" : "<" : "?")){

					            StartCoroutine(c.ButtonClick());

                                // When no submenu opens, the click fills the help text and may
                                // create speed buttons for the enabled nootrop row.
                                if(!NextList(v[cs], cs)){

                            		c.helpText[0] = Localization.GetText(v[cs].nameNum);
                            		c.helpText[1] = v[cs].about;

                                    if(nootropNum == cs + 1 && c.data.speedTime <= 0 && v[cs].enabled)
                                        c.CreateSpeedButtons();

                                }

                            }

                        }else
                            localColor = 1.45f;

			            if(GUI.Button(new Rect(c.cCurrect.x + Cont.guiX * 0.1f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * localColor, Cont.guiX * 0.5f), Localization.GetText(v[cs].nameNum)))
			                if(colorA == 1)
				                Action(v[cs], cs);

                    }

                // The rows advanced are rewound, so the caller's cursor returns to the window top
                // plus the sb offset.
                c.cCurrect.y -= Cont.guiX * 0.525f * (c2 - 1);
                GUI.skin.button.normal.textColor = Color.white;

                if(c.cTime == 1)
                    GUI.skin.button.normal.textColor *= new Color(0.75f, 0.75f, 0.75f);
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
            }

        }

    }

    /// <summary>
    /// Adds one row height for each visible item at or before limit; nothing is added when limit is
    /// out of range. For example, limit 2 with item 1 hidden adds two rows.
    /// </summary>
    public virtual void AddYCCurrect(Action[] v, int limit){
        int cs;

        for(cs=0; cs <= limit; cs++)
            if(v.Length > limit && !v[cs].hide)
                c.cCurrect.y += Cont.guiX * 0.525f;

    }

    /// <summary>
    /// An n of -1 sends true instead of a number.
    /// </summary>
    public virtual void Message(GameObject g, string v, int n){
        if(n != -1)
            g.SendMessage(v, n);
        else
            g.SendMessage(v, true);
    }

    /// <summary>
    /// The menu closes, keeping the shared GUI, unless the action opens a submenu. The disable,
    /// message and event effects then run in that order.
    /// </summary>
    public virtual void Action(ObjectAction v, int i){

	  StartCoroutine(c.ButtonClick());

        if(!NextList(v, i))
            StartCoroutine(GUIStat(false, true));

        if(v.disableAction)
            c.player.DisableAction();

        if(v.message != string.Empty)
            Message(v.controller, v.message, v.messageNum);

        if(v.messageHimself != string.Empty)
            Message(gameObject, v.messageHimself, v.messageHimselfNum);

        if(v.eventsNum != 0)
            c.EventStart(v.eventsNum);

    }

    /// <summary>
    /// Opening level 1 resets level 2. Disabled actions and nextSelect 0 return false, so the
    /// caller treats the row as a plain action.
    /// </summary>
    public virtual bool NextList(ObjectAction v, int i){

        if(v.nextSelect == 1 && v.enabled){

            cca = i;
            cca2 = -1;
            return true;

        }else if(v.nextSelect == 2 && v.enabled){

            cca2 = i;
            return true;

        }else
            return false;
    }

    public virtual bool GetRenderStat(){
        return menu;
    }

    /// <summary>
    /// menu is set even when closing, so the fade keeps drawing. Each call resets the submenu
    /// selection and targetX.
    /// </summary>
    public virtual IEnumerator GUIStat(bool v, bool v2){

	   	menu = true;

	    if(customGUIPosition == Vector3.zero)
	        c.customGUI = 1;

        tMenu = v;
        targetX = guiX;
        cca = -1;
        cca2 = -1;

        if(!v){

	        // Update moves colorA to zero while menu is true, which ends this wait.
	        while(colorA != 0)
	            yield return new WaitForEndOfFrame();

        menu = false;

        if(customGUIPosition == Vector3.zero)
            c.customGUI = 0;

        }

        // With v2 false, a menu without a custom position also calls c.GUIStat(false).
        if(!v2)
            if(customGUIPosition == Vector3.zero)
                StartCoroutine(c.GUIStat(false));

    }

    public virtual bool MenuStat(){
        return menu;
    }

    public virtual float GetColorA(){
        return colorA;
    }

    /// <summary>
    /// The fade state is reset, so a re-enabled menu starts hidden.
    /// </summary>
    public virtual void OnDisable()
    {
        tColorA = 0;
        colorA = 0;
        tMenu = false;
    }
}
