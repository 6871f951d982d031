/*
 * Drives a Unity player character: it drains and refills the entries of states over time, switches
 * between activities that rescale those rates, walks the character to targets and draws its stat
 * panel. Start waits for Cont.use, replays the time spent away (TimeCont.use.diffInSeconds)
 * against the saved states, money and learning progress, then restores the saved activity through
 * SetAction2. Work, Internet, Games, Sleep, Animal, Aquarium, Chair and Darkness each multiply
 * states[i].coof on entry and by the inverse on exit, so the rates stay right only while every
 * entry is paired with its exit. Work, Internet, Games, Sleep and Animal end by calling Trash, so
 * its factor is reapplied on top. Update applies the rates each frame and OnGUI reports them.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour
{
    public PlayerSetting[] playerSettings = new PlayerSetting[0];
    public PlayerState[] states = new PlayerState[0];
    public PlayerPos[] pos = new PlayerPos[0];
    public Animation a;
    public Cont c;
    /// <summary>
    /// Index into playerSettings of the pose being shown; 1 is used for walking and 4 for the dead
    /// pose.
    /// </summary>
    public int cAction;
    /// <summary>
    /// Activity code, as dispatched by SetAction2: 0 none, 1 work, 2 internet, 3 sleep, 4 games, 5
    /// to 7 cat, 8 learning, 9 and 10 dog.
    /// </summary>
    public int cAction2;
    public GameObject[] arm = new GameObject[0];
    public SpriteRenderer eatSprite;
    public Sprite spice;
    /// <summary>
    /// A zero vector means there is no walk target; Update only moves the character while this
    /// differs from zero.
    /// </summary>
    Vector3 target = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Time Fire1 has been held; a release under 0.2 s counts as a tap.
    /// </summary>
    float buttonTimer = 0f;
    GameObject objAnswer;
    public bool guiStat;
    /// <summary>
    /// Token for OnMouseDown: each toggle bumps it, and a delayed hide only runs if no newer toggle
    /// happened.
    /// </summary>
    int clickCount = 0;
    public bool dead = false;
    /// <summary>
    /// Horizontal offset of the stat panel, in Cont.guiX units, eased toward its goal in Update.
    /// </summary>
    float shX = 0f;
    bool work = false;
    bool learning = false;
    float wTimer = 0f;
    bool internet = false;
    bool games = false;
    bool sleep = false;
    bool darkness = false;
    bool knockKnock = false;
    /// <summary>
    /// Factor Trash last applied to states[2].coof; 0 means none is applied, so there is nothing to
    /// undo.
    /// </summary>
    float cTrashCoof = 0f;
    int animal = 0;
    /// <summary>
    /// 0, 1 or 2, matching the argument of the last applied Aquarium call, so the previous factor
    /// can be undone.
    /// </summary>
    int aquariumStat = 0;
    int chairStat = 0;
    /// <summary>
    /// Chair factor read when the chair mode was last set; kept so the exit divides by the same
    /// value even if the chair changes.
    /// </summary>
    float chairCoof = 0f;
    /// <summary>
    /// Remaining percent steps per state from PlusStates, sized to states in Start.
    /// </summary>
    int[] cPlusStates;
    public virtual IEnumerator Start()
    {
        cPlusStates = new int[states.Length];
        // Cont.use is set elsewhere; until it exists, c and its saved data cannot be read, so the
        // coroutine waits frame by frame.
        while (Cont.use == null)
        {
            yield return new WaitForEndOfFrame();
        }
        c = Cont.use;
        // Most negative "seconds past zero" over all states; it moves the end of the offline time
        // back to the moment of death.
        float cDead = 0f;
        int deadReason = 0;
        bool deadBefore = false;
        // Restoring the activity first means the rates changed by Work, Internet and the rest are
        // in place before the offline drain is computed from them.
        SetAction2(c.data.action);
        c.GetSleepStat();
        UpdateDarkness();
        for (int i = 0; i < states.Length; i++)
        {
            if (c.loaded)
            {
                states[i].current = c.data.states[i];
                // A state already at or below zero in the save means the character was dead before
                // leaving; such time is not added to allTime.
                if (states[i].current <= 0)
                    deadBefore = true;
                if (TimeCont.use.diffInSeconds > 0)
                {
                    // Offline drain uses the same rate as Update, scaled by the whole absence in
                    // seconds.
                    states[i].current -= TimeCont.use.diffInSeconds * CalculateStates(i);
                    if (i == 2 && AnimalX2())
                    {
                        // The animal bonus is limited to the seconds the animal still had on its
                        // timer, at 16 points a second.
                        int aPlus = TimeCont.use.diffInSeconds;
                        if (aPlus > c.data.a[animal - 1].sp)
                            aPlus = (int)c.data.a[animal - 1].sp;
                        Debug.Log("aPlus: " + aPlus);
                        states[i].current += aPlus * 16;
                    }
                    // current / coof gives how many seconds the state is overdue. Example: current
                    // 10, coof 0.5, 100 s away gives current -40 and -40 / 0.5 = -80, so cDead
                    // becomes -80.
                    if (states[i].current < 0 && (states[i].current / states[i].coof) < cDead)
                    {
                        cDead = (float)(states[i].current / states[i].coof);
                        states[i].current = 0;
                        deadReason = i;
                    }
                }
            }
        }
        {
            AnimalClass[] animals = c.data.a;
            for (int j = 0; j < animals.Length; j++)
            {
                // Each animal timer runs down by the full absence and stops at zero.
                animals[j].sp -= TimeCont.use.diffInSeconds;
                if (animals[j].sp < 0)
                    animals[j].sp = 0;
            }
        }
        // Cuts the absence back to the moment of death. In the example, 100 + (-80) = 20 s, which
        // is exactly 10 / 0.5, when the state reached zero.
        TimeCont.use.diffInSeconds = (int)(TimeCont.use.diffInSeconds + cDead);
        // sEffect is the part of the absence covered by speed time, capped at c.data.speedTime;
        // that part counts a second time below.
        int sEffect = TimeCont.use.diffInSeconds;
        if (sEffect > c.data.speedTime)
            sEffect = (int)c.data.speedTime;
        if (cAction2 == 1)
        {
            if (TimeCont.use.diffInSeconds > 0)
            {
                // Pays one coin per GetWorkEarning(0) seconds away, plus the same again for the
                // speed part. Example: 600 s away, 30 s per coin, 120 s of speed time gives 20 + 4
                // = 24.
                int pMoney = (int)Mathf.Round(TimeCont.use.diffInSeconds / c.GetWorkEarning(0));
                if (sEffect > 0)
                    pMoney += (int)Mathf.Round(sEffect / c.GetWorkEarning(0));
                if (pMoney > 0)
                    c.data.money += pMoney;
            }
        }
        else if (cAction2 == 8)
        {
            // While learning, progress wl.t grows by the absence plus the speed part.
            c.data.wl.t += TimeCont.use.diffInSeconds;
            if (sEffect > 0)
                c.data.wl.t += sEffect;
        }
        if (c.data.speedTime > 0)
        {
            // Speed time is spent by the absence after the death cut, and never drops below zero.
            c.data.speedTime -= TimeCont.use.diffInSeconds;
            if (c.data.speedTime < 0)
                c.data.speedTime = 0;
        }
        if (!deadBefore)
            c.data.allTime += TimeCont.use.diffInSeconds;
        // A death during an active activity resets the pose to action 0 and leaves every mode, so
        // their rate factors are undone before Dead runs.
        if (cDead < 0 && cAction2 > 0)
        {
            StartCoroutine(Action(0, null));
            DisableAction();
        }
        if (cDead < 0 || deadBefore)
            Dead(deadReason, true);
        // Starts the panel toggle once, as if the player had been clicked, so the panel shows on
        // load.
        StartCoroutine(OnMouseDown());
        // Shop slot 5 holds the worn clothes and slot 7 the face; a clothes value of 0 leaves the
        // default as it is.
        if (c.data.shop[5].cUse > 0)
            SetClothes(c.data.shop[5].cUse);
        SetFace(c.data.shop[7].cUse);
    }
    /// <summary>
    /// Replays an activity code: it walks to the matching pose through Action and turns on the
    /// matching mode, then stores the code and reapplies Trash. Code 0 only stores 0; codes 5 to 7
    /// and 9 to 10 go to the animals.
    /// </summary>
    public virtual void SetAction2(int v)
    {
        switch (v)
        {
            case 0:
                break;
            case 1:
                StartCoroutine(Action(2, null));
                Work(true);
                break;
            case 2:
                StartCoroutine(Action(2, null));
                Internet(true);
                break;
            case 3:
                StartCoroutine(Action(3, null));
                Sleep(true);
                break;
            case 4:
                StartCoroutine(Action(2, null));
                StartCoroutine(Games(true));
                break;
            case 8:
                StartCoroutine(Action(2, null));
                Learning();
                break;
            default:
                // Codes 5 to 7 go to the first animal as 1 to 3, and 9 and 10 to the second as 1
                // and 2; Animal produces these same codes.
                if (AnimalNum(v))
                {
                    // Places the character at a fixed spot next to the animals before the animal
                    // is told what to do.
                    transform.position = new Vector3(2, transform.position.y, -5.5f);
                    if (v > 4 && v < 8)
                        c.animals[0].obj.SendMessage("PlayerAction", (v - 4));
                    else
                        c.animals[1].obj.SendMessage("PlayerAction", (v - 8));
                }
                break;
        }
        cAction2 = v;
        this.Trash();
    }
    /// <summary>
    /// Each frame while alive: drains states, pays for work or adds learning, turns short taps into
    /// Click messages, walks toward target and eases the panel offset.
    /// </summary>
    public virtual void Update()
    {
        if (!dead && c != null)
        {
            c.data.allTime += Time.deltaTime;
            for (int i = 0; i < states.Length; i++)
            {
                // Only positive states drain; reaching zero kills the character unless the current
                // pose is already 4, the pose Dead sets.
                if (states[i].current > 0)
                {
                    states[i].current -= Time.deltaTime * CalculateStates(i);
                    if (i == 2 && AnimalX2())
                        states[i].current += Time.deltaTime * 15;
                    // Caps each state at the difficulty limit; a limit of 0 means no cap.
                    if (states[i].current > c.diffLevels[c.data.l].limit && c.diffLevels[c.data.l].limit != 0)
                        states[i].current = c.diffLevels[c.data.l].limit;
                }
                else
                {
                    if (cAction != 4)
                        Dead(i, false);
                    states[i].current = 0;
                }
            }
            if (work)
            {
                if (!learning)
                {
                    wTimer += Time.deltaTime;
                    // A coin is paid each GetWorkEarning(0) seconds, or each half of that while
                    // speed time remains.
                    if (wTimer > c.GetWorkEarning(0) || (c.data.speedTime > 0 && wTimer > c.GetWorkEarning(0) / 2))
                    {
                        c.PlusMoney();
                        wTimer = 0;
                    }
                }
                else
                    c.data.wl.t += Time.deltaTime * (c.data.speedTime > 0 ? 2 : 1);
            }
            UpdateDarkness();
            // Taps are only read while the panel is shown and no GUI button took this click.
            if (c.guiStat && !c.GetButtonClick())
            {
                if (Input.GetButton("Fire1"))
                    buttonTimer += Time.deltaTime;
                if (Input.GetButtonUp("Fire1") && c.NotFigureOrPoster())
                {
                    if (buttonTimer < 0.2f)
                    {
                        // Input.mousePosition.y counts from the bottom of the screen, so taps in
                        // the lowest Cont.guiX / 2 pixels are ignored.
                        if (Input.mousePosition.y > (Cont.guiX / 2))
                        {
                            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                            Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);
                            RaycastHit rayCHit = new RaycastHit();
                            if (Physics.Raycast(ray, out rayCHit))
                            {
                                // Only colliders tagged Click get the message, with the world hit
                                // point as its argument.
                                if (rayCHit.collider.CompareTag("Click"))
                                    rayCHit.collider.SendMessage("Click", rayCHit.point);
                            }
                        }
                    }
                    buttonTimer = 0;
                }
            }
            if (target != new Vector3(0f, 0f, 0f))
            {
                if (target != transform.position)
                {
                    // Walks at 5 units a second straight toward the target.
                    transform.position = Vector3.MoveTowards(transform.position, target, 5 * Time.deltaTime);
                    // Faces the sprite along the scroll axis by setting localScale.x to -1 or 1;
                    // each flip shifts x by 0.75 so the image stays in place when mirrored.
                    if ((CameraCont.use.camScroll == CameraScroll.x && transform.position.x < target.x) || (CameraCont.use.camScroll == CameraScroll.z && transform.position.z < target.z))
                    {
                        if (transform.localScale.x != -1)
                        {
                            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                            transform.position = new Vector3(transform.position.x - 0.75f, transform.position.y, transform.position.z);
                        }
                    }
                    else
                    {
                        if ((CameraCont.use.camScroll == CameraScroll.x && transform.position.x != target.x) || (CameraCont.use.camScroll == CameraScroll.z && transform.position.z != target.z))
                        {
                            if (transform.localScale.x != 1)
                            {
                                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                                transform.position = new Vector3(transform.position.x + 0.75f, transform.position.y, transform.position.z);
                            }
                        }
                    }
                }
                else
                {
                    // On arrival the object that asked for the walk is told, the pose returns to
                    // 0, and the target is cleared.
                    if (objAnswer != null)
                        objAnswer.SendMessage("ObjectAnswer");
                    StartCoroutine(Action(0, null));
                    target = new Vector3(0f, 0f, 0f);
                }
            }
        }
        // With a custom GUI open the panel slides aside in proportion to the pose's coofGShift;
        // otherwise it eases back to 0 while shown, or snaps to 0 when hidden.
        if (c != null && c.customGUI > 0)
            shX = Mathf.MoveTowards(shX, 2 * playerSettings[cAction].coofGShift * c.customGUI, 10 * Time.deltaTime);
        else
        {
            if (guiStat)
                shX = Mathf.MoveTowards(shX, 0, 20 * Time.deltaTime);
            else
                shX = 0;
        }
    }
    /// <summary>
    /// Per-second drain of state i: 100 under X100Calmless, 0 while IsNotSleepWitoutPillows is
    /// false, otherwise the state's coof, which is negative while it refills.
    /// </summary>
    public virtual float CalculateStates(int i)
    {
        return (X100Calmless(i)) ? 100 : ((IsNotSleepWitoutPillows(i)) ? states[i].coof : 0);
    }
    public virtual bool IsNotSleepWitoutPillows(int v)
    {
        // False only for state 2 while sleeping (code 3) with a coof of zero or more; Sleep only
        // flips that coof negative when pillows are owned, so without them state 2 is frozen.
        return (v == 2 && cAction2 == 3 && states[v].coof < 0) || cAction2 != 3 || v != 2;
    }
    /// <summary>
    /// Unity calls this on a click on the player's collider, and Start also runs it once. It
    /// toggles the panel and, 5 s later, hides it if no newer click came and no custom GUI is open.
    /// </summary>
    public virtual IEnumerator OnMouseDown()
    {
        if (!dead)
        {
            clickCount++;
            int cClickCount = clickCount;
            StartCoroutine(c.GUIStat(!guiStat));
            yield return new WaitForSeconds(5f);
            if (guiStat && cClickCount == clickCount && c.customGUI == 0)
                StartCoroutine(c.GUIStat(false));
        }
    }
    /// <summary>
    /// Walks to v for the object g; nothing happens while help text is shown. Currect starts the
    /// walk pose unless the character is already walking, in which case only the walk clip
    /// restarts.
    /// </summary>
    public virtual void Go(Vector3 v, GameObject g)
    {
        if (c.helpText[0] == string.Empty)
        {
            if (cAction != 1)
                Currect(v);
            else
                Anim(1, 0);
            objAnswer = g;
            target = v;
            // 0.97 is the floor height used for every target and for Dead and Currect.
            target.y = 0.97f;
        }
    }
    /// <summary>
    /// Moves to pose v: walks to its staticPos if it has one, waits there, then activates the
    /// matching pos object and plays its first clip. A later Action call bumps Cont.clickNum and
    /// ends this walk early with no pose change.
    /// </summary>
    public virtual IEnumerator Action(int v, GameObject g)
    {
        if (cAction != v)
        {
            if (playerSettings[v].staticPos != new Vector3(0f, 0f, 0f))
            {
                if (cAction > 1)
                    Currect(playerSettings[v].staticPos);
                else
                    Anim(1, 0);
                target = playerSettings[v].staticPos;
                target.y = 0.97f;
                Cont.clickNum++;
                int ccn = Cont.clickNum;
                // In the first 0.5 s after level load the loop does not wait at all, so a restored
                // pose is reached at once.
                while (Vector3.Distance(transform.position, target) > playerSettings[v].minDist && (Time.timeSinceLevelLoad > 0.5f && Cont.clickNum == ccn))
                {
                    yield return new WaitForEndOfFrame();
                }
                if (Cont.clickNum != ccn)
                    yield break;
                // Snaps to the exact spot, since the loop stops within minDist.
                transform.position = playerSettings[v].staticPos;
                target = new Vector3(0f, 0f, 0f);
                if (g != null)
                    g.SendMessage("ObjectAnswer");
            }
            // Poses above 1 always face the same way, undoing any flip made while walking.
            if (v > 1)
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            for (int i = 0; i < pos.Length; i++)
                pos[i].@object.SetActive(playerSettings[v].pos == i);
            // Switching pose ends the current activity, except during the first 0.5 s after
            // loading, when the saved activity is being restored.
            if (Time.timeSinceLevelLoad > 0.5f)
                DisableAction();
            Anim(v, 0);
            cAction = v;
        }
    }
    /// <summary>
    /// Plays clip n of pose v: a cross-fade of 0.3 s normally, or an instant start during the first
    /// 0.5 s. A null entry does nothing, an index past the end stops all animation.
    /// </summary>
    public virtual void Anim(int v, int n)
    {
        if (playerSettings[v].anim.Length > n)
        {
            if (playerSettings[v].anim[n] != null)
            {
                if (Time.timeSinceLevelLoad > 0.5f)
                    a.CrossFade(playerSettings[v].anim[n].name, 0.3f);
                else
                    a.Play(playerSettings[v].anim[n].name);
            }
        }
        else
            a.Stop();
    }
    /// <summary>
    /// Before a walk from a non-idle pose, steps one unit in z toward v and one unit in x (toward
    /// v, or back when x is not past and z is above -5), then puts y on the floor and starts the
    /// walk pose 1.
    /// </summary>
    public virtual void Currect(Vector3 v)
    {
        if (cAction != 0)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + ((v.z <= transform.position.z) ? -1 : 1));
            if (v.x > transform.position.x)
                transform.position = new Vector3(transform.position.x + 1, transform.position.y, transform.position.z);
            else if (transform.position.z > -5)
                transform.position = new Vector3(transform.position.x - 1, transform.position.y, transform.position.z);
        }
        transform.position = new Vector3(transform.position.x, 0.97f, transform.position.z);
        StartCoroutine(Action(1, null));
    }
    public virtual void OnGUI()
    {
        GUICurrent();
        if (guiStat && c.guiStat)
        {
            // Panel left edge; it is drawn only while any part of its 1.6 * guiX width is on
            // screen.
            float x = c.cCurrect.x + shX * Cont.guiX;
            if (x + (Cont.guiX * 1.6f) > 0 && x < Screen.width)
            {
                c.ResetGUIColor();
                c.RenderWindow(new Vector2(x, c.cCurrect.y), new Vector2(Cont.guiX * 1.6f, Cont.guiX * (0.4f * (states.Length + 1))), c.guiColor.a * 0.8f, c.data.name);
                GUI.skin = c.skinTr;
                for (int i = 0; i < states.Length; i++)
                {
                    // Each state row sits 0.375 * guiX below the previous one.
                    c.cCurrect.y += Cont.guiX * 0.375f;
                    c.ColorBar((float)states[i].current, (float)c.diffLevels[c.data.l].limit, new Vector2(x + Cont.guiX * 0.365f, c.cCurrect.y), c.guiColor.a, new ColorBarCallable(this));
                    int t = 1;
                    bool notSleepWitoutPillows = IsNotSleepWitoutPillows(i);
                    bool x100Calmless = X100Calmless(i);
                    // Picks the icon index t: for a refilling state, 2 or 4 by how its coof
                    // compares with -speedCoof, and 20 at the limit; 3 for work on a pc other than
                    // 3, state 1 in darkness or games, or state 2 under X100Calmless or t at 50 or
                    // more; 20 for pillow-less sleep; otherwise 1.
                    if (states[i].coof < 0 && !x100Calmless)
                        t = (states[i].current < c.diffLevels[c.data.l].limit) ? ((states[i].coof > -states[i].speedCoof) ? 2 : 4) : 20;
                    else
                        if ((work && c.pc.pcNum != 3) || ((darkness || games) && i == 1) || ((x100Calmless || (c.data.t >= 50 && notSleepWitoutPillows)) && i == 2))
                        t = 3;
                    else
                        if (!notSleepWitoutPillows)
                        t = 20;
                    GUI.DrawTexture(new Rect(x + Cont.guiX * 0.375f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.35f, Cont.guiX * 0.35f), c.guiTex[t]);
                    // A second icon of the same kind marks state 2 when it is under X100Calmless,
                    // or when t is 50 or more and it drains while not in pillow-less sleep.
                    if (x100Calmless || (c.data.t >= 50 && states[i].coof > 0))
                    {
                        if (i == 2)
                            if (notSleepWitoutPillows)
                                GUI.DrawTexture(new Rect(x + Cont.guiX * 0.65f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.35f, Cont.guiX * 0.35f), c.guiTex[t]);
                    }
                    // Clicking the state icon fills helpText with its name, its percent and a
                    // timer: seconds until empty as current / coof (or current / 100), or until
                    // full as (limit - current) / -coof, halved for state 2 while the animal timer
                    // runs.
                    if (GUI.Button(new Rect(x + Cont.guiX * (0.08f - c.GetDiffIcon()), c.cCurrect.y - Cont.guiX * (0.025f + c.GetDiffIcon()), Cont.guiX * c.GetIconSize(), Cont.guiX * c.GetIconSize()), states[i].tex))
                    {
                        StartCoroutine(c.ButtonClick());
                        c.helpText[0] = Localization.GetText(states[i].nameNum);
                        states[i].about = Percent(states[i]) + "%\n";
                        if (x100Calmless)
                        {
                            states[i].about += Localization.GetText(17) + c.Space() + c.TextTimer((float)(states[i].current / 100), true);
                            states[i].about += "\n" + Localization.GetText((c.data.doorEvent > 0) ? 26 : 385);
                        }
                        else
                        {
                            if (states[i].coof > 0)
                            {
                                if (notSleepWitoutPillows)
                                {
                                    states[i].about += Localization.GetText(17) + c.Space() + c.TextTimer((float)(states[i].current / states[i].coof), true);
                                    if (i == 1 && darkness)
                                        states[i].about += "\n" + Localization.GetText(18) + "\n" + Localization.GetText((c.cTime != 0) ? 20 : 19);
                                }
                                else
                                    states[i].about += Localization.GetText(396);
                            }
                            else
                                if (states[i].current < c.diffLevels[c.data.l].limit)
                            {
                                states[i].about += Localization.GetText(21) + "\n" + c.TextTimer((float)((c.diffLevels[c.data.l].limit - states[i].current) / (-states[i].coof * ((i == 2 && AnimalX2()) ? 2 : 1))), true);
                                if (i == 1 && !darkness)
                                    states[i].about += "\n" + Localization.GetText(22) + "\n" + Localization.GetText((c.cTime != 0) ? 24 : 23);
                            }
                            else
                                states[i].about += Localization.GetText(25);
                            if (i == 2 && c.data.t >= 50)
                            {
                                if (notSleepWitoutPillows && states[2].current < c.diffLevels[c.data.l].limit)
                                    states[i].about += "\n" + Localization.GetText((states[i].coof <= 0) ? 381 : 380);
                            }
                        }
                        c.helpText[1] = states[i].about;
                        // The same click offers speed buttons for state 1 when no speed time is
                        // left, and a feed button for state 2 when the current animal's timer is
                        // spent.
                        if (i == 1 && c.data.speedTime <= 0)
                            c.CreateSpeedButtons();
                        else if (i == 2 && animal > 0 && c.data.a[animal - 1].sp <= 0)
                            c.CreateFeedButton(animal);
                    }
                }
                // Called again after the rows, so c gets the player anchor once more after
                // cCurrect.y was moved down by the loop.
                GUICurrent();
            }
        }
    }
    /// <summary>
    /// Current value as a whole percent of the difficulty limit: limit 200 and current 50 give 50 /
    /// 2 = 25.
    /// </summary>
    public virtual int Percent(PlayerState v)
    {
        return (int)Mathf.Round((float)(v.current / (c.diffLevels[c.data.l].limit / 100)));
    }
    /// <summary>
    /// Size of one percent step of the limit, rounded with Mathf.Round: limit 300 gives 3.
    /// PlusStates and ForcePlusStates move states by this amount per step.
    /// </summary>
    public virtual int Percent()
    {
        return (int)Mathf.Round((float)(c.diffLevels[c.data.l].limit / 100));
    }
    public virtual void GUICurrent()
    {
        // Anchor for the panel: the pose's guiCurrect shifts it, and the player position adds an
        // offset along x in rooms other than 0, or along z in room 0.
        c.GUICurrent(transform.position, new Vector2((playerSettings[cAction].guiCurrect.x - 0.85f) * Cont.guiX, (c.cRoom != 0 ? ((transform.position.x - 7) * -Cont.guiX * 0.05f) : ((transform.position.z + 1) * Cont.guiX * 0.1f)) + playerSettings[cAction].guiCurrect.y * Cont.guiX - Cont.guiX * 2));
    }
    /// <summary>
    /// Bar colour for value t of max m: above half, green with red rising from 0.5 at full to 1 at
    /// half; below half, red with green falling to 0 at empty.
    /// </summary>
    public virtual Color ColorBarSetting(float t, float m)
    {
        Color barColor = new Color();
        barColor.a = c.guiColor.a;
        if (t > m / 2)
        {
            barColor.r = 1 - (t / m) + 0.5f;
            barColor.g = 1;
        }
        else
        {
            barColor.r = 1;
            barColor.g = (t / (m / 2));
        }
        return barColor;
    }
    /// <summary>
    /// True for state 2 while a door event runs or in room 1; CalculateStates then drains it at 100
    /// a second.
    /// </summary>
    public virtual bool X100Calmless(int v)
    {
        return (c.data.doorEvent > 0 || c.cRoom == 1) && v == 2;
    }
    public virtual void SetClothes(int v)
    {
        for (int i = 0; i < pos.Length; i++)
            pos[i].SetClothes((i < pos.Length && v < pos[i].clothes.Length && pos[i].clothes[v].tex.Length > 0) ? v : 0);
    }
    public virtual void SetFace(int v)
    {
        foreach (PlayerPos p in pos)
            p.SetFace(v);
        // Stores the chosen face in shop slot 7 so it is saved with the data.
        c.data.shop[7].cUse = v;
    }
    /// <summary>
    /// Puts the character on the floor, starts pose 4, and sets dead, which stops Update's drain
    /// and OnMouseDown; s is true when the death happened while away.
    /// </summary>
    public virtual void Dead(int v, bool s)
    {
        transform.position = new Vector3(transform.position.x, 0.97f, transform.position.z);
        StartCoroutine(Action(4, null));
        dead = true;
        c.Dead(v, s);
    }
    /// <summary>
    /// Learning needs a work stage left above wl.n; it then runs as work with the learning flag, so
    /// Update adds progress instead of money.
    /// </summary>
    public virtual void Learning()
    {
        if (c.data.wl.n < c.workStages.Length - 1)
        {
            learning = true;
            Work(true);
        }
        else
            c.Error(Localization.GetText(327));
    }
    /// <summary>
    /// Starts or stops work: on start all three state rates are multiplied by a pc-based factor (5
    /// for pc 0, 1.25 for pc 3, 2.5 otherwise), on stop they are divided by it. Example: pc 0 and
    /// coof 0.5 give 2.5 while working and 0.5 after.
    /// </summary>
    public virtual void Work(bool v)
    {
        if (work != v)
        {
            float coof = 0f;
            if (c.pc.pcNum == 0)
                coof = 5;
            else if (c.pc.pcNum != 3)
                coof = 2.5f;
            else
                coof = 1.25f;
            if (v)
            {
                // With lOff set, work does not start: an error shows and the rates stay as they
                // were.
                if (!c.data.lOff)
                {
                    Anim(2, 1);
                    if (learning)
                    {
                        StartCoroutine(c.SetAction((Action)c.pc.co.actions[1].actions[0]));
                        cAction2 = 8;
                    }
                    else
                    {
                        StartCoroutine(c.SetAction((Action)c.pc.co.actions[1].actions[1]));
                        cAction2 = 1;
                    }
                    Aquarium(1);
                    Chair(1);
                }
                else
                    c.Error(Localization.GetText(426));
            }
            else
            {
                coof = 1 / coof;
                Aquarium(0);
                Chair(0);
                learning = false;
            }
            // Rates change only when the mode truly starts or stops, keeping each multiply paired
            // with its inverse.
            if ((v && !c.data.lOff) || !v)
            {
                states[0].coof *= coof;
                states[1].coof *= coof;
                states[2].coof *= coof;
                work = v;
            }
            this.Trash();
        }
    }
    /// <summary>
    /// Internet flips the sign of the state 2 rate and scales it by PC.InternetCalmCoof, so it
    /// refills; leaving applies the inverse. Example: coof 0.2 and factor 2 give -0.4, and -0.4 *
    /// -0.5 returns 0.2.
    /// </summary>
    public virtual void Internet(bool v)
    {
        if (internet != v)
        {
            float pcCoof = PC.InternetCalmCoof();
            if (v)
            {
                states[2].coof *= -pcCoof;
                Anim(2, 2);
                StartCoroutine(c.SetAction((Action)c.pc.co.actions[0].actions[1]));
                cAction2 = 2;
                Aquarium(2);
                Chair(1);
            }
            else
            {
                states[2].coof *= -(1 / pcCoof);
                Aquarium(0);
                Chair(0);
            }
            internet = v;
            this.Trash();
        }
    }
    /// <summary>
    /// Games doubles the state 1 rate and turns state 2 into refill at 8 times its rate, or 2 /
    /// upgradeCoof times on pc 2; pcs 1 and 3 refuse with an error. Leaving halves state 1 and
    /// applies the matching inverse, 0.125 or upgradeCoof / 2.
    /// </summary>
    public virtual IEnumerator Games(bool v)
    {
        if (games != v)
        {
            float coof = 8;
            if (v)
            {
                if (c.pc.pcNum != 1 && c.pc.pcNum != 3)
                {
                    states[1].coof *= 2;
                    if (c.pc.pcNum == 2)
                        coof = 1 / c.pc.upgradeCoof[c.data.pcUpg] * 2;
                    states[2].coof *= -coof;
                    Anim(2, 1);
                    cAction2 = 4;
                    Aquarium(2);
                    Chair(1);
                    games = v;
                    // The action is set one frame after the mode starts.
                    yield return new WaitForEndOfFrame();
                    StartCoroutine(c.SetAction((Action)c.pc.co.actions[0].actions[2]));
                }
                else
                {
                    Anim(2, 0);
                    Debug.Log(c.pc.pcNum);
                    c.Error(Localization.GetText(259));
                }
            }
            else
            {
                if (c.pc.pcNum == 2)
                    coof = c.pc.upgradeCoof[c.data.pcUpg] / 2;
                else
                    coof = 0.125f;
                states[1].coof *= 0.5f;
                states[2].coof *= -coof;
                Aquarium(0);
                Chair(0);
                games = v;
            }
            this.Trash();
        }
    }
    /// <summary>
    /// Sleep turns state 1 into refill at 5 times its rate, and state 2 into refill by twice the
    /// pillow coof only when pillows are worn; waking applies -0.2 and the matching inverse.
    /// </summary>
    public virtual void Sleep(bool v)
    {
        if (sleep != v)
        {
            if (v)
            {
                states[1].coof *= -5;
                if (c.data.shop[0].cUse > 0)
                    states[2].coof *= -(c.pillowsSet[c.data.shop[0].cUse - 1].coof * 2);
                c.bed.ResetSleepText();
                StartCoroutine(c.SetAction((Action)c.bed.co.actions[1]));
                cAction2 = 3;
            }
            else
            {
                states[1].coof *= -0.2f;
                if (c.data.shop[0].cUse > 0)
                    states[2].coof *= -(1 / (c.pillowsSet[c.data.shop[0].cUse - 1].coof * 2));
            }
            sleep = v;
            this.Trash();
        }
    }
    /// <summary>
    /// Darkness holds while c.sleepStat is set outside room 1; it is checked each frame and only
    /// changes rates on a switch.
    /// </summary>
    public virtual void UpdateDarkness()
    {
        if (darkness != (c.sleepStat && c.cRoom != 1))
            Darkness(c.sleepStat && c.cRoom != 1);
    }
    public virtual void Darkness(bool v)
    {
        Debug.Log("Darkness: " + v + "\nPlayer Action:" + cAction + "\nPlayer Action2:" + cAction2 + "\ncTime: " + c.cTime + "\nWindow: " + c.data.windowOpen + "\nMainLamp: " + c.data.lamp + "\nLamp1: " + c.data.lampStat[0] + "\nLamp2: " + c.data.lampStat[1]);
        if (darkness != v)
        {
            // State 1 drains 1.25 times faster in darkness; 0.8 undoes it.
            states[1].coof *= (!v ? 0.8f : 1.25f);
            darkness = v;
        }
    }
    public virtual void Cat(int s)
    {
        this.Animal(s, 1);
    }
    public virtual void Dog(int s)
    {
        this.Animal(s, 2);
    }
    /// <summary>
    /// Starts animal n with mode s, or leaves with s == -1 (n becomes 0). Joining turns state 2
    /// into refill at 16 times its rate; leaving applies -0.0625, the inverse.
    /// </summary>
    public virtual void Animal(int s, int n)
    {
        bool sV = !(s == -1);
        n = ((!sV) ? 0 : n);
        if (animal != n)
        {
            states[2].coof *= ((!sV) ? (-0.0625f) : -16);
            if (sV)
            {
                // Clip index: s for the first animal, s + 3 for the second; clips 2 and 5 also
                // raise the panel anchor of pose 5.
                int aNum = s + ((n == 2) ? 3 : 0);
                playerSettings[5].guiCurrect.y = ((aNum == 2) ? 2 : ((aNum == 5) ? 0.4f : 0));
                StartCoroutine(Action(5, null));
                Anim(5, aNum);
                c.SetAction(Localization.GetText(c.animals[n - 1].nameNum), c.AnimalAbout(n - 1));
                // Gives codes 5 to 7 for the first animal and 9 to 10 for the second, matching
                // AnimalNum and SetAction2.
                cAction2 = 4 + ((n != 1) ? 4 : 0) + s;
            }
            animal = n;
            this.Trash();
        }
    }
    public virtual bool AnimalNum(int v)
    {
        return (v > 4 && v < 8) || (v > 8 && v < 11);
    }
    /// <summary>
    /// True while an animal is with the player and its timer sp is above zero; that doubles state 2
    /// refill in Start, Update and OnGUI.
    /// </summary>
    public virtual bool AnimalX2()
    {
        return animal > 0 && c.data.a[animal - 1].sp > 0;
    }
    public virtual int GetCAnimal()
    {
        return animal;
    }
    /// <summary>
    /// Removes the last factor, then once c.data.t is 50 or more applies a new one to state 2: traC
    /// = t / 10 * 0.2 + 1, used as is for drain and as floor(10 / traC) / 10 for refill. Example: t
    /// 50 gives 2, so drain doubles and refill halves (0.5).
    /// </summary>
    public virtual void Trash()
    {
        if (cTrashCoof != 0)
        {
            // The sign of coof may have changed since the last call, so the old factor is divided
            // out before choosing the new one.
            states[2].coof /= cTrashCoof;
            cTrashCoof = 0;
        }
        if (c.data.t >= 50)
        {
            float traC = c.data.t / 10 * 0.2f + 1;
            cTrashCoof = (states[2].coof <= 0) ? (Mathf.Floor(1 / traC * 10) / 10) : traC;
            states[2].coof *= cTrashCoof;
        }
    }
    /// <summary>
    /// Idles the character, hides the panel and hands the camera to the shop view.
    /// </summary>
    public virtual void Shop(bool v)
    {
        Anim(2, 0);
        StartCoroutine(c.GUIStat(false));
        StartCoroutine(CameraCont.use.Shop(v));
    }
    /// <summary>
    /// Eating: ends the current activity, plays the eat clip, adds to states 0 and 2 by the kind in
    /// c.data.cEat, clears cEat and restores the earlier activity. Kind 1 has an even chance of +10
    /// or -10 on state 2, and waits for that change before setting its help text.
    /// </summary>
    public virtual IEnumerator Eat()
    {
        int ccAction2 = cAction2;
        DisableAction();
        Anim(2, 3);
        yield return new WaitForSeconds(1f);
        if (c.data.cEat == 0)
        {
            StartCoroutine(PlusStates(0, 15));
            StartCoroutine(PlusStates(2, -20));
        }
        else if (c.data.cEat == 1)
        {
            StartCoroutine(PlusStates(0, 20));
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                yield return StartCoroutine(PlusStates(2, 10));
                c.helpText[1] = Localization.GetText(94);
            }
            else
            {
                yield return StartCoroutine(PlusStates(2, -10));
                c.helpText[1] = Localization.GetText(95);
            }
            c.helpText[0] = Localization.GetText(93);
        }
        else if (c.data.cEat == 2)
        {
            StartCoroutine(PlusStates(0, 25));
            StartCoroutine(PlusStates(2, 20));
        }
        else if (c.data.cEat == 3)
        {
            StartCoroutine(PlusStates(0, 50));
            StartCoroutine(PlusStates(2, 20));
        }
        else if (c.data.cEat == 4)
        {
            StartCoroutine(PlusStates(0, 80));
            StartCoroutine(PlusStates(2, 60));
        }
        c.data.cEat = 0;
        if (ccAction2 != 0)
            SetAction2(ccAction2);
        else
            Anim(2, 0);
        yield return new WaitForSeconds(1.5f);
        // 1.5 s after eating the data is synced, and once t is 50 or more a notice follows after
        // the current help text is closed.
        StartCoroutine(c.Sync(0));
        if (c.data.t >= 50)
        {
            while (c.helpText[0] != string.Empty)
            {
                yield return new WaitForEndOfFrame();
            }
            StartCoroutine(c.ResetText(1));
            c.helpText[0] = Localization.GetText(377);
            c.helpText[1] = c.data.t + "%\n" + Localization.GetText(380);
        }
    }
    /// <summary>
    /// Moves state s by n percent steps of the limit, one step per frame after waiting a frame.
    /// Example: n 15 with limit 300 adds 3 per frame, 45 in all; a negative n subtracts.
    /// </summary>
    public virtual IEnumerator PlusStates(int s, int n)
    {
        yield return new WaitForEndOfFrame();
        int i = 0;
        // cPlusStates holds the percent steps still to apply, so ForcePlusStates can add the rest
        // at once. A new call for the same state adds to the remainder of an unfinished one.
        cPlusStates[s] += n;
        if (n > 0)
        {
            for (i = 0; i < n; i++)
            {
                states[s].current += Percent();
                cPlusStates[s]--;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            for (i = 0; i > n; i--)
            {
                states[s].current -= Percent();
                cPlusStates[s]++;
                yield return new WaitForEndOfFrame();
            }
        }
    }
    /// <summary>
    /// Only acts with the aquarium owned: undoes the old factor on state 2 (mode 1 was 0.8, mode 2
    /// was 1.25), then applies the new one, so mode 1 slows the rate and mode 2 speeds it.
    /// </summary>
    public virtual void Aquarium(int v)
    {
        if (c.data.shop[4].items[0].s && aquariumStat != v)
        {
            if (aquariumStat == 1)
                states[2].coof *= 1.25f;
            else if (aquariumStat == 2)
                states[2].coof *= 0.8f;
            if (v == 1)
                states[2].coof *= 0.8f;
            else if (v == 2)
                states[2].coof *= 1.25f;
            aquariumStat = v;
        }
    }
    /// <summary>
    /// Only acts with a chair in shop slot 8: undoes the old factor on state 1 with the stored
    /// chairCoof, reads the current chair's coof from chairsSet, then multiplies for mode 1 or
    /// divides for mode 2.
    /// </summary>
    public virtual void Chair(int v)
    {
        if (c.data.shop[8].cUse > 0 && chairStat != v)
        {
            if (chairCoof != 0)
            {
                if (chairStat == 1)
                    states[1].coof *= 1 / chairCoof;
                else if (chairStat == 2)
                    states[1].coof *= chairCoof;
            }
            chairCoof = c.chairsSet[c.data.shop[8].cUse].coof;
            if (chairCoof != 0)
            {
                if (v == 1)
                    states[1].coof *= chairCoof;
                else if (v == 2)
                    states[1].coof *= 1 / chairCoof;
            }
            chairStat = v;
        }
    }
    /// <summary>
    /// Adds every step still owed by PlusStates at once and clears the counters.
    /// </summary>
    public virtual void ForcePlusStates()
    {
        for (int i = 0; i < cPlusStates.Length; i++)
        {
            if (cPlusStates[i] != 0)
            {
                states[i].current += cPlusStates[i] * Percent();
                cPlusStates[i] = 0;
            }
        }
    }
    /// <summary>
    /// Changes state s by v percent of its current percent. Example: a state at 60% with v 50 gives
    /// 30 steps.
    /// </summary>
    public virtual void PlusStateFromCurrent(float v, int s)
    {
        StartCoroutine(PlusStates(s, (int)(v / 100f * Percent(states[s]))));
    }
    /// <summary>
    /// Leaves every mode; each exit only acts if its mode is on, so the inverse factors apply only
    /// where needed. Cat and Dog both leave with animal 0, so the second call does nothing. Trash
    /// runs last, on the restored rates.
    /// </summary>
    public virtual void DisableAction()
    {
        Work(false);
        Internet(false);
        Sleep(false);
        StartCoroutine(Games(false));
        Cat(-1);
        Dog(-1);
        Aquarium(0);
        Chair(0);
        StartCoroutine(c.SetAction(null));
        cAction2 = 0;
        this.Trash();
    }

    /// <summary>
    /// Wraps ColorBarSetting as a Boo ICallable so c.ColorBar can colour each bar; the first two
    /// arguments are turned into floats as value and maximum.
    /// </summary>
    sealed class ColorBarCallable : Boo.Lang.ICallable
    {
        readonly Player player;
        public ColorBarCallable(Player player)
        {
            this.player = player;
        }
        public object Call(object[] args)
        {
            return player.ColorBarSetting(Convert.ToSingle(args[0]), Convert.ToSingle(args[1]));
        }
    }
}
