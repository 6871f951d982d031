/*
 * Runs the whole scene as one controller. Start loads the GameData JSON from PlayerPrefs, resizes
 * its arrays to match the scene, applies the time that passed while the game was closed, and then
 * restores day or night, weather, room objects and menus. Update advances every countdown each
 * frame. OnGUI draws the HUD, the central dialog and the menu tree. The dialog is driven by shared
 * state: helpText (a non-empty title opens the window), helpTextOption (its buttons) and windowY
 * (its animated height). Other components reach the controller through Cont.use, and Save writes
 * data back whenever OnApplicationQuit runs on pause, disable or quit.
 */
using UnityEngine;
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Assets.SimpleAndroidNotifications;

[System.Serializable]
public class Cont : MonoBehaviour
{
    /// <summary>
    /// Index 0 holds the day setup and index 1 the night setup, because cTime values 0 and 1 index
    /// this array throughout the class.
    /// </summary>
    public Times[] times;
    public MenuAction[] menuButtons;
    public ActionEvents[] actionEvents;
    /// <summary>
    /// Holds the entire persistent state. Start replaces it wholesale with JsonUtility when a save
    /// exists, and Save serializes it back to the "pl" PlayerPrefs key.
    /// </summary>
    public GameData data;
    public Player player;
    public GameObject[] highLevelGraphics, otherLevelGraphics;
    public Weather[] weather;
    public Rooms[] rooms;
    public DiffLevel[] diffLevels;
    /// <summary>
    /// Index of the active entry in rooms. Room 0 is the one where the door indicators, lamp
    /// buttons and night-vision colours apply, as the cRoom == 0 checks show.
    /// </summary>
    public int cRoom;
    [System.NonSerialized]
    public static Cont use;
    bool save;
    public Renderer[] windowRenderer, clouds;
    /// <summary>
    /// When set to -1 in the scene, Start derives day or night from the real clock. Any other value
    /// forces that index.
    /// </summary>
    public int cTime;
    public CurrentWeather cWeather;
    public bool guiStat;
    /// <summary>
    /// guiColor.a is the fade level animated by GUIStat. currectColor is a tint that Update sets
    /// for night or dark rooms and that is multiplied into most GUI colours.
    /// </summary>
    public Color guiColor = new Color(1,1,1,0), currectColor;
    public Vector2 cCurrect;
    public int customGUI;
    [System.NonSerialized]
    public static float guiX;
    public GUISkin skin, skinTr;
    /// <summary>
    /// Entry 0 is the dialog title and entry 1 its body. Entry 2 is a separate caption drawn above
    /// the scene. A non-empty title is what opens the central window and blocks the HUD.
    /// </summary>
    public string[] helpText;
    string cActionName, cActionAbout;
    public GUIStyle TextStyle = new GUIStyle();
    public EatClass[] eats;
    public GameObject eatBag;
    public ItemSettingsCoofTexs[] pillowsSet;
    public GameObject[] pillows;
    public GameObject pillowArm;
    public Poster[] posters;
    /// <summary>
    /// The value -1 means "none". cPoster is the image being placed, cPosterPlace the slot the
    /// player clicked, and oldPosterPlace the slot that held the image when editing began.
    /// </summary>
    int cPoster = -1, cPosterPlace = -1, oldPosterPlace = -1;
    int cFigure = -1, cFigurePlace = -1;
    public Figure[] figures;
    public Sprite[] figureSprites;
    public ItemBuy[] clothes;
    public Wallpaper[] wallpapers;
    public ItemSettingsCoofObj[] chairsSet;
    public AnimalEditor[] animals;
    public GameObject aquarium;
    public Trash trash;
    public GameCont games;
    public float[] workStages;
    public Door door;
    public lampTurn[] lTurn;
    public lamp[] lamps;
    public PC pc;
    public bed bed;
    public Animation fan;
    public AudioClip[] music;
    int cMusic;
    public AudioSource a;
    public Component nightVision;
    public Light nightVisionLight;
    public Texture[] guiTex;
    public bool sleepStat;
    bool nvStat;
    public bool menu, shop;
    public bool loaded;
    bool ignorePause;
    public GameObject[] specialObjects;
    public bool bigOptionButton, blockButton;
    public MainEvent[] tutorial;
    public string testSave;
    public ChildEvent[] defaultOption;
    public ScreenOrientation[] orientations;
    [System.NonSerialized]
    public static int clickNum;
    bool buttonClick, cSave;
    /// <summary>
    /// cPurchase is the amount of money still to be animated by ContinuePurchase: positive when
    /// spending, negative when gaining. Save flushes whatever remains straight into data.money. For
    /// submenu and submenu2, -1 means no submenu level is open.
    /// </summary>
    int cPurchase, submenu = -1, submenu2 = -1;
    bool snowStat;
    float knockPingPong;
    bool loanEnd;
    ChildEvent[] helpTextOption;
    /// <summary>
    /// Refers to the pending shop order with the smallest remaining time, as picked by Update.
    /// DoorOpen resets it after a delivery.
    /// </summary>
    Item cOrder = new Item();
    /// <summary>
    /// x is the target height of the central window and y the height currently drawn. Window
    /// contents are drawn only once y has caught up with x.
    /// </summary>
    Vector2 windowY;
    /// <summary>
    /// tutorialNum of -1 means no tutorial step is running. selectName chooses which text fields
    /// OnGUI shows inside the dialog. windowSize is the dialog height in button rows.
    /// </summary>
    int tutorialNum = -1, selectName, windowSize = 4;
    Texture cTex;
    string[] allLang;
    float fontCoof = 1;
    bool backButton, backStat;
    bool push;
    int levelGraphics, cOrient;
    int deadReason;
    WWW www;
    /// <summary>
    /// Holds login, password, last server reply and new password, split from the "sync" PlayerPrefs
    /// value by ';'. It stays null when that key is absent.
    /// </summary>
    string[] syncLog;
    string server = "https://game-server.example/simulator/";
    bool csync, syncError;
    float doorTimer;
    /// <summary>
    /// Indicator colours for menu toggles: white for off, green for on, and reddish for an error or
    /// missing data.
    /// </summary>
    Color[] colors = new Color[] { Color.white, Color.green, new Color(1, 0.38f, 0.38f) };
    string space = " ";
    Vector2 cloudOffset = new Vector2(0,0);
    string city = string.Empty;
    public bool weatherDark;
    /// <summary>
    /// Fade timer for the "+1₽" label. PlusMoney sets it to 1, and Update brings it down to 0 over
    /// one second.
    /// </summary>
    float plusRub;
    SelectItem cSI = new SelectItem();

    /// <summary>
    /// Runs as a coroutine. The first frame handles loading and restoring. After one
    /// WaitForEndOfFrame it sets fonts and sound, then shows the daily-gift, version or reset
    /// messages and applies any pending ad reward.
    /// </summary>
    public virtual IEnumerator Start()
    {
        Cont.use = this;

        Application.targetFrameRate = 60;

        AdInitialize(1);

        // Passing null restores the default dialog buttons.
        SetOption(null);

        // Graphics level 1 is used when the player has never chosen one.
        levelGraphics = PlayerPrefs.HasKey("levelGraphics") ? PlayerPrefs.GetInt("levelGraphics") : 1;
        SetGraphics();
        GraphicsButtonText();

        cOrient = PlayerPrefs.GetInt("orientation");
        // Adding 0 applies the stored orientation without writing it back, because
        // ChangeOrientation saves only for a positive step.
        ChangeOrientation(0);

        if (TimeCont.use != null && TimeCont.use.time != null)
        {
            // Selects the winter window texture for day-of-year up to 59 or from 335 onward, which
            // is January–February and December in a non-leap year.
            snowStat = TimeCont.use.time.DayOfYear <= 59 || TimeCont.use.time.DayOfYear >= 335;
            times[0].winMaterial.SetTexture("_MainTex", guiTex[snowStat ? 12 : 11]);

            if (cTime == -1)
            {
                // This local array hides the times field. In each entry, x is an hour taken from
                // the inspector day-hours range and y is a minute offset built by the loop below.
                Vector2[] times = { new Vector2(this.times[0].hours.x, 0), new Vector2(this.times[0].hours.y, 0) };

                for (int i = 0; i < times.Length; i++)
                {
                    // The offset grows until day 172, shrinks until day 355, and grows again
                    // afterwards. For day 100 it is 110: the sunrise entry becomes -220 minutes (4
                    // hours earlier, at :20) and the sunset entry becomes 250 minutes (4 hours
                    // later, at :10).
                    if (TimeCont.use.time.DayOfYear < 173) times[i].y += (TimeCont.use.time.DayOfYear + 10);
                    else if (TimeCont.use.time.DayOfYear < 356) times[i].y += (356 - TimeCont.use.time.DayOfYear);
                    else times[i].y += (TimeCont.use.time.DayOfYear - 356);
                    if (i == 1) times[i].y += 15;
                    times[i].y *= 2;
                    if (i == 0) times[i].y *= -1;

                    // These loops normalise the minutes into the range 0–59 and carry whole hours
                    // into x. A sunrise hour can therefore fall below the inspector value.
                    while (times[i].y >= 60) { times[i].x++; times[i].y -= 60; }
                    while (times[i].y < 0) { times[i].x--; times[i].y += 60; }

                    this.times[i].startTime = ZeroTime((int)times[i].x) + ":" + ZeroTime((int)times[i].y);
                    Debug.Log(this.times[i].startTime);
                }

                // Day is chosen when the current hour lies between the computed sunrise and sunset
                // hours. Minutes before sunrise in the sunrise hour, or after sunset in the sunset
                // hour, count as night.
                SetTime((times[0].x <= TimeCont.use.time.Hour && times[1].x >= TimeCont.use.time.Hour) && !(times[0].x == TimeCont.use.time.Hour && times[0].y > TimeCont.use.time.Minute || times[1].x == TimeCont.use.time.Hour && times[1].y < TimeCont.use.time.Minute) ? 0 : 1);
            }
            else SetTime(cTime);
        }

        ShopSave[] help = data.shop;
        string json = PlayerPrefs.GetString("pl");
        // A non-empty testSave string replaces the stored save, so a given state can be loaded in
        // the editor.
        if (!string.IsNullOrEmpty(testSave)) json = testSave;

        if (!string.IsNullOrEmpty(json) && CheckJson(json))
        {
            Debug.Log(json);
            // Renames the long keys "stat", "order" and "timer" to the short field names s, o and
            // t, so saves written with either spelling deserialize into the same fields.
            json = json.Replace("\"stat\":", "\"s\":");
            json = json.Replace("\"order\":", "\"o\":");
            json = json.Replace("\"timer\":", "\"t\":");
            data = JsonUtility.FromJson<GameData>(json);
            loaded = true;
        }

        if (PlayerPrefs.HasKey("sync")) syncLog = PlayerPrefs.GetString("sync").Split(';');

        // Each saved array goes through RestoreScript.Restore along with the length the scene
        // configuration expects, before any code below indexes into it.
        data.pillowTimer = RestoreScript.Restore(data.pillowTimer, pc.item[0].item.Length);

        data.shop = RestoreScript.Restore(data.shop, pc.item.Length);
        data.games = RestoreScript.Restore(data.games, games.games.Length);
        foreach (GameSave gs in data.games) if (gs != null && gs.d == TimeCont.use.time.DayOfYear && gs.a != 0) gs.a = 0;
        for (int i = 0; i < data.shop.Length && i < pc.item.Length; i++) data.shop[i].items = RestoreScript.Restore(data.shop[i].items, pc.item[i].item.Length);
        // Categories 5 and 6 are sized from this controller's clothes and wallpapers arrays rather
        // than from pc.item.
        data.shop[5].items = RestoreScript.Restore(data.shop[5].items, clothes.Length);
        data.shop[6].items = RestoreScript.Restore(data.shop[6].items, wallpapers.Length);

        data.posters = RestoreScript.Restore(data.posters, posters.Length);
        if (data.figures == null) data.figures = new int[0];

        if (data.a == null) data.a = new AnimalClass[0];
        data.a = RestoreScript.Restore(data.a, animals.Length);
        if (!string.IsNullOrEmpty(json))
        {
            // Looks for a raw ",\"cat\"" key in the JSON. The offset 7 skips the seven characters
            // of that key plus its colon, and the next four characters are compared with "true" to
            // mark animal 0 as owned under its localized default name.
            int cI = json.IndexOf(",\"cat\"");
            if (cI != -1 && json.Length > cI + 7)
            {
                if (data.a[0] == null) data.a[0] = new AnimalClass();
                if (json.Substring(cI + 7).Remove(4) == "true") { data.a[0].s = true; data.a[0].name = Localization.GetText(animals[0].nameNum); Debug.Log("Cat Restored"); }
            }
        }

        if (data.wl == null) data.wl = new WorkLearning();

        data.figures = RestoreScript.Restore(data.figures, figures.Length);
        data.events = RestoreScript.Restore(data.events, GetComponent<EventsCont>().events.Length);

        // The first item of categories 3, 6 and 7 is marked owned on every load.
        data.shop[3].items[0].s = true;
        data.shop[6].items[0].s = true;

        data.shop[7].items[0].s = true;

        for (int i = 0; i < help.Length && i < data.shop.Length; i++) data.shop[i].name = help[i].name;
        // GetSleepStat reads lampStat[0] and lampStat[1], so a missing or empty array is replaced
        // with two false entries.
        if (data.lampStat == null || data.lampStat != null && data.lampStat.Length == 0)
        {
            data.lampStat = new bool[2];
            Debug.Log("lampStat Restored");
        }

        // An empty save means a new game. It gets 50 money and one nootrop, starts the
        // store-restore coroutine and the tutorial, and skips the weather request.
        if (string.IsNullOrEmpty(json))
        {
            StartCoroutine(Purchaser.use.NewGameRestore());

            data.money = 50;
            data.nootrop = 1;

            Tutorial();
        }
        else StartCoroutine(WeatherLoad());

        // The freeze flag is captured before the branch below clears it. The two-weeks message
        // further down depends on whether the save was frozen when loaded.
        bool dfr = data.fr;
        // Applies the time the game was closed to every running countdown. The food timer is
        // clamped to 0–600, matching the 600 seconds EatYes sets. Each order timer is clamped to
        // its category's leadTime.
        if (TimeCont.use != null && TimeCont.use.diffInSeconds > 0 && !data.fr)
        {
            if (data.eat.o)
            {
                data.eat.t -= TimeCont.use.diffInSeconds;
                if (data.eat.t < 0) data.eat.t = 0;
                if (data.eat.t > 600) data.eat.t = 600;
            }
            for (int j = 0; j < data.shop.Length; j++)
            {
                for (int i = 0; i < data.shop[j].items.Length; i++)
                {
                    if (data.shop[j].items[i].o)
                    {
                        data.shop[j].items[i].t -= TimeCont.use.diffInSeconds;
                        if (data.shop[j].items[i].t < 0) data.shop[j].items[i].t = 0;
                        if (j < pc.item.Length && data.shop[j].items[i].t > pc.item[j].leadTime) data.shop[j].items[i].t = pc.item[j].leadTime;
                    }
                }
            }

            // The loan timer is not clamped here. Update calls Loan once it reaches zero or below.
            if (data.loan.num != 0) data.loan.t -= TimeCont.use.diffInSeconds;


            // When the saved action was 3 and a pillow is in use, the offline seconds are added to
            // that pillow's timer, as Update does every frame while cAction2 is 3.
            if (data.action == 3 && data.shop[0].cUse != 0)
            data.pillowTimer[data.shop[0].cUse - 1] += TimeCont.use.diffInSeconds;

            // Seasonal objects are toggled by day-of-year windows: 301–305, and 357 through day 7.
            // This happens only on the branch where offline time was applied.
            specialObjects[0].SetActive(TimeCont.use.time.DayOfYear >= 301 && TimeCont.use.time.DayOfYear <= 305);
            specialObjects[1].SetActive(TimeCont.use.time.DayOfYear <= 7 || TimeCont.use.time.DayOfYear >= 357);
            specialObjects[2].SetActive(data.coffeeMachine);
        }
        else if (data.fr)
        {
            // A frozen save discards the offline time entirely. It clears the flag and records the
            // month, so Freeze refuses to run again in that same month.
            TimeCont.use.diffInSeconds = 0;

            data.fr = false;
            data.frM = TimeCont.use.time.Month;
        }

        eats[data.cEat].obj.SetActive(data.eat.s);

        // A pillow marked as in use but not owned is unset, so the pillow index arithmetic below
        // stays valid.
        if (data.shop[0].cUse > 0 && !data.shop[0].items[data.shop[0].cUse - 1].s) data.shop[0].cUse = 0;

        PosterReset();
        PillowReset();
        FiguresReset();

        aquarium.SetActive(data.shop[4].items[0].s);

        GetSleepStat();

        WallpaperSet(data.shop[6].cUse);
        ChairSet(data.shop[8].cUse);

        if (Purchaser.use.IsInitialized()) StartCoroutine(Purchaser.use.GetProduct());
        else Purchaser.use.InitializePurchasing(true);

        // Menu entry 6 is shown only while the Russian localization is active.
        menuButtons[6].hide = Localization.use.saveName != "Русский";

        // Some menu entries depend on the platform: one shows only in the editor, the last entry
        // of menu 2 only on iPhone, and the orientation entry only on Android.
        menuButtons[0].submenu[8].hide = !Application.isEditor;
        menuButtons[2].submenu[menuButtons[2].submenu.Length - 1].hide = Application.platform != RuntimePlatform.IPhonePlayer;

        menuButtons[0].submenu[6].submenu[1].hide = Application.platform != RuntimePlatform.Android;

        actionEvents[5].@event.answer[0].name = Localization.GetText(188) + Space() + "25₽";

        for (int i = 0; i < animals.Length; i++) UpdateAnimalMenu(i);
        actionEvents[13].@event.text = Localization.GetText(233) + "\n" + string.Format(Localization.GetText(241), "25", Localization.GetText(16));

        // RestartRevil sets data.r before reloading. On this pass, Revil(1) skips its restart
        // branch because less than 0.5 s has passed since load. It refills the states, halves the
        // money and shows the revive text, then the flag is cleared.
        if (data.r)
        {
            Revil(1);
            data.r = false;
        }

        if (data.nootrop < 0) data.nootrop = 0;

        cActionName = string.Empty;

        // Any previously scheduled notifications are cancelled, because OnApplicationQuit
        // schedules a fresh set when the game is left.
        push = PlayerPrefs.GetInt("push") == 1;
        if (push) Push(3);

        UpdateWinMaterial();
        // Lamp 0 starts on at night in a new game. In a loaded game it starts on when the lamp
        // flag is set and it is night, the window is closed or the weather is dark. Lamp 1 follows
        // night only.
        StartCoroutine(lTurn[0].Lamp((!loaded && cTime == 1) || (data.lamp && (cTime == 1 || !data.windowOpen || weatherDark))));
        StartCoroutine(lTurn[1].Lamp(cTime == 1));

        fan.enabled = !data.lOff;
        yield return new WaitForEndOfFrame();

        ResetFont();

        // Without a stored preference, Sound() starts the stopped source and stores 1, so music
        // defaults to on.
        if (!PlayerPrefs.HasKey("sound")) Sound();
        else if (PlayerPrefs.GetInt("sound") == 1) a.Play();

        if (loaded)
        {
            if (!player.dead)
            {
                // On a normal load the daily gift is checked, and a changes text is shown when the
                // first three characters of the stored version differ from the running one. After
                // a two-week reset on an unfrozen save, a message is shown instead and Purchase
                // halves the money.
                if (!TimeCont.use.twoWeeksReset)
                {
                    GiftEveryDay();
                    if (!string.IsNullOrEmpty(Localization.GetText(126)))
                    {
                        string version = PlayerPrefs.GetString("version");
                        if (!string.IsNullOrEmpty(version) && version.Substring(0, 3) != Application.version.Substring(0, 3))
                        {
                            helpText[0] = Localization.GetText(125) + Space() + Application.version.Substring(0, 3) + ":";
                            helpText[1] = string.Format(Localization.GetText(126), "\n");
                            windowSize = 6;

                            PlayerPrefs.SetString("version", Application.version);
                        }
                    }
                }
                else if (!dfr)
                {
                    helpText[0] = Localization.GetText(397);
                    helpText[1] = string.Format(Localization.GetText(398), "\n");
                    Purchase(data.money / 2);
                }
            }

            // A nonzero data.d is the reward code that ShowAd stored before showing an ad. It is
            // granted once through Donate and then cleared.
            if (data.d != 0)
            {
                StartCoroutine(Donate(data.d));
                data.d = 0;
            }
        }
    }

    /// <summary>
    /// Runs only when the day-of-year changed since the last session. Consecutive days raise
    /// giftNum, cycling 1 to 10, and a gap resets it to 0. The reward is 25 + 25 × giftNum money,
    /// for example 100 on the third day, plus one nootrop on every third day. Purchase with a
    /// negative amount adds the money.
    /// </summary>
    public virtual void GiftEveryDay()
    {
        if (TimeCont.use.time.DayOfYear != TimeCont.use.oldTime.DayOfYear)
        {
            if (TimeCont.use.time.Date == TimeCont.use.oldTime.Date.AddDays(1))
            {
                data.giftNum++;
                if (data.giftNum > 10) data.giftNum = 1;
                int cost = 25 + data.giftNum * 25;

                helpText[0] = Localization.GetText(201) + ": " + data.giftNum;
                helpText[1] = Localization.GetText(202) + "\n";
                if (data.giftNum % 3 == 0) { helpText[1] += Localization.GetText(205) + "\n"; data.nootrop++; }
                helpText[1] += string.Format(Localization.GetText(203), cost);
                if (data.giftNum % 3 != 0) helpText[1] += "\n" + Localization.GetText(204);

                Purchase(-cost);
            }
            else data.giftNum = 0;
        }
    }

    /// <summary>
    /// Takes the city from PlayerPrefs or from DetectCity. It reuses the cached weather when it was
    /// fetched in the current hour, and otherwise asks the game server. A reply under 20 characters
    /// is accepted as the weather name and cached together with the hour.
    /// </summary>
    public virtual IEnumerator WeatherLoad()
    {
        if (PlayerPrefs.HasKey("city")) city = PlayerPrefs.GetString("city");
        else yield return StartCoroutine(DetectCity());

        if (string.IsNullOrEmpty(cWeather.name))
        {
            string json = PlayerPrefs.GetString("weather");

            if (!string.IsNullOrEmpty(json) && CheckJson(json)) cWeather = JsonUtility.FromJson<CurrentWeather>(json);

            if (TimeCont.use.time.Hour != cWeather.hour || string.IsNullOrEmpty(cWeather.name))
            {
                if (!string.IsNullOrEmpty(city))
                {
                    WWW www = null;
                    www = new WWW(server + "weather/weather.php?city=" + WWW.EscapeURL(city));

                    Debug.Log("Loading weather...");
                    yield return www;

                    if (string.IsNullOrEmpty(www.error) && www.text.Length < 20)
                    {
                        cWeather.name = www.text;
                        cWeather.hour = TimeCont.use.time.Hour;

                        Debug.Log("Loaded weather: " + cWeather.name);
                        SaveWeather();
                    }
                }
            }
        }

        // Matches the weather name against each entry's name or altName and applies the first
        // match: window colour, cloud textures for the current time of day, optional alpha and
        // tiling, extra objects and cloud scroll speed. A "Clear" match changes only the window
        // colour and the menu indicator.
        if (cWeather != null && !string.IsNullOrEmpty(cWeather.name))
        {
            for (int i = 0; i < weather.Length; i++) if (weather[i].name == cWeather.name || weather[i].altName == cWeather.name)
                {
                    times[0].winMaterial.color = weather[i].colorWindow;

                    if (cWeather.name != "Clear")
                    {
                        int j = 0;
                        Renderer[] cl = clouds;
                        while (j < cl.Length)
                        {
                            if (cTime < weather[i].tex.Length && weather[i].tex[cTime] != null)
                            {
                                cl[j].material.SetTexture("_MainTex", weather[i].tex[cTime]);
                                cl[j].gameObject.SetActive(true);
                            }

                            if (weather[i].aChannel != 0) cl[j].material.color = new Color(cl[j].material.color.r, cl[j].material.color.g, cl[j].material.color.b, weather[i].aChannel);

                            cl[j].material.mainTextureScale = weather[i].tilingCloud;
                            j++;
                        }

                        if (cTime == 0)
                        {
                            // A light factor of 0 darkens daytime completely: day lights and
                            // objects are turned off and weatherDark is set. This lets OnGUI offer
                            // the lamp and night-vision buttons and feeds games.UpdateStat.
                            if (weather[i].lightCoof == 0)
                            {
                                foreach (Light light in times[0].lights) light.enabled = false;
                                foreach (GameObject go in times[0].objs) go.SetActive(false);

                                weatherDark = true;
                                games.UpdateStat();
                            }
                            else
                            {
                                // Arrays are reference types, so this scales the intensities
                                // stored in times[0] itself, not a copy.
                                Vector2[] intensity = times[0].intensity;
                                for (int k = 0; k < intensity.Length; k++)
                                {
                                    intensity[k].x *= weather[i].lightCoof;
                                    intensity[k].y *= weather[i].lightCoof;
                                }
                                if (data.lamp) StartCoroutine(lTurn[0].Lamp(false));
                            }

                            if (weather[i].dirMinus != 0)
                            {
                                times[0].dirLight -= new Color(weather[i].dirMinus, weather[i].dirMinus, weather[i].dirMinus);
                                RenderSettings.ambientLight = times[0].dirLight;
                            }
                        }

                        foreach (GameObject go in weather[i].objs) if (go != null) go.SetActive(true);

                        cloudOffset = weather[i].speed;
                        Debug.Log(city + ": " + cWeather.name);
                    }

                    // The weather menu entry turns green once a weather type was applied. It turns
                    // red when no weather name is available. A name with no matching entry leaves
                    // the colour unchanged.
                    menuButtons[0].submenu[6].submenu[2].textColor = colors[1];
                    break;
                }
        }
        else menuButtons[0].submenu[6].submenu[2].textColor = colors[2];
    }

    /// <summary>
    /// selectName 6 makes OnGUI show the city text field in the open dialog.
    /// </summary>
    public virtual void SelectCity()
    {
        selectName = 6;
        actionEvents[17].@event.text = Localization.GetText(310) + "\n" + Localization.GetText(320);
    }

    /// <summary>
    /// Asks a public geolocation service for the city name. The result is stored only when the
    /// reply parses as JSON, so a failure leaves city empty and WeatherLoad then skips the server
    /// request.
    /// </summary>
    public virtual IEnumerator DetectCity()
    {
        city = string.Empty;

        WWW www = null;
        www = new WWW("http://ip-api.com/json?fields=city");
        yield return www;

        if (string.IsNullOrEmpty(www.error) && CheckJson(www.text))
        {
            LoadCity lc = JsonUtility.FromJson<LoadCity>(www.text);
            city = lc.city;

            PlayerPrefs.SetString("city", city);
        }
    }

    /// <summary>
    /// First rejects text that is not wrapped in braces. Then it does a trial parse, because
    /// JsonUtility throws ArgumentException on malformed JSON.
    /// </summary>
    public virtual bool CheckJson(string v)
    {
        v = v.Trim();
        if (!v.StartsWith("{") || !v.EndsWith("}")) return false;

        try { JsonUtility.FromJson(v, typeof(ClassWithName)); }
        catch (System.ArgumentException) { return false; }
        return true;
    }

    public virtual void SaveWeather()
    {
        PlayerPrefs.SetString("weather", JsonUtility.ToJson(cWeather));
    }

    /// <summary>
    /// Clearing the weather name forces a new request for the new city. The game is saved before
    /// scene 0 is reloaded so nothing is lost.
    /// </summary>
    public virtual void SetCity()
    {
        PlayerPrefs.SetString("city", city);

        cWeather.name = string.Empty;

        Save();
        SaveWeather();

        SceneManager.LoadScene(0);
    }

    public virtual void ResetFont()
    {
        TextStyle.font = Localization.use.langs[Localization.use.cLang].font;
        fontCoof = Localization.use.langs[Localization.use.cLang].fontCoof;

        skin.font = TextStyle.font;
        skinTr.font = TextStyle.font;
    }

    /// <summary>
    /// Activates only the lights and objects of the chosen time of day, and disables all of them at
    /// graphics level 0. It also sets ambient light and window material. Lamp 0 turns on at night
    /// unless the player's action is 3.
    /// </summary>
    public virtual void SetTime(int v)
    {
        cTime = v;

        for (int i = 0; i < times.Length; i++)
        {
            for (int j = 0; j < times[i].lights.Length; j++) if (times[i].lights[j] != null) times[i].lights[j].gameObject.SetActive(i == v && levelGraphics != 0);
            for (int j = 0; j < times[i].objs.Length; j++) if (times[i].objs[j] != null) times[i].objs[j].SetActive(i == v && levelGraphics != 0);
        }

        RenderSettings.ambientLight = times[v].dirLight;
        foreach (Renderer r in windowRenderer) r.material = times[v].winMaterial;

        StartCoroutine(lTurn[0].Lamp((v != 0) && player.cAction2 != 3));
        StartCoroutine(lTurn[1].Lamp(v == 1));
    }

    /// <summary>
    /// Level 2 shows the high-detail objects and hides the others; levels 0 and 1 do the opposite.
    /// The level doubles as the QualitySettings index, so at least three quality levels must exist.
    /// </summary>
    public virtual void SetGraphics()
    {
        foreach (GameObject go in highLevelGraphics) if (go != null) go.SetActive(levelGraphics == 2);
        foreach (GameObject go in otherLevelGraphics) if (go != null) go.SetActive(levelGraphics != 2);

        QualitySettings.SetQualityLevel(levelGraphics);
    }

    /// <summary>
    /// Cycles the level 0 → 1 → 2 → 0, stores it, and reruns SetTime so the time-of-day lights
    /// respect the new level.
    /// </summary>
    public virtual void ChangeGraphics()
    {
        levelGraphics = levelGraphics >= 2 ? 0 : levelGraphics + 1;

        PlayerPrefs.SetInt("levelGraphics", levelGraphics);
        QualitySettings.SetQualityLevel(levelGraphics);

        SetGraphics();
        SetTime(cTime);

        GraphicsButtonText();
    }

    public virtual void GraphicsButtonText()
    {
        menuButtons[0].submenu[6].submenu[0].name = Localization.GetText(223) + ":" + Space() + QualitySettings.names[levelGraphics];
    }

    /// <summary>
    /// Steps through orientations and wraps to 0 at the end. Only real changes (v &gt; 0) are
    /// stored. Index 0 is labelled "Auto Rotation" instead of its enum name.
    /// </summary>
    public virtual void ChangeOrientation(int v)
    {
        cOrient += v;
        if (cOrient >= orientations.Length) cOrient = 0;

        if (v > 0) PlayerPrefs.SetInt("orientation", cOrient);
        Screen.orientation = orientations[cOrient];

        menuButtons[0].submenu[6].submenu[1].name = Localization.GetText(228) + ":" + Space();
        menuButtons[0].submenu[6].submenu[1].name += cOrient != 0 ? Screen.orientation.ToString() : "Auto Rotation";
    }

    public virtual int GetGraphicsLevel() { return levelGraphics; }

    public virtual void Update()
    {
        guiX = Screen.height / 8;

        // The window opens at 25 guiX per second and closes at 10 guiX per second, moving
        // windowY.y toward the target windowY.x.
        float windowSpeed = windowY.x > windowY.y ? 25 : 10;
        windowY.y = Mathf.MoveTowards(windowY.y, windowY.x, guiX * Time.deltaTime * windowSpeed);

        GetSleepStat();

        // HUD interaction is allowed only with no dialog, menu, shop, figure placement, mini-game
        // or item selection open.
        guiStat = string.IsNullOrEmpty(helpText[0]) && !menu && !shop && cFigure == -1 && games.cGame == -1 && cSI.cItem == -1;

        // Font sizes scale with guiX. With guiX 135 and a font factor of 1, the text style gets 25
        // × 135 / 100 = 33 points after truncation.
        TextStyle.fontSize = (int)(25 * fontCoof * guiX / 100);

        skin.button.fontSize = (int)(23 * fontCoof * guiX / 100);
        skin.label.fontSize = skin.button.fontSize;
        skin.box.fontSize = skin.button.fontSize;

        // Escape works only when a back action is available. Inside the shop with the menu closed
        // it leaves the shop through pc.ShopBack instead of calling Back.
        backStat = helpTextOption == defaultOption || menu || backButton;
        if (backStat && Input.GetKeyDown(KeyCode.Escape)) if (!shop || menu) Back(); else pc.ShopBack();

        // Cloud textures scroll at cloudOffset units per second. Each axis wraps back to 0 once
        // its offset passes 1.
        foreach (Renderer r in clouds) if (r.gameObject.activeInHierarchy)
            {
                if (cloudOffset.x != 0)
                {
                    float x = r.material.mainTextureOffset.x + Time.deltaTime * cloudOffset.x;
                    Vector2 v = r.material.mainTextureOffset;
                    v.x = x;
                    r.material.mainTextureOffset = v;
                    if (r.material.mainTextureOffset.x > 1)
                    {
                        int x_ = 0;
                        Vector2 v_ = r.material.mainTextureOffset;
                        v_.x = x_;
                        r.material.mainTextureOffset = v_;
                    }
                }
                if (cloudOffset.y != 0)
                {
                    float y = r.material.mainTextureOffset.y + Time.deltaTime * cloudOffset.y;
                    Vector2 v = r.material.mainTextureOffset;
                    v.y = y;
                    r.material.mainTextureOffset = v;
                    if (r.material.mainTextureOffset.y > 1)
                    {
                        int y_ = 0;
                        Vector2 v_ = r.material.mainTextureOffset;
                        v_.y = y_;
                        r.material.mainTextureOffset = v_;
                    }
                }
            }

        // At night, night vision follows nvStat. Text and tint are dimmer in room 0 with the lamp
        // off, and green with night vision. Turning the lamp on switches night vision off.
        if (cTime == 1)
        {
            ((Behaviour)nightVision).enabled = nvStat;
            nightVisionLight.enabled = nvStat;
            TextStyle.normal.textColor = !data.lamp && cRoom == 0 ? !nvStat ? new Color(0.7f, 0.7f, 0.7f) : new Color(0.8f, 0.8f, 0.8f) : new Color(0.9f, 0.9f, 0.9f);
            currectColor = !data.lamp && cRoom == 0 ? !nvStat ? new Color(0.65f, 0.65f, 0.65f) : new Color(0f, 1, 0) : new Color(0.85f, 0.85f, 0.85f);
            if (data.lamp) nvStat = false;
        }
        else { TextStyle.normal.textColor = colors[0]; currectColor = colors[0]; }

        UpdateWinMaterial();

        // While the settings submenu is open, its toggles are coloured each frame. Sync shows
        // green when logged in, red after a sync error, and white when logged out.
        if (menu && submenu == 0)
        {
            menuButtons[0].submenu[0].textColor = colors[a.isPlaying ? 1 : 0];
            menuButtons[0].submenu[5].textColor = colors[push ? 1 : 0];
            menuButtons[0].submenu[3].textColor = colors[data.autoMode ? 1 : 0];
            menuButtons[0].submenu[4].textColor = colors[CheckSync() ? !syncError ? 1 : 2 : 0];
        }

        if (plusRub > 0) plusRub = Mathf.MoveTowards(plusRub, 0, Time.deltaTime);
        if (!player.dead)
        {
            #region ЗАРАБОТОК
            // When the work counter passes the current stage's threshold and no event is running,
            // the stage advances, the counter restarts and the new earning is announced. Reaching
            // the last stage stops the current action.
            if (data.wl.n < workStages.Length - 1 && data.wl.t > workStages[data.wl.n] && data.cEvent == 0)
            {
                data.wl.n++;
                data.wl.t = 0;

                helpText[0] = Localization.GetText(325);
                helpText[1] = string.Format(Localization.GetText(328), GetWorkEarning(0));
                pc.UpdateAction();

                if (data.wl.n == workStages.Length - 1) player.DisableAction();
            }
            #endregion

            #region ЕДА/ШАУРМА
            if (data.eat.o && data.eat.t > 0) data.eat.t = Mathf.MoveTowards((float)data.eat.t, 0, Time.deltaTime);
            #endregion

            #region ZVUKOPLAY

            // While music plays, a door event or active event selects track 2; otherwise the track
            // matches the room index. SetMusic starts only on a change, because it fades volume
            // over several frames.
            if (a.isPlaying)
            {
                if (data.doorEvent != 0 || data.cEvent != 0) { if (cMusic != 2) StartCoroutine(SetMusic(2)); }
                else { if (cMusic != cRoom) StartCoroutine(SetMusic(cRoom)); }
            }

            #endregion

            #region DOORPLUS
            // While someone is at the door, the door shakes on z between 0 and -0.01, using a 0.1
            // PingPong. doorTimer tells Save whether the event lasted at least a second.
            if (data.doorEvent != 0)
            {
                doorTimer += Time.deltaTime;
                knockPingPong = Mathf.PingPong(Time.time, 0.1f);
                float z = -knockPingPong * 0.1f;
                Vector3 v = door.transform.localPosition;
                v.z = z;
                door.transform.localPosition = v;
            }
            #endregion

            #region LOAN
            // Loan() fires once when the countdown ends, because Loan sets loanEnd.
            if (data.loan.num != 0)
            {
                data.loan.t = Mathf.MoveTowards(data.loan.t, 0, Time.deltaTime);
                if (data.loan.t <= 0 && !loanEnd) Loan();
            }
            #endregion

            #region SPEED
            if (data.speedTime > 0) data.speedTime = Mathf.MoveTowards(data.speedTime, 0, Time.deltaTime);
            #endregion

            // The loop variable a hides the AudioSource field a inside this loop.
            foreach (AnimalClass a in data.a) if (a.sp > 0) a.sp = Mathf.MoveTowards(a.sp, 0, Time.deltaTime);

            // Counts down every open order. cOrder is set to any order with less time left, or to
            // the first open order while cOrder is empty (not ordered and at zero), so the door
            // icon shows the soonest delivery.
            for (int i = 0; i < data.shop.Length; i++)
            {
                for (int j = 0; j < data.shop[i].items.Length; j++) if (data.shop[i].items[j].o)
                    {
                        data.shop[i].items[j].t = Mathf.MoveTowards((float)data.shop[i].items[j].t, 0, Time.deltaTime);
                        if (data.shop[i].items[j].t < cOrder.t || (!cOrder.o && cOrder.t == 0)) cOrder = data.shop[i].items[j];
                    }
            }

            if (player.cAction2 == 3 && data.shop[0].cUse != 0)
            data.pillowTimer[data.shop[0].cUse - 1] += Time.deltaTime;
        }
        else
        {
            // A dead player gets the death event again whenever no dialog is open, except while
            // the menu sits on submenu 4, which the death-screen button opens for account sync.
            if (string.IsNullOrEmpty(helpText[0])) if (!menu || (menu && submenu2 != 4)) { ResetMenu(); Dead(deadReason, false); }
            if (player.cAction != 0) player.DisableAction();
        }

        // Clearing the flag each frame lets OnApplicationQuit save at most once per frame, for
        // example when pause and disable arrive together.
        cSave = false;
    }

    /// <summary>
    /// Shifts the window texture against the camera for parallax while scrolling is enabled. Camera
    /// x of -3.75 gives an offset of 0.15, and x of 0 gives about 0.043.
    /// </summary>
    public virtual void UpdateWinMaterial()
    {
        float x = CameraCont.use.scrollStat ? 0.15f - (CameraCont.use.transform.position.x + 3.75f) / 35 : 0;

        Vector2 v = times[cTime].winMaterial.mainTextureOffset;
        v.x = x;
        times[cTime].winMaterial.mainTextureOffset = v;
    }

    public virtual void GetSleepStat()
    {
        // The room counts as dark enough when the ceiling lamp is off, the lamp tied to the
        // current action is off (action 3 uses lampStat[0], action 2 uses lampStat[1]), and the
        // window is closed or it is night.
        sleepStat = !data.lamp && !((player.cAction == 3 && data.lampStat[0]) || (player.cAction == 2 && data.lampStat[1])) && (!data.windowOpen || cTime == 1);
    }

    /// <summary>
    /// Splits seconds into days, hours and minutes. Minutes are printed only when there are hours
    /// or no days, and seconds only when nothing else was printed. For example 90061 gives 1 day, 1
    /// hour, 1 minute, while 86460 gives just 1 day.
    /// </summary>
    public virtual string TextTimer(float v, bool dot)
    {
        string s = null;

        float d = Mathf.Floor(v / 60 / 60 / 24);
        float h = Mathf.Floor((v / 60 / 60) - d * 24);
        float m = Mathf.Floor((v / 60) - h * 60 - d * 24 * 60);

        bool isPrint = false;
        if (d > 0) { s += d + Space() + TextCase(d, Localization.GetArray(27, ";")); isPrint = true; }
        if (h > 0) { if (isPrint) s += "," + Space(); s += h + Space() + TextCase(h, Localization.GetArray(28, ";")); isPrint = true; }
        if (m > 0) if (h > 0 || d == 0) { if (isPrint) s += "," + Space(); s += m + Space() + TextCase(m, Localization.GetArray(29, ";")); isPrint = true; }
            if (!isPrint)
            {
                float sec = Mathf.Floor(v - m * 60 - h * 60 * 60 - d * 24 * 60 * 60);
                s += sec + Space() + TextCase(sec, Localization.GetArray(30, ";"));
            }

        if (dot) s += ".";
        return s;
    }
    
    /// <summary>
    /// In Russian, the loop removes tens while n is above 14, so 21 becomes 1 and 23 becomes 3.
    /// Then v[0] is used for 1, v[1] for 2–4 and v[2] for everything else, including 11–14. Other
    /// languages use v[0] up to 1 and v[1] above.
    /// </summary>
    public virtual string TextCase(float n, string[] v)
    {
        string text;

        if (Localization.use.saveName == "Русский")
        {
            int x;
            while (n > 14) { x = (int)Mathf.Floor(n / 10); n -= x * 10; }

            text = n != 1 ? n > 1 && n < 5 ? v[1] : v[2] : v[0];
        }
        else text = v[n <= 1 ? 0 : 1];

        return text;
    }

    public virtual string Space()
    {
        // Japanese text is joined without spaces; every other language uses a single space.
        return Localization.use.saveName == "Japanese" ? string.Empty : space;
    }

    public virtual void SetOption(ChildEvent[] v)
    {
        helpTextOption = v == null ? defaultOption : v;
    }

    /// <summary>
    /// With wait 0 the clear is delayed to the end of the frame. With any other value it runs
    /// before StartCoroutine returns, since a coroutine runs synchronously until its first yield.
    /// That is why callers use ResetText(1) and then set helpText on the next line. Disposing www
    /// aborts a sync request that is still pending.
    /// </summary>
    public virtual IEnumerator ResetText(int wait)
    {
        if (wait == 0) yield return new WaitForEndOfFrame();
        helpText[0] = string.Empty;
        helpText[1] = string.Empty;

        helpTextOption = defaultOption;

        bigOptionButton = false;
        selectName = 0;
        windowSize = 4;

        cTex = null;

        backButton = false;
        blockButton = false;

        if (!menu)
        {
            windowY.x = 0;
            windowY.y = 0;
        }

        if (www != null) www.Dispose();
    }

    public virtual void ResetText()
    {
        StartCoroutine(ResetText(0));
    }

    public virtual void SetEventOption(int winSize, bool bButton)
    {
        windowSize = winSize;
        backButton = bButton;
    }

    public virtual void SetTex(Texture v)
    {
        cTex = v;
    }

    /// <summary>
    /// Starts the sync check with the previous action name first, then sets the new name after one
    /// frame. A null action clears both texts at once.
    /// </summary>
    public virtual IEnumerator SetAction(Action v)
    {
        StartCoroutine(SyncAfterSetAction(cActionName));

        if (v != null)
        {
            yield return new WaitForEndOfFrame();

            cActionName = Localization.GetText(v.nameNum);
            cActionAbout = v.aboutNum == 0 ? v.about : Localization.GetText(v.aboutNum);
        }
        else { cActionName = string.Empty; cActionAbout = string.Empty; }
    }

    public virtual void SetAction(int v1, int v2)
    {
        StartCoroutine(SyncAfterSetAction(cActionName));

        cActionName = Localization.GetText(v1);
        cActionAbout = Localization.GetText(v2);
    }

    public virtual void SetAction(string v1, string v2)
    {
        StartCoroutine(SyncAfterSetAction(cActionName));
        cActionName = v1;
        cActionAbout = v2;
    }

    /// <summary>
    /// Waits two frames so the new action name is in place, then uploads only if the action
    /// actually changed, both texts are non-empty, and more than half a second has passed since the
    /// scene loaded.
    /// </summary>
    public virtual IEnumerator SyncAfterSetAction(string v)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (v != cActionName && !string.IsNullOrEmpty(cActionName) && !string.IsNullOrEmpty(cActionAbout) && Time.timeSinceLevelLoad > 0.5f) StartCoroutine(Sync(0));
    }

    public virtual float GetWorkEarning(int v)
    {
        // Earning falls by learMin for each work stage. With earning 60, learMin 5, stage 2 and v
        // 1, the result is 60 - 5 × 3 = 45. Push uses v 1 to announce the next stage.
        return diffLevels[data.l].earning - diffLevels[data.l].learMin * (data.wl.n + v);
    }

    /// <summary>
    /// A positive amount is a cost and needs enough money; if it is short, event 10 opens instead.
    /// A negative amount is a gain and is always accepted. Callers grant items only when this
    /// returns true.
    /// </summary>
    public virtual bool Purchase(int v)
    {
        int s = (v >= 0) ? 1 : -1;

        bool isPurchase = s < 0 || (s > 0 && data.money >= v);
        if (isPurchase) StartCoroutine(ContinuePurchase(v, s));
        else EventStart(10);

        return isPurchase;
    }

    /// <summary>
    /// Moves data.money by v over several frames, in steps of 5255, 1255, 255, 25 or 1 depending on
    /// what is left. Spending 120 takes three steps of 25 and then 45 steps of 1. c flips the
    /// direction for gains. It ends by syncing.
    /// </summary>
    public virtual IEnumerator ContinuePurchase(int v, int c)
    {
        cPurchase += v;
        while (c * cPurchase > 0)
        {
            if (c * cPurchase > 50000) { data.money -= 5255 * c; cPurchase -= 5255 * c; }
            else if (c * cPurchase > 10000) { data.money -= 1255 * c; cPurchase -= 1255 * c; }
            else if (c * cPurchase > 1000) { data.money -= 255 * c; cPurchase -= 255 * c; }
            else if (c * cPurchase > 50) { data.money -= 25 * c; cPurchase -= 25 * c; }
            else { data.money -= 1 * c; cPurchase -= 1 * c; }

            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(Sync(0));
    }

    /// <summary>
    /// The immediate reset comes first so that an earlier dialog's buttons and size do not carry
    /// over into the error window.
    /// </summary>
    public virtual void Error(string v)
    {
        StartCoroutine(ResetText(1));

        helpText[0] = Localization.GetText(65);
        helpText[1] = v;
    }

    public virtual void EventStart(int v)
    {
        actionEvents[v].@event.Start();
    }

    /// <summary>
    /// Without an order, this asks for confirmation. With an order, it shows the delivery status;
    /// while the order is still on its way it adds an ad button, and that ad's reward (code 14)
    /// sets the timer to zero.
    /// </summary>
    public virtual void EatOrder(int n)
    {
        if (!data.eat.o) EatEvent(n, 129);
        else
        {
            StartCoroutine(ResetText(1));

            helpText[0] = Localization.GetText(67);
            helpText[1] = data.eat.t > 0 ? Localization.GetText(68) + "\n" + Localization.GetText(111) + Space() + TextTimer((float)data.eat.t, true) : string.Format(Localization.GetText(69), Localization.GetText(97));

            if (data.eat.t > 0)
            {
                windowSize = 5; bigOptionButton = true;
                helpTextOption = new ChildEvent[2];
                helpTextOption[1] = defaultOption[0];

                helpTextOption[0] = CreateButton(Localization.GetText(188), 0, "ShowAd", 14);
                backButton = true;
            }
        }
    }

    /// <summary>
    /// Ordering is refused while the power is off. Food that is already present can be eaten only
    /// while the player's action is 2.
    /// </summary>
    public virtual void EatSelect(int v)
    {
        if (!data.eat.s)
        {
            if (!data.lOff) EatOrder(v);
            else Error(Localization.GetText(426));
        }
        else if (player.cAction == 2) EatEvent(data.cEat, 82);
    }

    public virtual void EatEvent(int v, int tNum)
    {
        StartCoroutine(ResetText(1));
        string eventName = Localization.GetText(pc.co.actions[2].actions[v].nameNum);
        // The eat prompt (text 82) uses only the first word of the food's name.
        if (tNum == 82) eventName = eventName.Split(' ')[0];

        actionEvents[0].@event.name = eventName;
        actionEvents[0].@event.text = Localization.GetText(pc.co.actions[2].actions[v].aboutNum) + "\n" + Localization.GetText(tNum) + "?";
        actionEvents[0].@event.answer[0].messageNum = v;

        EventStart(0);

        backButton = true;
    }

    /// <summary>
    /// The food and bag disappear immediately. The flag drops a second later, so DoorStat and
    /// EatSelect still see the food during the eating animation.
    /// </summary>
    public virtual IEnumerator EatFalse()
    {
        eats[data.cEat].obj.SetActive(false);
        eatBag.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        data.eat.s = false;
    }

    /// <summary>
    /// If food is present, it is eaten and its trash added. Otherwise the order is paid for, a
    /// 600-second delivery timer starts, and the status window opens.
    /// </summary>
    public virtual void EatYes(int v)
    {
        if (data.eat.s)
        {
            ResetText();

            player.eatSprite.sprite = eats[data.cEat].obj.GetComponent<SpriteRenderer>().sprite;
            TrashPlus(eats[data.cEat].trash);
            StartCoroutine(EatFalse());
            StartCoroutine(player.Eat());
        }
        else if (Purchase(eats[v].price))
        {
            data.eat.o = true;
            data.eat.t = 600;
            data.cEat = v;
            EatOrder(0);
        }
    }

    /// <summary>
    /// Sets cEat one past the last food action so the eat animation uses the spice sprite. After 5
    /// seconds it records event 6, lowers state 2 by 50, and restores the previous food index and
    /// presence.
    /// </summary>
    public virtual IEnumerator UseSpice()
    {
        player.eatSprite.sprite = player.spice;
        data.spice = false;

        int ocEat = data.cEat;
        bool eatStat = data.eat.s;
        StartCoroutine(EatFalse());

        data.cEat = pc.co.actions[2].actions.Length;
        StartCoroutine(player.Eat());

        yield return new WaitForSeconds(5);
        helpText[0] = Localization.GetText(70);
        helpText[1] = string.Format(Localization.GetText(71), "\n");
        data.events[6] = 6;

        player.PlusStateFromCurrent(-50, 2);
        data.cEat = ocEat;
        data.eat.s = eatStat;
    }

    public virtual IEnumerator DoorOpen()
    {
        // Delivers every order whose timer has run out. Each category applies its own effect, the
        // item becomes owned, and a state bonus of leadTime / 8640 percent is granted, for example
        // 10% for an 86400-second lead time.
        for (int j = 0; j < data.shop.Length; j++)
        {
            for (int i = 0; i < data.shop[j].items.Length; i++) 
            {
                if (data.shop[j].items[i].o && data.shop[j].items[i].t <= 0)
                {
                    if (j == 0)
                    {
                        data.shop[0].cUse = i + 1;

                        pillowArm.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", pillowsSet[i].tex[0]);
                        pillowArm.SetActive(true);

                        player.arm[0].SetActive(false);
                        player.arm[1].SetActive(false);
                    }
                    else if (j == 1) StartCoroutine(Posters(i, true));
                    else if (j == 2) data.shop[j].cUse = i + 1;
                    else if (j == 3) FiguresMode(i);
                    else if (j == 4) aquarium.SetActive(true);
                    else if (j == 7) player.SetFace(i);
                    else if (j == 8) ChairSet(i);

                    data.shop[j].items[i].s = true;
                    data.shop[j].items[i].o = false;
                    data.shop[j].items[i].t = 0;

                    cOrder = new Item();

                    int rCalm = (int)(pc.item[j].leadTime / 8640);
                    StartCoroutine(player.PlusStates(2, rCalm));

                    helpText[0] = Localization.GetText(84);
                    helpText[1] = string.Format(Localization.GetText(108), Localization.GetText(pc.item[j].item[i].nameNum)) + "\n" + string.Format(Localization.GetText(192), Localization.GetText(16), rCalm + "%");
                }
            }
        }

        // A waiting visitor's event starts here. doorEvent is cleared a frame later, after the
        // event has read it.
        if (data.doorEvent > 0)
        {
            doorTimer = 0;

            data.cEvent = data.doorEvent;
            EventsCont.use.events[data.doorEvent - 1].Start();
            yield return new WaitForEndOfFrame();
            data.doorEvent = 0;
        }

        // A loan that survived its roll pays out its win through a negative Purchase, and the loan
        // state is cleared.
        if (data.loan.num != 0 && loanEnd)
        {
            Purchase(-EventsCont.use.loans[data.loan.num - 1].win);
            data.loan.num = 0;
            loanEnd = false;
        }

        if (data.eat.o && data.eat.t <= 0)
        {
            yield return new WaitForSeconds(1.0f);
            eatBag.SetActive(true);

            data.eat.o = false;
            data.eat.s = true;
        }
    }

    public virtual bool DoorStat(bool open)
    {
        // With open false this reports anything pending at the door. With open true it reports
        // only what is ready now. Both apply only in room 0.
        return ((data.eat.o && (!open || data.eat.t <= 0)) || (cOrder.o && (!open || cOrder.t <= 0)) || data.doorEvent != 0 || (data.loan.num != 0 && (!open || loanEnd))) && cRoom == 0;
    }

    public virtual void DoorKnockText()
    {
        helpText[0] = Localization.GetText(72);
        helpText[1] = Localization.GetText(73) + Space() + Localization.GetText(26);
    }

    /// <summary>
    /// While the timer runs, this shows the time left. At zero it rolls once (guarded by loanEnd):
    /// a roll above the loan's coof loses the loan. Whatever remains is announced as ready to
    /// collect at the door.
    /// </summary>
    public virtual void Loan()
    {
        helpText[0] = Localization.GetText(74);

        if (data.loan.t > 0) helpText[1] = string.Format(Localization.GetText(75), TextTimer(data.loan.t, true) + "\n");
        else
        {
            if (!loanEnd)
            {
                loanEnd = true;
                data.loan.t = 0;

                if (Random.Range(0, 100) > EventsCont.use.loans[data.loan.num - 1].coof)
                {
                    helpText[1] = Localization.GetText(76) + "\n" + Localization.GetText(data.loan.num != 1 ? 78 : 77);
                    data.loan.num = 0;
                }
            }

            if (data.loan.num != 0) helpText[1] = Localization.GetText(79) + "\n" + string.Format(Localization.GetText(69), string.Empty);

            data.lastEventDay = TimeCont.use.time.DayOfYear;
        }
    }

    public virtual void UpgradePC()
    {
        // The price is 500 divided by the next upgrade factor, so a factor of 0.5 costs 1000.
        // Nothing happens at the last level.
        if (data.pcUpg < pc.upgradeCoof.Length - 1 && Purchase((int)(1 / pc.upgradeCoof[data.pcUpg + 1] * 500)))
        {
            data.pcUpg++;
            pc.UpgradeEvent();
        }
    }

    public virtual void OnGUI()
    {
        // Draws the HUD in this order: action badge, money, nootrop, placement controls, caption,
        // then either the central dialog, the lamp and door controls, or the menu, and finally the
        // back button.
        GUI.skin = skinTr;

        string tButton = Localization.GetText(80);

        #region ЭМОЦИИ
        if (!string.IsNullOrEmpty(cActionName))
        {
            RenderWindow(new Vector2(Screen.width / 2 - guiX, -guiX * 1.4f), new Vector2(guiX * 2, guiX * 2), 0.75f, string.Empty);
            if (!string.IsNullOrEmpty(cActionAbout))
            {
                // Tapping the action badge opens its details. Action 1 without a speed boost gets
                // the speed-up buttons. An animal whose feed has run out gets a feed button while
                // state 2 is below the difficulty limit.
                if (!blockButton && GUI.Button(new Rect(Screen.width / 2 - guiX * 0.9f, 0, guiX * 0.5f, guiX * 0.5f), string.Empty))
                {
                    StartCoroutine(ResetText(1));

                    if (player.cAction2 == 1 && data.speedTime <= 0) CreateSpeedButtons();
                    else if (player.AnimalNum(player.cAction2))
                    {
                        int i = player.GetCAnimal();

                        cActionAbout = AnimalAbout(i - 1);
                        if (data.a[i-1].sp <= 0 && player.states[2].current < diffLevels[data.l].limit) CreateFeedButton(i);
                    }

                    helpText[0] = cActionName;
                    helpText[1] = cActionAbout;
                }

                GUI.DrawTexture(new Rect(Screen.width / 2 - guiX, -guiX * 0.1f, guiX * 0.7f, guiX * 0.7f), guiTex[6]);

                GUI.Label(new Rect(Screen.width / 2 - guiX * 0.85f, guiX * 0.125f, guiX * 2, guiX), cActionName, TextStyle);
            }
            else GUI.Label(new Rect(Screen.width / 2 - guiX, guiX * 0.125f, guiX * 2, guiX), cActionName, TextStyle);

            // Actions 1 and 8 get the speed-boost X2 button. Animal actions get the feed X2
            // button.
            if (player.cAction2 == 1 || player.cAction2 == 8 || player.AnimalNum(player.cAction2))
                DoubleButton(new Vector2(Screen.width / 2 + guiX * (0.45f + (player.cAction2 != 8 ? 0 : 0.05f)), guiX * 0.05f), player.cAction2 == 1 || player.cAction2 == 8 ? 0 : 1);
        }
        #endregion

        #region ЗАРАБОТОК/ДЕНЬГИ
        Rect r = new Rect();
        RenderWindow(new Vector2(-guiX * 0.9f, -guiX * 1.4f), new Vector2(guiX * 2, guiX * 2), 0.75f, string.Empty);
        r = new Rect(0, 0, guiX, guiX * 0.55f);
        if (!blockButton)
        {
            GUI.skin = skinTr;

            if (GUI.Button(r, string.Empty))
            {
                StartCoroutine(ResetText(1));
                EventStart(5);
            }
        }
        GUI.DrawTexture(r, guiTex[15]);
        GUI.skin = skin;

        GUI.Label(new Rect(0, guiX * 0.14f, guiX * 0.9f, guiX), data.money + " ₽");
        #endregion

        #region +1₽
        if (plusRub > 0)
        {
            // The "+1₽" label fades from half opacity and rises as plusRub goes from 1 to 0.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, plusRub * 0.5f);
            GUI.Label(new Rect(guiX * 0.7f, guiX * (0.24f - plusRub * 0.1f), guiX * 0.9f, guiX), "+1₽");
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
        }
        #endregion

        #region НООТРОП
        RenderWindow(new Vector2(-guiX * 1.35f, guiX * 0.55f), new Vector2(guiX * 2, guiX * 0.5f), 0.75f, string.Empty);
        r = new Rect(0, guiX * 0.575f, guiX * 0.55f, guiX * 0.45f);
        if (!blockButton)
        {
            GUI.skin = skinTr;

            if (GUI.Button(r, string.Empty))
            {
                StartCoroutine(ResetText(1));
                GetCNootrop();
                EventStart(4);
            }
        }
        GUI.DrawTexture(r, guiTex[21]);
        GUI.skin = skin;
        GUI.Label(new Rect(guiX * 0.02f, guiX * 0.69f, guiX * 0.5f, guiX), data.nootrop + string.Empty);
        #endregion

        GUI.skin = skin;


        #region УПРАВЛЕНИЕ ПОСТЕРАМИ И ФИГУРАМИ
        // During poster or figure placement, once a slot is chosen, three bottom buttons apply,
        // remove or cancel. Item browsing adds the buy or use button and the arrows.
        if (cPoster != -1 || cFigure != -1 || cSI.cItem != -1)
        {
            if (cPosterPlace != -1 || cFigurePlace != -1)
            {
                if (GUI.Button(new Rect(0, Screen.height - guiX / 2, Screen.width / 3, guiX / 2), Localization.GetText(3)))
                {
                    if (cPosterPlace != -1) StartCoroutine(Posters(-1, true));
                    else if (cFigurePlace != -1) FiguresApply();
                    StartCoroutine(Sync(0));
                }

                if (GUI.Button(new Rect(Screen.width / 3, Screen.height - guiX / 2, Screen.width / 3, guiX / 2), Localization.GetText(61)))
                {
                    if (oldPosterPlace != -1)
                    {
                        // Removing a poster leaves the old slot empty when it is the chosen slot.
                        // Otherwise the old slot gets back the image that the chosen slot had
                        // saved.
                        posters[oldPosterPlace].imageNum = oldPosterPlace == cPosterPlace ? -1 : data.posters[cPosterPlace] - 1;
                        posters[oldPosterPlace].SetTexture(null);
                        StartCoroutine(Posters(-1, true));
                        PosterReset();
                    }
                    else if (cFigurePlace != -1)
                    {
                        data.figures[cFigurePlace] = 0;
                        FiguresReset();
                        FiguresMode(-1);
                    }
                }

                if (GUI.Button(new Rect(Screen.width / 3 * 2, Screen.height - guiX / 2, Screen.width / 3, guiX / 2), Localization.GetText(81)))
                    Back();
            }

            if (cFigure != -1 || cSI.cItem != -1)
            {
                float deG = 1.5f;

                if (cSI.cItem != -1)
                {
                    deG = 1;
                    ItemBuy itB = cSI.cItems[cSI.cItem];
                    string prText = Localization.GetText(82);

                    // An unowned item with a coin price or a store product is sold here. Coin
                    // items become owned when Purchase succeeds. Store items go through
                    // BuyProduct, and Donate grants them later.
                    bool isProduct = !data.shop[cSI.shopNum].items[cSI.cItem].s && (itB.price> 0 || itB.donateNum > 0);
                    if (isProduct)
                    {
                        prText = Localization.GetText(129);
                        if (itB.donateNum == 0) prText += Space() + "(" + itB.price + Space() + Localization.GetText(234) + ")";
                        else if (Purchaser.use.products[itB.donateNum].product != null) prText += Space() + "(" + Purchaser.use.products[itB.donateNum].product.metadata.localizedPriceString + ")";
                    }

                    if (GUI.Button(new Rect(guiX, Screen.height - guiX * 0.5f, Screen.width - guiX * 2, guiX * 0.5f), prText))
                    {
                        if (!isProduct)
                        {
                            ApplyItems();
                            StartCoroutine(Sync(0));
                        }
                        else if (itB.donateNum > 0) BuyProduct(itB.donateNum);
                        else if (itB.price > 0 && Purchase(itB.price)) data.shop[cSI.shopNum].items[cSI.cItem].s = true;
                    }
                }

                // The arrows step through items or figure slots and appear only when a neighbour
                // exists.
                if (cSI.cItem > 0 || cFigurePlace > 0)
                    if (GUI.Button(new Rect(0, Screen.height - guiX * deG, guiX, guiX), guiTex[1]))
                        if (cSI.cItem > 0) ItemsNext(-1);
                        else if (cFigurePlace > 0) FigurePlaceNext(-1);

                if ((cSI.cItem < cSI.cItems.Length - 1 && cSI.cItem > -1) || (cFigurePlace < figures.Length - 1 && cFigurePlace > -1))
                    if (GUI.Button(new Rect(Screen.width - guiX, Screen.height - guiX * deG, guiX, guiX), guiTex[2]))
                        if (cSI.cItem > -1) ItemsNext(1);
                        else if (cFigurePlace > -1) FigurePlaceNext(1);
            }
        }

        // The caption is drawn at double font size. It is hidden behind tall dialogs.
        if (!string.IsNullOrEmpty(helpText[2]) && (windowSize < 6 || string.IsNullOrEmpty(helpText[0])))
        {
            TextStyle.fontSize *= 2;
            RenderWindow(new Vector2(Screen.width / 2 - guiX * 2, guiX * 1.125f), new Vector2(guiX * 4, guiX * 0.75f), 0.75f, string.Empty);
            GUI.Label(new Rect(Screen.width / 2 - guiX * 2, guiX * 1.25f, guiX * 4, guiX), helpText[2], TextStyle);
            TextStyle.fontSize /= 2;
        }
        #endregion

        #region ОКНО
        if (!string.IsNullOrEmpty(helpText[0]))
        {
            float wButtonY = RenderCenterWindow(windowSize, helpText[0]);

            // Contents wait until the open animation finishes, so the text never overflows a
            // window that is still growing.
            if (windowY.x == windowY.y)
            {
                GUI.Label(new Rect(Screen.width / 2 - guiX * 1.6f, wButtonY, guiX * 3.2f, Screen.height), helpText[1], TextStyle);

                float buttonSize = 0;
                Vector2 cTV = new Vector2();

                // Stacked buttons (bigOptionButton) are 3.5 guiX wide. Otherwise the 3.5 guiX is
                // shared between the buttons, so two buttons are 1.75 each, and a single button is
                // 2 wide.
                if (bigOptionButton) buttonSize = 3.5f;
                else if (helpTextOption.Length > 1) buttonSize = 3.5f / helpTextOption.Length;
                else buttonSize = 2;

                if (cTex != null)
                {
                    // The optional image sits above the buttons and moves up by one button height
                    // for each visible option.
                    float tY = (Screen.height / 2) + (windowSize * guiX * 0.25f) - 1.7f * guiX;
                    bool isVButton = bigOptionButton && helpTextOption.Length < 3;
                    foreach (ChildEvent v in helpTextOption) if (!v.hide) tY -= (!isVButton ? 0.5f : 0.75f) * guiX;

                    GUI.DrawTexture(new Rect(Screen.width / 2 - guiX, tY, guiX * 2, guiX * 2), cTex);
                }

                cTV.y = -wButtonY + Screen.height;

                // Buttons are laid out from the last index down. With stacking, each drawn button
                // moves the next one up by half a guiX.
                for (int i = helpTextOption.Length - 1; i >= 0; i--)
                {
                    if (i == 0 || bigOptionButton)
                        if (helpTextOption.Length == 1 || bigOptionButton) cTV.x = (Screen.width / 2) - guiX * buttonSize * 0.5f;
                        else cTV.x = (Screen.width / 2) - guiX * buttonSize;
                    else cTV.x = (Screen.width / 2) - guiX * buttonSize + guiX * buttonSize * i;

                    if (i < helpTextOption.Length && i >= 0 && !helpTextOption[i].hide)
                    {
                        if (helpTextOption[i].nameNum != 0) helpTextOption[i].name = Localization.GetText(helpTextOption[i].nameNum);
                        if (helpTextOption[i].font != null) GUI.skin.font = helpTextOption[i].font;

                        if (GUI.Button(new Rect(cTV.x, cTV.y, guiX * buttonSize, guiX * 0.5f), helpTextOption[i].name)) EventsCont.use.ChildEventStart(helpTextOption[i]);


                        if (helpTextOption != null && i < helpTextOption.Length && helpTextOption[i].font != null) ResetFont();
                        if (bigOptionButton) cTV.y -= guiX * 0.5f;
                    }
                }

                // selectName picks the text fields: 1 is the player name, 2 and 7 are animal
                // names, 3 is the login, 4 adds the password, 5 asks for the new password, and 6
                // is the city.
                if (selectName > 0)
                {
                    skin.textField.fontSize = (int)(25 * fontCoof * guiX / 100);

                    if (selectName == 1) data.name = TextBox(data.name, Screen.height / 2);
                    else if (selectName == 2) data.a[0].name = TextBox(data.a[0].name, Screen.height / 2);
                    else if (selectName > 2 && selectName < 6)
                    {
                        float y = Screen.height / 2;
                        if (selectName == 4 || selectName == 5)
                        {
                            if (selectName != 5) { y += guiX; syncLog[1] = TextBox(syncLog[1], y); }
                            else syncLog[3] = TextBox(syncLog[3], y);
                            GUI.Label(new Rect(Screen.width / 2 - guiX * 1.5f, y - guiX * 0.5f, guiX * 3, Screen.height), Localization.GetText(selectName == 4 ? 271 : 272), TextStyle);
                            y -= guiX * 1.5f;
                        }

                        if (selectName != 5)
                        {
                            GUI.Label(new Rect(Screen.width / 2 - guiX * 1.5f, y - guiX * 0.5f, guiX * 3, Screen.height), Localization.GetText(270), TextStyle);
                            syncLog[0] = TextBox(syncLog[0], y);
                        }
                    }
                    else if (selectName == 6) city = TextBox(city, Screen.height / 2);
                    else if (selectName == 7) data.a[1].name = TextBox(data.a[1].name, Screen.height / 2);
                }

                // Tutorial step 1 shows one icon per player state in a row below the centre.
                if (tutorialNum == 1) 
                    for (int i = 0;i < player.states.Length; i++) 
                        GUI.DrawTexture(new Rect(Screen.width / 2 - guiX * 0.6f + i * guiX * 0.4f, Screen.height / 2 + guiX * 0.15f, guiX * 0.4f, guiX * 0.4f), player.states[i].tex);            }
        }
        #endregion
        else if (!menu)
        {
            if (!shop)
            {
                #region ЛАМПА
                // The night-vision and lamp buttons appear at night when the room is dark, or in
                // dark weather, but only in room 0 with the lamp off and the HUD free.
                if (cTime == 1 && sleepStat || weatherDark)
                {
                    if (!data.lamp && cPoster == -1 && guiStat && cRoom == 0)
                    {
                        if (cTime == 1 && GUI.Button(new Rect(0, Screen.height - guiX / 2, guiX * 2.2f, guiX / 2), Localization.GetText(175))) nvStat = !nvStat;
                        if (GUI.Button(new Rect(Screen.width - guiX * 2, Screen.height - guiX / 2, guiX * 2, guiX / 2), Localization.GetText(176))) lTurn[0].gameObject.SendMessage("Click", Vector3.zero);
                    }
                }
                #endregion

                #region ОТКРЫТЬ
                // Door indicators are stacked downward under the door's screen position. Grey
                // icons mean "still waiting" and open the status text. Ready icons are pulled in
                // from the right edge and open the door.
                if (DoorStat(false))
                {
                    Vector2 v = new Vector2();

                    GUICurrent(door.transform.position, new Vector2(-guiX * 0.2f, 2.5f * guiX));
                    Color cCol = GUI.color;
                    v.x = cCurrect.x;

                    if (data.doorEvent != 0)
                    {
                        v.x = cCurrect.x;
                        if (v.x > Screen.width - guiX * 0.45f) v.x = Screen.width - guiX * 0.45f;
                        if (v.x < Screen.width) if (GUI.Button(new Rect(v.x - knockPingPong * guiX, cCurrect.y, guiX * 0.35f, guiX * 0.35f), guiTex[9])) DoorKnockText();


                        v.y += guiX * 0.4f;
                    }

                    if (data.eat.o)
                    {
                        v.x = cCurrect.x;
                        if (data.eat.t > 0) GUI.color = Color.gray;
                        else if (v.x > Screen.width - guiX * 0.45f) v.x = Screen.width - guiX * 0.45f;
                        if (v.x < Screen.width) if (GUI.Button(new Rect(v.x, cCurrect.y + v.y, guiX * 0.35f, guiX * 0.35f), player.states[0].tex)) if (data.eat.t > 0) EatOrder(0); else door.cc.Click(Vector3.zero);

                        GUI.color = cCol;
                        v.y += guiX * 0.4f;
                    }

                    if (cOrder.o)
                    {
                        v.x = cCurrect.x;
                        if (cOrder.t > 0) GUI.color = Color.gray;
                        else if (v.x > Screen.width - guiX * 0.45f) v.x = Screen.width - guiX * 0.45f;
                        if (v.x < Screen.width) if (GUI.Button(new Rect(v.x, cCurrect.y + v.y, guiX * 0.35f, guiX * 0.35f), guiTex[7])) if (cOrder.t > 0) COrderInfo(); else door.cc.Click(Vector3.zero);

                        v.y += guiX * 0.4f;
                    }

                    if (data.loan.num != 0)
                    {
                        v.x = cCurrect.x;
                        if (data.loan.t > 0) GUI.color = Color.gray;
                        else if (v.x > Screen.width - guiX * 0.45f) v.x = Screen.width - guiX * 0.45f;
                        if (v.x < Screen.width) if (GUI.Button(new Rect(v.x, cCurrect.y + v.y, guiX * 0.35f, guiX * 0.35f), guiTex[10])) if (data.loan.t > 0) Loan(); else door.cc.Click(Vector3.zero);
                    }

                    player.GUICurrent();
                }
                #endregion

                GUI.color = colors[0];
            }
        }
        else if (submenu == -1) MenuRenderer(menuButtons, tButton);
        else if (submenu2 == -1) MenuRenderer(menuButtons[submenu].submenu, menuButtons[submenu].name);
        else MenuRenderer(menuButtons[submenu].submenu[submenu2].submenu, menuButtons[submenu].submenu[submenu2].name);

        // The back button reads "Back" whenever something can be closed, and shows the menu label
        // otherwise.
        if (!string.IsNullOrEmpty(helpText[0]) || menu || cPoster != -1 || cFigure != -1 || games.cGame != -1 || cSI.cItem != -1) tButton = Localization.GetText(81);
        if (backStat && (!shop || !string.IsNullOrEmpty(helpText[0])))
        {
            RenderWindow(new Vector2(Screen.width - guiX * 1.1f, -guiX * 1.4f), new Vector2(guiX * 2, guiX * 2), 0.75f, string.Empty);
            if (menu || backButton) if (!string.IsNullOrEmpty(helpText[0]) && windowY.x == windowY.y) BackButton(GetWindowSize(windowSize).x);

            if (GUI.Button(new Rect(Screen.width - guiX * 1.025f, guiX * 0.025f, guiX, guiX / 2), tButton)) Back();
        }
        else if (player.dead && !menu) if (GUI.Button(new Rect(Screen.width - guiX * 1.525f, guiX * 0.025f, guiX * 1.5f, guiX / 2), Localization.GetText(266))) { StartCoroutine(ResetText(1)); menu = true; backStat = true; submenu = 0; submenu2 = 4; StartCoroutine(Sync(4)); }
    }

    /// <summary>
    /// Fades the HUD alpha over about 0.2 seconds. player.guiStat is set to true at the start of a
    /// fade-in but to false only at the end of a fade-out.
    /// </summary>
    public virtual IEnumerator GUIStat(bool v)
    {
        if (v) player.guiStat = true;
        while (guiColor.a < 1 && v) { guiColor.a += Time.deltaTime * 5; yield return new WaitForEndOfFrame(); }
        while (guiColor.a > 0 && !v) { guiColor.a -= Time.deltaTime * 5; yield return new WaitForEndOfFrame(); }
        player.guiStat = v;
    }

    public virtual void GUICurrent(Vector3 v, Vector2 s)
    {
        Vector2 current = Camera.main.WorldToScreenPoint(v);
        cCurrect = new Vector2(current.x + s.x, current.y + s.y);
    }

    public virtual void BackButton(float y)
    {
        if (GUI.Button(new Rect(Screen.width / 2 - guiX * 1.75f, y - guiX * 0.7f, guiX * 0.5f, guiX * 0.5f), guiTex[1])) Back();
    }

    /// <summary>
    /// Cuts the text at the first quote, backtick or colon before drawing it. The field accepts at
    /// most 16 characters.
    /// </summary>
    public virtual string TextBox(string t, float y)
    {
        for (int i = 0; t != null && !string.IsNullOrEmpty(t) && t.Length > 0 && i < t.Length; i++) if (t[i] == '\'' || t[i] == '"' || t[i] == '`' || t[i] == ':')
            {
                string ns = string.Empty;
                for (int j = 0; j < i; j++) ns += t[j];
                t = ns;
            }
        return GUI.TextField(new Rect(Screen.width / 2 - guiX * 1.5f, y, guiX * 3, guiX * 0.4f), t, 16);
    }

    /// <summary>
    /// For an order more than 6 hours (21600 s) away, a nootrop button that skips a day is offered.
    /// An ad button that takes 6 hours off is always offered. A ready order only shows the collect
    /// text.
    /// </summary>
    public virtual void COrderInfo()
    {
        helpText[0] = Localization.GetText(84);

        if (cOrder.t > 0)
        {
            helpText[1] = string.Format(Localization.GetText(96), TextTimer((float)cOrder.t, true) + "\n");

            bool isDay = cOrder.t > 21600;
            windowSize = 5;
            bigOptionButton = true;
            helpTextOption = new ChildEvent[!isDay ? 2 : 3];
            helpTextOption[!isDay ? 1 : 2] = defaultOption[0];

            if (isDay) helpTextOption[1] = CreateButton(UseNootropText("1/" + Localization.GetArray(27, ";")[0]), 0, "NootropSkipDay", 0);
            helpTextOption[0] = CreateButton(Localization.GetText(387) + Space() + TextTimer(21600, false), 0, "ShowAd", 15);
        }
        else helpText[1] = string.Format(Localization.GetText(69), Localization.GetText(98));
    }

    public virtual void CreateSpeedButtons()
    {
        windowSize = 6;
        bigOptionButton = true;

        helpTextOption = new ChildEvent[3];
        helpTextOption[2] = defaultOption[0];
        helpTextOption[0] = CreateButton(string.Empty, 180, "EventStart", 3);
        helpTextOption[1] = CreateButton(string.Empty, 181, "EventStart", 4);
        GetCNootrop();

        backButton = true;
    }

    public virtual void CreateFeedButton(int v)
    {
        windowSize = 5;
        bigOptionButton = true;

        helpTextOption = new ChildEvent[2];
        helpTextOption[1] = defaultOption[0];
        helpTextOption[0] = CreateButton(string.Empty, 390, "FeedAnimalMenu", v);

        backButton = true;
    }

    /// <summary>
    /// Builds a dialog button. A nonzero nNum replaces the label with localized text when the
    /// button is drawn. m and mNum are the message and argument passed on to
    /// EventsCont.ChildEventStart.
    /// </summary>
    public virtual ChildEvent CreateButton(string n, int nNum, string m, int mNum)
    {
        ChildEvent ce = new ChildEvent();
        ce.name = n;
        ce.nameNum = nNum; ce.message = m;
        ce.messageNum = mNum; ce.answer = string.Empty;

        return ce;
    }

    /// <summary>
    /// Orange "X2" means a speed boost or animal feed is active. The button shows the timer or
    /// opens the offer.
    /// </summary>
    public virtual void DoubleButton(Vector2 v, int stat)
    {
        GUI.skin = skinTr;
        skinTr.button.fontSize = skin.button.fontSize;

        string bText = "X1";
        Rect butttonRect = new Rect(v.x, v.y, guiX * 0.4f, guiX * 0.4f);
        SetCGUIColor(GUI.color.a);
        GUI.DrawTexture(butttonRect, guiTex[16]);

        if (stat == 0 && data.speedTime > 0 || (stat == 1 && player.AnimalX2())) { GUI.color = new Color(1, 0.72f, 0, GUI.color.a); bText = "X2"; }
        else if (cTime == 0) GUI.color = colors[0] * 0.9f;

        if (GUI.Button(butttonRect, bText) && !blockButton) if (stat == 0) if (data.speedTime > 0) SpeedInfo(178); else EventStart(3); else if (stat == 1) if (player.AnimalX2()) { StartCoroutine(ResetText(1)); helpText[0] = Localization.GetText(390); helpText[1] = FeedTimer(player.GetCAnimal() - 1); } else FeedAnimalMenu(player.GetCAnimal());

        GUI.color = colors[0];
        GUI.skin = skin;
    }

    /// <summary>
    /// Back closes one layer in this priority: dialog, submenu level, menu, mini-game, item browse,
    /// figure, poster, shop. With nothing open it opens the menu.
    /// </summary>
    public virtual void Back()
    {
        StartCoroutine(ButtonClick());

        if (!string.IsNullOrEmpty(helpText[0])) ResetText();
        else if (submenu >= 0) if (submenu2 >= 0) submenu2 = -1;
            else submenu = -1;
        else if (menu) OpenMenu();
        else if (games.cGame != -1) games.SendMessage(games.games[games.cGame].func, 0);
        else if (cSI.cItem != -1) ItemsReset();
        else if (cFigure != -1) { FiguresReset(); FiguresMode(-1); }
        else if (cPoster != -1) StartCoroutine(Posters(-1, false));
        else if (shop) pc.ShopBack();
        else OpenMenu();
    }

    public virtual void OpenMenu()
    {
        menu = !menu;

        windowY.x = 0;
        windowY.y = 0;
    }

    public virtual void ResetGUIColor()
    {
        guiColor.r = 0;
        guiColor.g = 0;
        guiColor.b = 0;
    }

    /// <summary>
    /// Draws a tinted window background. Tall windows push the title further down, with steps at
    /// 2.1, 2.25 and 2.5 of the screen height.
    /// </summary>
    public virtual void RenderWindow(Vector2 pos, Vector2 size, float a, string t)
    {
        SetCGUIColor(a);
        GUI.DrawTexture(new Rect(pos.x, pos.y, size.x, size.y), guiTex[14]);
        GUI.color = colors[0];
        if (!string.IsNullOrEmpty(t))
        {
            float k = 0.15f;
            if (size.y > Screen.height / 2.1f && size.x <= guiX * 2) k *= 1.35f;
            else if (size.y > Screen.height / 2.25f) k *= 3.5f;
            else if (size.y > Screen.height / 2.5f) k *= 1.35f;

            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, a);
            GUI.Label(new Rect(pos.x, pos.y + guiX * k, size.x, guiX), t, TextStyle);
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
        }
    }

    /// <summary>
    /// Combines the time-of-day colour with the current tint. Daytime alpha is 1.5 times the
    /// requested value.
    /// </summary>
    public virtual void SetCGUIColor(float a)
    {
        if (cTime < times.Length && cTime != -1) GUI.color = times[cTime].guiColor;
        GUI.color *= currectColor;

        if (cTime == 0) a *= 1.5f;

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, a);
    }

    /// <summary>
    /// Sizes the window by visible entries only. A clicked entry sends its message (to this object
    /// when no controller is set), then opens the next submenu level, resets the menu, or starts an
    /// event.
    /// </summary>
    public virtual void MenuRenderer(Action[] v, string title)
    {
        int j = 0;
        for (int i = 0; i < v.Length; i++) if (v[i].hide) j--;
        float n = RenderCenterWindow(v.Length + j, title);

        if (windowY.x == windowY.y)
        {
            BackButton(n);

            float maxWidth = 0;
            float countSteps = 0;
            for (int i = 0; i < v.Length; i++)
                    if (!v[i].hide)
                    {
                        maxWidth = guiX * 3;

                        if (v[i].font != null) GUI.skin.font = v[i].font;
                        GUI.skin.button.normal.textColor = !v[i].hide ? v[i].textColor * currectColor : new Color(0.7f, 0.7f, 0.7f);
                        if (v[i].aboutNum != 0)
                        {
                            if (GUI.Button(new Rect(Screen.width / 2 + guiX * 1.25f, n + guiX * 0.6f * countSteps, guiX * 0.5f, guiX * 0.5f), "?"))
                            {
                                StartCoroutine(ButtonClick());
                                helpText[0] = Localization.GetText(v[i].nameNum);
                                helpText[1] = Localization.GetText(v[i].aboutNum);
                            }
                        }
                        else maxWidth += guiX * 0.5f;

                        if (v[i].nameNum != 0) v[i].name = Localization.GetText(v[i].nameNum);
                        if (GUI.Button(new Rect(Screen.width / 2 - guiX * 1.75f, n + guiX * 0.6f * countSteps, maxWidth, guiX * 0.5f), v[i].name))
                        {
                            StartCoroutine(ButtonClick());

                            if (!string.IsNullOrEmpty(v[i].message))
                            {
                                if (v[i].controller == null) v[i].controller = gameObject;
                                v[i].controller.SendMessage(v[i].message, v[i].messageNum);
                            }

                            if (v[i].nextSelect != 0) if (submenu == -1) submenu = i; else submenu2 = i;
                            else if (v[i].resetMenu) ResetMenu();

                            if (v[i].eventsNum != 0) EventStart(v[i].eventsNum);
                        }
                        if (v[i].font != null)  ResetFont();

                        GUI.skin.button.normal.textColor = currectColor;
                        countSteps++;
                    }
        }
    }

    public virtual void ResetMenu()
    {
        menu = false;
        submenu = -1;
        submenu2 = -1;
    }

    public virtual float RenderCenterWindow(int v, string title)
    {
        Vector2 n = GetWindowSize(v);
        // Target height is 0.5 guiX per row plus 2 guiX of frame, so the minimum 4 rows give 4
        // guiX.
        windowY.x = n.y * guiX * 0.5f + guiX * 2;

        RenderWindow(new Vector2(Screen.width / 2 - guiX * 2, Screen.height / 2 - windowY.y / 2), new Vector2(guiX * 4, windowY.y), 1, title);
        return n.x;
    }

    /// <summary>
    /// Returns the y of the first button and the row count. Rows are at least 4, and more than 7
    /// rows add half a row. For 8 rows the count is 8.5 and the start moves up by 4.5 / 4 guiX.
    /// </summary>
    public virtual Vector2 GetWindowSize(float v)
    {
        float n = 4;
        float i = Screen.height / 2 - guiX;

        if (v > 7) v += 0.5f;
        if (v > n)
        {
            n = v;
            i -= (n - 4) / 4 * guiX;
        }

        return new Vector2(i, n);
    }

    public virtual void ColorBar(float t, float m, Vector2 p, float ca, ICallable cs)
    {
        // The callable maps value and maximum to a colour. The bar texture is shifted by 1 - t /
        // m, so the fill shrinks as t falls.
        guiColor = (Color)cs.Call(new object[] { t, m });
        guiColor *= currectColor;
        GUI.color = guiColor;
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, ca);
        GUI.DrawTextureWithTexCoords(new Rect(p.x, p.y, guiX * 1.1f, guiX * 0.3f), guiTex[0], new Rect(1 - t / m, 0, 1, 1));
        GUI.color = currectColor;
        float tempA = guiColor.a;
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, tempA);
    }

    /// <summary>
    /// Deletes the save and date, then disables the time and player components. OnApplicationQuit
    /// requires player.enabled, so the old data is not written back while the scene reloads.
    /// </summary>
    public virtual void Reset()
    {
        PlayerPrefs.DeleteKey("pl");
        PlayerPrefs.DeleteKey("date");
        save = false;
        TimeCont.use.enabled = false;
        player.enabled = false;

        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Time left is the smallest current / coof over the states that count, or current / 100 for
    /// X100Calmless states.
    /// </summary>
    public virtual void Stat()
    {
        helpText[0] = Localization.GetText(90);

        float k = 0;
        for (int i = 0; i < player.states.Length; i++)
            if (player.states[i].coof > 0 || player.X100Calmless(i)) if (player.IsNotSleepWitoutPillows(i) || data.doorEvent != 0)
                {
                    double n = player.states[i].current / (!player.X100Calmless(i) ? player.states[i].coof : 100);
                    if (n < k || k == 0) k = (float)n;
                }

        helpText[1] = Localization.GetText(99) + Space() + data.name + "\n" + Localization.GetText(100) + Space() + TextTimer((float)data.allTime, true) + "\n" + string.Format(Localization.GetText(218), TextTimer(k, true));
    }

    public virtual void OpenSite(int v)
    {
        if(v == 1) Application.OpenURL("http://studio-site.example");
        else if (v == 2) Application.OpenURL("https://vk.com/example_studio");
        else if (v == 3) Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.YourLifeSimulator");
        else if (v == 4) Application.OpenURL("https://m.vk.com/share.php?url=http://game-server.example/simulator/&title=Your%20Life%20Simulator&description=%D0%A1%D1%8B%D0%B3%D1%80%D0%B0%D0%B9%20%D0%B7%D0%B0%20%D1%81%D0%B0%D0%BC%D0%BE%D0%B3%D0%BE%20%D1%81%D0%B5%D0%B1%D1%8F!&image=https://i.imgur.com/wBXsuOC.png");
        else if (v == 5) Application.OpenURL("mailto:developer@mail.example");
    }

    public virtual void SelectName()
    {
        selectName = 1;
    }

    #region ДОНАТ
    public virtual void PlusMoney()
    {
        data.money += 1;
        plusRub = 1;
    }

    public virtual void GetCNootrop()
    {
        actionEvents[4].@event.answer[2].hide = player.dead;
        if (!player.dead) actionEvents[4].@event.answer[2].name = Localization.GetText(82) + " (" + Localization.GetText(184) + Space() + data.nootrop + ")";
    }

    /// <summary>
    /// One nootrop adds a day (86400 s) of speed and raises state 1 by 25%. It is refused while a
    /// boost is active or none are left, and the reason is shown.
    /// </summary>
    public virtual IEnumerator UseNootrop()
    {
        if (!player.dead)
        {
            StartCoroutine(ResetText(1));
            if (data.speedTime <= 0)
            {
                if (data.nootrop > 0)
                {
                    data.nootrop--;
                    data.speedTime += 86400;

                    pc.UpdateAction();
                    StartCoroutine(player.PlusStates(1, 25));
                    SpeedInfo(178);
                    helpText[1] += "\n" + string.Format(Localization.GetText(192), Localization.GetText(15), "25%");
                    yield return new WaitForSeconds(1);
                    StartCoroutine(Sync(0));
                }
                else SpeedInfo(185);
            }
            else SpeedInfo(186);
        }
    }

    public virtual string UseNootropText(string v)
    {
        return Localization.GetText(82) + Space() + Localization.GetText(181) + Space() + "(" + v + " - " + Localization.GetText(184) + Space() + data.nootrop + ")";
    }

    /// <summary>
    /// Spends a nootrop to take a day off the soonest order. Without any nootrops it opens the
    /// nootrop offer.
    /// </summary>
    public virtual void NootropSkipDay()
    {
        if (data.nootrop > 0)
        {
            cOrder.t -= 86400;
            data.nootrop--;
            StartCoroutine(ResetText(1));
            COrderInfo();
        }
        else
        {
            GetCNootrop();
            EventStart(4);
        }
    }

    /// <summary>
    /// Reviving this way costs three nootrops.
    /// </summary>
    public virtual void RevilWithNootrop()
    {
        if (data.nootrop >= 3)
        {
            data.nootrop -= 3;
            RestartRevil();
        }
        else
        {
            GetCNootrop();
            EventStart(4);
        }
    }

    /// <summary>
    /// With a revive available (or v 1), a dead player restarts through a reload. After that
    /// reload, data.r refills the states to the difficulty limit, halves the money and uses up one
    /// revive.
    /// </summary>
    public virtual void Revil(int v)
    {
        if (data.infRevive || data.revives > 0 || v == 1) if (Time.timeSinceLevelLoad > 0.5f && player.dead) { RestartRevil(); return; }

        if (data.r)
        {
            foreach (PlayerState a in player.states) a.current = diffLevels[data.l].limit;
            for (int i = 0; i < data.states.Length; i++) data.states[i] = (float)diffLevels[data.l].limit;

            Purchase(data.money / 2);

            helpText[0] = Localization.GetText(206);
            helpText[1] = Localization.GetText(208);

            if (data.revives > 0)
            {
                helpText[1] += "\n" + Localization.GetText(209);
                data.revives--;
            }
        }
        else if (player.dead) EventStart(9);
    }

    /// <summary>
    /// Sets data.r, saves, then reloads. Start sees the flag and completes the revive.
    /// </summary>
    public virtual void RestartRevil()
    {
        data.r = true;
        OnApplicationQuit(); 
        save = false;
        SceneManager.LoadScene(0);
    }

    public virtual void SpeedInfo(int v)
    {
        StartCoroutine(ResetText(1));
        helpText[0] = Localization.GetText(177);
        helpText[1] = Localization.GetText(v) + (v == 185 ? string.Empty : "\n" + Localization.GetText(227) + Space() + TextTimer(data.speedTime, true));
    }

    public virtual void Dead(int v, bool start)
    {
        deadReason = v;
        actionEvents[8].@event.text = Localization.GetText(102) + Space() + TextTimer((float)data.allTime, true);
        if (start) actionEvents[8].@event.text += "\n" + Localization.GetText(193) + Space() + TextTimer((float)TimeCont.use.diffInSeconds, true);
        // A reason v is shown as localized text 14 + v. v of -1 omits it.
        if (v != -1) actionEvents[8].@event.text += "\n" + Localization.GetText(265) + ":" + Space() + Localization.GetText(14 + v);

        data.autoMode = false;

        actionEvents[9].@event.answer[2].name = UseNootropText("3");
        EventStart(8);
    }

    public virtual void ChangeDay()
    {
        SetTime(cTime == 1 ? 0 : 1);
    }
    #endregion

    public virtual void AutoMode()
    {
        data.autoMode = !data.autoMode;
    }

    public virtual void ContinueBuy()
    {
        StartCoroutine(ResetText(1));
        pc.ContinueBuy();
    }

    #region ПОСТЕРЫ/ФИГУРЫ
    public virtual void Posters(int v)
    {
        StartCoroutine(Posters(v, true));
    }

    /// <summary>
    /// v selects an image to place, or -1 ends placement. On ending, pSave true stores each slot's
    /// image + 1 and false restores the saved layout. The action label is set a frame later.
    /// </summary>
    public virtual IEnumerator Posters(int v, bool pSave)
    {
        cPoster = v;
        oldPosterPlace = -1;

        cPosterPlace = -1;

        player.DisableAction();
        CloseAllClickObjects();
        player.Anim(2, 0);

        StartCoroutine(GUIStat(false));

        blockButton = v != -1;

        for (int i = 0; i < posters.Length; i++)
        {
            posters[i].Enabled(v != -1);

            if (v != -1)
            {
                if (v == posters[i].imageNum)
                {
                    posters[i].OnMouseDown();
                    oldPosterPlace = i;
                }
            }
            else if (pSave) data.posters[i] = posters[i].imageNum + 1;
        }

        if (v == -1)
        {
            SetAction(0, 0);
            if (!pSave) PosterReset();
        }
        else
        {
            yield return new WaitForEndOfFrame();

            SetAction(174, 0);
        }
    }

    /// <summary>
    /// Every slot other than the clicked one is told to leave its selected state.
    /// </summary>
    public virtual void PosterClick(int v)
    {
        cPosterPlace = v;

        for (int i = 0; i < posters.Length; i++) if (posters[i].num != v) posters[i].OtherClick();
    }

    /// <summary>
    /// data.posters stores image index + 1, with 0 meaning empty. The same offset applies to
    /// figures.
    /// </summary>
    public virtual void PosterReset()
    {
        for (int i = 0; i < posters.Length && i < data.posters.Length; i++)
        {
            posters[i].SetTexture(data.posters[i] == 0 ? null : pc.item[1].item[data.posters[i] - 1].tex);
            posters[i].imageNum = data.posters[i] == 0 ? -1 : data.posters[i] - 1;
        }

        SyncAfterResetObject();
    }

    public virtual int GetCPoscter()
    {
        return cPoster;
    }

    public virtual void FiguresMode(int v)
    {
        cFigure = v;
        // Enters placement for figure v with a custom camera, starting at the slot where that
        // figure already stands, or at slot 0.
        if (v > -1)
        {
            SetAction(236, 0);
            for (int i = 0; i < figures.Length; i++) if (figures[i].num == v) cFigurePlace = i;

            if (cFigurePlace == -1 || cFigurePlace > figures.Length) cFigurePlace = 0;
            CameraCont.use.custom = new Vector3(-4, 1, -11);

            FigurePlaceNext(0);
        }
        else
        {
            SetAction(0, 0);
            CameraCont.use.custom = Vector3.zero;
            cFigurePlace = -1;
        }
    }

    public virtual void FigurePlaceNext(int v)
    {
        // Moves the figure one slot within bounds, taking it off every other slot.
        if ((v > 0 && cFigurePlace < figures.Length - 1) || (v < 0 && cFigurePlace > 0))
        {
            cFigurePlace += v;

            for (int i = 0; i < figures.Length; i++) if (i != cFigurePlace) figures[i].CancelFigure(cFigure);
            figures[cFigurePlace].SetFigure(cFigure);
        }
    }

    public virtual void FiguresReset()
    {
        for (int i = 0; i < figures.Length; i++)
        {
            figures[i].SetFigure(data.figures[i] - 1);
            figures[i].ResetOld();
        }

        SyncAfterResetObject();
    }

    public virtual void FiguresApply()
    {
        for (int i = 0; i < figures.Length; i++)
        {
            data.figures[i] = figures[i].num + 1;
            figures[i].ResetOld();
        }

        FiguresMode(-1);
    }

    public virtual bool NotFigureOrPoster()
    {
        return cPoster == -1 && cFigure == -1;
    }

    /// <summary>
    /// Pillow 0 is the one in use. Other owned pillows fill slots 1 upward, and any extra slots are
    /// hidden.
    /// </summary>
    public virtual void PillowReset()
    {
        pillows[0].SetActive(data.shop[0].cUse != 0);
        if (data.shop[0].cUse != 0) PillowTex(data.pillowBack);

        int j = 0;
        for (int i = 0; i < data.shop[0].items.Length; i++) if (data.shop[0].items[i].s && data.shop[0].cUse - 1 != i)
            {
                j++;
                if (j < pillows.Length)
                {
                    pillows[j].SetActive(true);
                    pillows[j].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", pillowsSet[i].tex[0]);
                }
            }

        for (int i = j + 1; i < pillows.Length; i++) pillows[i].SetActive(false);

        SyncAfterResetObject();
    }

    public virtual void PillowSet(int v)
    {
        data.shop[0].cUse = v + 1;
        data.pillowBack = false;
        PillowReset();
    }

    public virtual void PillowRotate()
    {
        // Turning the pillow over is allowed after it has been used for a day (86400 s), and
        // turning it back is always allowed.
        if (data.pillowBack || data.pillowTimer[data.shop[0].cUse - 1] > 86400) PillowTex(!data.pillowBack);
        else Error(Localization.GetText(104) + Space() + TextTimer((float)(86400 - data.pillowTimer[data.shop[0].cUse - 1]), true));
    }

    public virtual void PillowTex(bool v)
    {
        pillows[0].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", v ? pillowsSet[data.shop[0].cUse - 1].tex[1] : pillowsSet[data.shop[0].cUse - 1].tex[0]);

        data.pillowBack = v;
    }

    public virtual void PillowRemove()
    {
        data.shop[0].cUse = 0;
        PillowReset();
    }

    public virtual void ApplyItems()
    {
        // Saves the browsed item, then lets ItemsReset re-apply it. Cancelling reaches ItemsReset
        // directly and re-applies the stored choice instead.
        data.shop[cSI.shopNum].cUse = cSI.cItem;
        ItemsReset();
    }

    public virtual void ItemsReset()
    {
        cSI.cont.SendMessage(cSI.setM, data.shop[cSI.shopNum].cUse);
        cSI = new SelectItem();
        ItemText();
        SetAction(0, 0);
        CameraCont.use.CustomPos(Vector3.zero, Vector3.zero);
        SyncAfterResetObject();
    }

    public virtual void ItemsNext(int v)
    {
        cSI.cItem += v;
        ItemText();
        cSI.cont.SendMessage(cSI.setM, cSI.cItem);
    }

    public virtual void ItemText()
    {
        helpText[2] = cSI.cItem < 0 ? string.Empty : Localization.GetText(cSI.cItems[cSI.cItem].nameNum);
    }
    #endregion

    #region ОДЕЖДА/ОБОИ
    /// <summary>
    /// Walks the player to a fixed spot, leaving the shop first, and waits until the action ends.
    /// </summary>
    public virtual IEnumerator PersonStart()
    {
        player.Go(player.transform.position.x >= -0.2f ? new Vector3(0, 0.97f, -4.55f) : new Vector3(-0.1f, 0.97f, -4.55f), null);
        if (shop) player.Shop(false);
        while (player.cAction != 0) yield return new WaitForEndOfFrame();
    }

    public virtual IEnumerator ClothesAction()
    {
        CameraCont.use.CustomPos(new Vector3(0, 1.5f, -10), Vector3.zero);

        cSI.Start(clothes, 5, player.gameObject, "SetClothes");
        yield return StartCoroutine(PersonStart());

        if (cSI.cItem != -1) SetAction(280, 0);
    }

    public virtual void WallpaperSelect()
    {
        player.DisableAction();
        cSI.Start(wallpapers, 6, gameObject, "WallpaperSet");
        SetAction(329, 0);
    }

    public virtual void WallpaperSet(int v)
    {
        // Every material slot is filled. A wallpaper with fewer materials or tiling entries than
        // wallpaper 0 falls back to wallpaper 0's entries.
        for (int i = 0; i < wallpapers[0].mats.Length; i++)
        {
            int j = i < wallpapers[v].mats.Length ? v : 0;
            wallpapers[j].mats[i].mainTexture = wallpapers[j].tex[i];

            j = i < wallpapers[v].tiling.Length ? j : 0;
            wallpapers[j].mats[i].mainTextureScale = wallpapers[j].tiling[i];
        }
    }

    public virtual void ChairSet(int v)
    {
        for (int i = 0; i < chairsSet.Length; i++) chairsSet[i].obj.SetActive(i == v);
        data.shop[8].cUse = v;
    }
    #endregion

    public virtual void MiniGameTutorial(int v)
    {
        StartCoroutine(ResetText(1));
        games.games[v].tutorial = true;
        games.SendMessage(games.games[v].func, 1);
    }

    /// <summary>
    /// v is 1-based. Clicks the game's object and waits until the player reaches its action, then
    /// two more frames, before starting the game.
    /// </summary>
    public virtual IEnumerator SelectGame(int v)
    {
        games.games[v - 1].bo.Click(games.games[v - 1].bo.transform.position);
        while (player.cAction != games.games[v - 1].cAction) yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        player.DisableAction();
        games.StartGames(v - 1, true);
    }

    /// <summary>
    /// Clicks the PC and waits for action 2 before opening the shop at category v. This is refused
    /// while the power is off.
    /// </summary>
    public virtual IEnumerator OpenShop(int v)
    {
        if (!data.lOff)
        {
            player.DisableAction();

            pc.co.Click(pc.transform.position);
            while (player.cAction != 2) yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            pc.Shop();
            player.Shop(true);
            pc.SetCategory(v);
        }
        else Error(Localization.GetText(426));
    }

    public virtual void AquariumPrice()
    {
        pc.SetEventPrice((ShopItem)pc.item[4], 4);
    }

    public virtual void BuyAquarium()
    {
        if (data.shop[4].items[0].o)
        {
            StartCoroutine(ResetText(1));
            helpText[0] = Localization.GetText(106);
            helpText[1] = pc.OrderText(230, (float)data.shop[4].items[0].t);
        }
        else if (data.shop[4].items[0].s) aquarium.SetActive(true);
        else
        {
            StartCoroutine(ResetText(1));
            pc.Buy(4, 0);
        }
    }

    public virtual void TrashPlus(int v)
    {
        data.t += v;
        // Trash is capped at 150.
        if (data.t > 150) data.t = 150;

        StartCoroutine(trash.TrashStat(true));
    }

    /// <summary>
    /// Empties the trash only when its object is showing. Otherwise it explains why, depending on
    /// whether any trash exists.
    /// </summary>
    public virtual IEnumerator DropTrash()
    {
        if (trash.pt.activeInHierarchy)
        {
            data.t = 0;
            trash.chuteCo.actions[0].enabled = false;
            player.Trash();

            player.Anim(0, 1);
            yield return new WaitForSeconds(0.6f);
            player.Anim(0, 0);
            trash.pt.SetActive(false);
        }
        else
        {
            helpText[0] = Localization.GetText(382);
            helpText[1] = Localization.GetText(data.t != 0 ? 384 : 386);
        }
    }

    public virtual void CloseAllClickObjects()
    {
        ClickObject[] cObj = FindObjectsOfType<ClickObject>();
        for (int i = 0; i < cObj.Length; i++) if (cObj[i] != this && cObj[i].actions.Length > 0) StartCoroutine(cObj[i].GUIStat(false, true));
    }

    public virtual void BuyProduct(int v)
    {
        StartCoroutine(ResetText(1));

        helpText[0] = Localization.GetText(109);
        helpText[1] = Localization.GetText(366) + "...";

        Purchaser.use.BuyProductID(v);
    }

    public virtual IEnumerator Donate(int v)
    {
        // Grants the reward for code v. 1 gives an hour of speed plus state boosts and 50 money. 9
        // gives 25 money, 14 makes food ready, 15 takes 6 hours off the order, and 16 and 17 feed
        // an animal. Other codes are store purchases, after which purchasing is initialized again.
        if (v == 1)
        {
            data.speedTime += 3600;
            pc.UpdateAction();
            StartCoroutine(player.PlusStates(0, 1));
            StartCoroutine(player.PlusStates(1, 5));

            Purchase(-50);
            SpeedInfo(178);
            helpText[1] += "\n" + string.Format(Localization.GetText(192), Localization.GetText(15), "5%") + "\n" + string.Format(Localization.GetText(192), Localization.GetText(14), "1%") + "\n" + string.Format(Localization.GetText(203), "50");
        }
        else if (v == 9)
        {
            helpText[0] = Localization.GetText(106);
            helpText[1] = string.Format(Localization.GetText(203), "25");
            Purchase(-25);
        }
        else if (v == 14)
        {
            helpText[0] = Localization.GetText(106);
            helpText[1] = string.Format(Localization.GetText(69), Localization.GetText(98));

            data.eat.t = 0;
        }
        else if (v == 15)
        {
            if (cOrder != null)
            {
                cOrder.t -= 21600;
                COrderInfo();
            }
        }
        else if (v == 16 || v == 17) UseFeed(v - 16);
        else
        {
            SetDonateText(0, Localization.GetText(172));
            if (v < 4)
            {
                // Store codes below 4 give 10 nootrops, or 3 for code 2.
                data.nootrop += v != 2 ? 10 : 3;
                SetDonateText(1, Localization.GetText(187));
            }
            else if (v < 6 || v == 10 || v == 11)
            {
                if (v == 4) Purchase(-15000);
                else if (v == 5) Purchase(-50000);
                else if (v == 10) Purchase(-2000);
                else if (v == 11) Purchase(-5000);
                SetDonateText(1, Localization.GetText(173));
            }
            else if (v == 6 && !data.a[0].s) AnimalBuy(0, 200);
            else if (v < 9)
            {
                if (v == 8) data.infRevive = true;
                Revil(1);
            }
            else if (v == 12)
            {
                data.shop[5].items[5].s = true;
                data.shop[5].cUse = 5;
                player.SetClothes(5);
                SetDonateText(1, string.Empty);
            }
            else if (v == 13 && !data.a[1].s) AnimalBuy(1, 347);

            Purchaser.use.InitializePurchasing(true);
        }

        yield return new WaitForEndOfFrame();
        StartCoroutine(Sync(0));
    }

    public virtual void SetDonateText(int v, string s)
    {
        // Purchase texts are suppressed before the save is loaded and during the tutorial, so
        // silent restores at a new game open no window.
        if (loaded && tutorialNum == -1) helpText[v] = s;
    }

    #region ЖИВОТИНЫ
    public virtual void BuyAnimalButton(int v)
    {
        // v is 1-based. An unowned animal is bought in the store. An owned one opens the rename
        // event with its text field.
        v--;
        if (!data.a[v].s) BuyProduct(animals[v].dNum);
        else
        {
            actionEvents[11].@event.nameNum = animals[v].nameNum;
            EventStart(11);

            selectName = animals[v].selectName;
        }
    }

    public virtual void AnimalBuy(int v, int textNum)
    {
        if (v < animals.Length)
        {
            data.a[v].s = true;
            data.a[v].name = Localization.GetText(animals[v].nameNum);

            animals[v].obj.SetActive(!data.a[v].h);
            if (textNum != 0) SetDonateText(1, Localization.GetText(textNum));
            UpdateAnimalMenu(v);
        }
    }

    public virtual void HideAnimal(int v)
    {
        data.a[v - 1].h = !data.a[v - 1].h;
        UpdateAnimalMenu(v - 1);

        if (player.AnimalNum(player.cAction2))
        {
            player.DisableAction();
            StartCoroutine(player.Action(0, null));
        }
    }

    public virtual void UpdateAnimalMenu(int v)
    {
        // Shows the animal only when it is owned and not hidden. Its menu's rename and hide
        // entries appear only once owned, and the hide entry switches between texts 399 and 400.
        animals[v].obj.SetActive(data.a[v].s && !data.a[v].h);

        actionEvents[animals[v].eventNum].@event.text = Localization.GetText(animals[v].aboutNum) + "\n" + string.Format(Localization.GetText(345), 8) + ".\n" + Localization.GetText(216);
        actionEvents[animals[v].eventNum].@event.answer[1].hide = !data.a[v].s;
        actionEvents[animals[v].eventNum].@event.answer[2].hide = !data.a[v].s;
        actionEvents[animals[v].eventNum].@event.answer[2].nameNum = !data.a[v].h ? 399 : 400;
    }

    public virtual string AnimalAbout(int v)
    {
        return Localization.GetText(animals[v].aboutNum) + "\n" + string.Format(Localization.GetText(345), (data.a[v].sp > 0) ? 16 : 8);
    }

    public virtual void AdFeed(int v)
    {
        v--;
        // ShowAd(16 + v) leads to Donate code 16 or 17, which calls UseFeed(v).
        if (data.a[v].sp <= 0) StartCoroutine(ShowAd(16 + v));
        else ErrorFeed(v);
    }

    public virtual void BuyFeed(int v)
    {
        v--;
        if (data.a[v].sp <= 0)
        {
            if (Purchase(100)) UseFeed(v);
        } 
        else ErrorFeed(v);
    }

    public virtual void ErrorFeed(int v)
    {
        StartCoroutine(ResetText(1));
        helpText[0] = Localization.GetText(390);
        helpText[1] = string.Format(Localization.GetText(392), Localization.GetText(animals[v].nameNum)) + "\n" + FeedTimer(v);
    }

    public virtual void FeedAnimalMenu(int v)
    {
        v--;
        actionEvents[20].@event.text = string.Format(Localization.GetText(345), 16) + "\n" + Localization.GetText(389) + Space() + TextTimer(28800, true);
        actionEvents[20].@event.answer[0].messageNum = v + 1;
        actionEvents[20].@event.answer[1].messageNum = v + 1;
        actionEvents[20].@event.answer[1].name = Localization.GetText(129) + Space() + "(100" + Space() + Localization.GetText(234) + ")";
        EventStart(20);
    }

    public virtual void UseFeed(int v)
    {
        // Feeding lasts 8 hours (28800 s). Update counts the value down.
        data.a[v].sp = 28800;

        StartCoroutine(ResetText(1));
        helpText[0] = Localization.GetText(390);
        helpText[1] = string.Format(Localization.GetText(391), Localization.GetText(animals[v].nameNum)) + "\n" + FeedTimer(v);
    }

    public virtual string FeedTimer(int v)
    {
        return Localization.GetText(393) + Space() + TextTimer(data.a[v].sp, true);
    }
    #endregion

    #region ЧИТЫ
    public virtual void MoneyCheat()
    {
        data.money += 500;
    }

    public virtual void PlusTimeCheat(int v)
    {
        // Moves the clock back by v seconds, then saves and reloads.
        TimeCont.use.time = TimeCont.use.time.AddSeconds(-v);
        Debug.Log(TimeCont.use.time);

        OnApplicationQuit();
        SceneManager.LoadScene(0);
    }
    #endregion

    public virtual void IgnorePause(bool v)
    {
        ignorePause = v;
    }

    /// <summary>
    /// Without a boost, an ad grants one (code 1). During a boost, a 25₽ ad (code 9) is offered
    /// instead.
    /// </summary>
    public virtual void Coffee()
    {
        if (data.speedTime <= 0) StartCoroutine(ShowAd(1));
        else
        {
            SpeedInfo(186);

            windowSize = 5;
            bigOptionButton = true;
            helpTextOption = new ChildEvent[2];
            helpTextOption[1] = defaultOption[0];
            helpTextOption[0] = CreateButton(Localization.GetText(188) + Space() + "25₽", 0, "ShowAd", 9);

            backButton = true;
        }
    }

    #region ADVERTISMENT
    /// <summary>
    /// Initializes ads. v 1 also checks again after 2 seconds.
    /// </summary>
    public virtual void AdInitialize(int v)
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        if (v == 1) StartCoroutine(AdReinitialize());
    }

    public virtual void AdInitialize()
    {
        AdInitialize(0);
    }

    public virtual IEnumerator AdReinitialize()
    {
        yield return new WaitForSeconds(2);
        if (!Advertisement.IsReady()) AdInitialize();
    }

    /// <summary>
    /// Retries initialization up to five times, one second apart. On success it stores the reward
    /// code in data.d, shows the ad and saves. Resuming the app reloads the scene, and Start grants
    /// the reward. The editor reloads at once.
    /// </summary>
    public virtual IEnumerator ShowAd(int v)
    {
        if (!Advertisement.IsReady())
        {
            StartCoroutine(ResetText(1));
            helpText[0] = Localization.GetText(404);
            helpText[1] = Localization.GetText(366);

            for (int i = 0; !Advertisement.IsReady() && i < 5; i++)
            {
                AdInitialize();
                yield return new WaitForSeconds(1);
            }
        }


        if (Advertisement.IsReady())
        {
            data.d = v;
            Advertisement.Show();
            Save();
            if (Application.isEditor) SceneManager.LoadScene(0);
        }
        else
        {
            AdInitialize();
            Error(string.Format(Localization.GetText(365), "\n"));
        }
    }
    #endregion

    /// <summary>
    /// Advances the tutorial. Step 0 also asks for the player name.
    /// </summary>
    public virtual void Tutorial()
    {
        tutorialNum++;
        selectName = tutorialNum == 0 ? 1 : 0;
        tutorial[tutorialNum].Start();
    }

    public virtual void TutorialEnd()
    {
        // Labels each difficulty with its time limit and earning rate. Difficulty 1 has no extra
        // note.
        for (int i = 0; i < actionEvents[21].@event.answer.Length; i++) actionEvents[21].@event.answer[i].name = Localization.GetText(diffLevels[i].nameNum) + Space() + "(" + (i == 1 ? string.Empty : Localization.GetText(i != 0 ? 412 : 411) + "," + Space()) + TextTimer((float)diffLevels[i].limit, false) + ", 1₽/" + diffLevels[i].earning + Space() + Localization.GetArray(30, ";")[2] + ")";
        EventStart(21);

        tutorialNum = -1;
    }

    public virtual void SetDiff(int v)
    {
        data.l = v;
        // States start at the limit minus 25% per index. A limit of 100 gives 100, 75, 50, and so
        // on.
        for (int i = 0; i < player.states.Length; i++) player.states[i].current = diffLevels[v].limit * (1 - 0.25f * i);
        ResetText();
    }

    public virtual IEnumerator ButtonClick()
    {
        // True for one frame, so other objects can ignore a click that a GUI button consumed.
        buttonClick = true;
        yield return new WaitForEndOfFrame();
        buttonClick = false;
    }

    public virtual bool GetButtonClick()
    {
        return buttonClick;
    }

    public virtual void Sound()
    {
        if (a.isPlaying) a.Pause();
        else a.Play();
        // The stored flag follows the real playing state after the toggle.
        PlayerPrefs.SetInt("sound", !a.isPlaying ? 0 : 1);
    }

    /// <summary>
    /// Fades out, swaps the clip, then fades in to 1 for track 0 or 0.2 otherwise. A newer call
    /// changes cMusic and stops older fades. The fade-out is skipped on the first frame.
    /// </summary>
    public virtual IEnumerator SetMusic(int v)
    {
        cMusic = v;
        Debug.Log("Set Music: " + v);

        if (Time.timeSinceLevelLoad > Time.deltaTime)
            while (a.volume > 0 && cMusic == v)
            {
                a.volume = Mathf.MoveTowards(a.volume, 0, Time.deltaTime * 5);
                yield return new WaitForEndOfFrame();
            }

        if (cMusic == v)
        {
            a.clip = music[v];
            a.Play();

            float vTarget = v == 0 ? 1 : 0.2f;
            while (a.volume < vTarget && cMusic == v)
            {
                a.volume = Mathf.MoveTowards(a.volume, vTarget, Time.deltaTime * 5);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Builds one menu entry per file in Resources/Language. The Russian entry is drawn with the
    /// first language's font.
    /// </summary>
    public virtual void GetLanguages()
    {
        Object[] k = Resources.LoadAll("Language", typeof(object));
        menuButtons[0].submenu[2].submenu = new Action[k.Length];

        for (int i = 0; i < k.Length; i++)
        {
            menuButtons[0].submenu[2].submenu[i] = new Action();
            menuButtons[0].submenu[2].submenu[i].name = k[i].name;
            menuButtons[0].submenu[2].submenu[i].message = "SetLanguage";
            menuButtons[0].submenu[2].submenu[i].messageNum = i;

            if (k[i].name == "Русский") menuButtons[0].submenu[2].submenu[i].font = Localization.use.langs[0].font;
        }
    }

    public virtual void SetLanguage(int v)
    {
        PlayerPrefs.SetString("lang", menuButtons[0].submenu[2].submenu[v].name);
        Localization.use.ResetPath();

        OnApplicationQuit();
        SceneManager.LoadScene(0);
    }

    public virtual void About()
    {
        // The "{0}" argument keeps placeholder {0} as literal text, while {1} becomes the app
        // version.
        actionEvents[1].@event.text = string.Format(actionEvents[1].@event.text, "{0}", Application.version);
    }

    #region SYNC
    /// <summary>
    /// v 0 uploads the save. v 1 to 3 open the login, register or password dialogs. v 4 sends the
    /// entered data. v 5 logs out.
    /// </summary>
    public virtual IEnumerator Sync(int v)
    {
        WWWForm syncData = new WWWForm();
        if (v == 0)
        {
            if (CheckSync() && !csync)
            {
                Debug.Log("syncing");
                csync = true;

                Save();

                syncData.AddField("log", syncLog[0]);
                syncData.AddField("pass", syncLog[1]);
                syncData.AddField("s1", PlayerPrefs.GetString("pl"));
                syncData.AddField("s2", PlayerPrefs.GetString("date"));
                syncData.AddField("s3", PlayerPrefs.GetString("assembly-info"));

                string cUrl = string.Format(System.Uri.EscapeUriString(server + "sync/set.php?p=1"));
                WWW swww = new WWW(cUrl, syncData);
                yield return swww;

                if (string.IsNullOrEmpty(swww.error))
                {
                    // A "logerror" reply marks the credentials as rejected. Any other reply is
                    // stored in syncLog[2].
                    syncError = swww.text == "logerror";
                    if (!syncError) syncLog[2] = swww.text;
                }

                yield return new WaitForSeconds(0.3f);
                csync = false;
            }
        }
        else if (v > 0 && v < 4)
        {
            // Changing the password keeps the login fields and copies the current password into
            // the new-password slot. Other modes start with four empty fields, and selectName
            // becomes 3, 4 or 5.
            if (v == 3)
            {
                actionEvents[14].@event.nameNum = 266;
                actionEvents[14].@event.textNum = 0;
                actionEvents[14].@event.text = string.Empty;

                syncLog[3] = syncLog[1];
            }
            else
            {
                syncLog = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
                actionEvents[14].@event.nameNum = 266 + v;
                actionEvents[14].@event.textNum = 269;
            }

            actionEvents[14].@event.tex = null;
            EventStart(14);

            bigOptionButton = false;
            helpTextOption = new ChildEvent[1];
            helpTextOption[0] = CreateButton(string.Empty, 3, "Sync", 4);
            selectName = 2 + v;
            syncError = false;
        }
        else if (v == 4)
        {
            Action a = menuButtons[0].submenu[4].submenu[0];
            // Once logged in, or while registering with a login, the login entries hide. The
            // request that follows depends on the form that was open.
            a.hide = (CheckSync() || (selectName == 3 && !string.IsNullOrEmpty(syncLog[0]))) && !syncError;
            menuButtons[0].submenu[4].submenu[1].hide = menuButtons[0].submenu[4].submenu[0].hide;

            if (menuButtons[0].submenu[4].submenu[0].hide)
            {
                int oldsn = selectName;
                selectName = 0;

                string url = server + "sync/";
                if (oldsn == 0 || oldsn == 3 || oldsn == 4 || oldsn == 5)
                {
                    syncData.AddField("log", syncLog[0]);

                    if (oldsn != 3)
                    {
                        syncData.AddField("pass", syncLog[1]);
                        if (oldsn == 5) syncData.AddField("npass", syncLog[3]);

                        // Form 4 posts login and password, form 5 also posts the new password to
                        // change it, and form 3 posts the login alone to register.
                        url += (oldsn != 5) ? "getNum.php" : "chpass.php";
                    }
                    else url += "reg.php";
                }

                url += "?p=1";
                url = System.Uri.EscapeUriString(url);

                helpText[1] = Localization.GetText(366) + "...";
                www = new WWW(url, syncData);
                Debug.Log(url);

                if (www != null)
                {
                    yield return www;
                    helpText[1] = string.Empty;

                    if (www != null && string.IsNullOrEmpty(www.error))
                    {
                        syncError = www.text == "logerror";
                        if (syncError)
                        {
                            Error(Localization.GetText(278));
                            submenu2 = -1;
                        }
                        else if (oldsn == 3 || oldsn == 5)
                        {
                            // Registering or changing the password returns a new password, or
                            // "userexists" on a taken login.
                            syncError = www.text == "userexists";
                            if (syncError) Error(Localization.GetText(274));
                            else syncLog[1] = www.text;
                        }

                        // After a successful register or password change, the login and its
                        // confirmation are shown. After a successful login, the reply is reset to
                        // "0", saved, and event 19 opens.
                        if (!syncError && CheckSync()) if (oldsn != 4)
                            {
                                actionEvents[14].@event.nameNum = 266;
                                actionEvents[14].@event.textNum = 0;
                                actionEvents[14].@event.text = string.Format(Localization.GetText(277), syncLog[0]) + "\n" + Localization.GetText(273);
                                actionEvents[14].@event.tex = guiTex[17];
                                
                                EventStart(14);

                                yield return new WaitForEndOfFrame();
                                submenu2 = -1;

                                if (oldsn == 3) SyncAfterResetObject();
                            }
                            else
                            {
                                syncLog[2] = "0";
                                SyncSave();

                                EventStart(19);
                            }
                    }
                    else Error(Localization.GetText(276));
                }
            }
        }
        else if (v == 5)
        {
            syncLog = null;
            PlayerPrefs.DeleteKey("sync");
            Back();
        }
    }

    public virtual void SyncSave()
    {
        // Stored as four ';'-separated fields, and only when at least three exist.
        if (syncLog != null && syncLog.Length > 2) PlayerPrefs.SetString("sync", syncLog[0] + ";" + syncLog[1] + ";" + syncLog[2] + ";" + syncLog[3]);
    }

    public virtual void SyncEnterConfirm(int v)
    {
        SyncSave();
        // 1 reloads the scene. 2 uploads the current save and refreshes the account menu.
        if(v == 1) SceneManager.LoadScene(0);
        else if (v == 2) 
        { 
            StartCoroutine(Sync(0));
            StartCoroutine(Sync(4));
        }
    }

    public virtual string GetSyncName()
    {
        return syncLog != null && syncLog.Length > 0 ? syncLog[0] : string.Empty;
    }

    public virtual bool CheckSync()
    {
        return syncLog != null && syncLog.Length != 0 && !string.IsNullOrEmpty(syncLog[0]) && !string.IsNullOrEmpty(syncLog[1]);
    }

    public virtual void SyncAfterResetObject()
    {
        // Skips the first second after load, so the object resets in Start do not trigger uploads.
        if (Time.timeSinceLevelLoad > 1) StartCoroutine(Sync(0));
    }
    #endregion

    public virtual IEnumerator SetRoom(int v)
    {
        // Moves the player and camera to the new room first. The room objects are swapped after
        // switchWait seconds, which leaves time for the door animation.
        if (v != cRoom)
        {
            if (v == 1) door.Play("open");
            player.transform.position = rooms[v].playerPos;
            player.transform.eulerAngles = rooms[v].playerRot;
            CameraCont.use.SetStartPos(rooms[v].camPos, rooms[v].camRot);
            CameraCont.use.camLimit = rooms[v].camLimit;
            CameraCont.use.camScroll = rooms[v].camScroll;
            CameraCont.use.ResetCameraPos();
            cRoom = v;

            menuButtons[2].submenu[0].hide = v != 0;
            menuButtons[2].submenu[4].hide = v != 0;
            menuButtons[3].hide = v != 0;

            yield return new WaitForSeconds(rooms[v].switchWait);

            for (int i = 0; i < rooms.Length; i++) rooms[i].obj.SetActive(v == i);
            if (v == 0) door.Play("close");
        }

        buttonClick = false;
    }

    #region ВЫКЛЮЧАТЕЛЬ
    public virtual void SwitchBox()
    {
        SwitchBox(data.lOff);
    }

    /// <summary>
    /// v is whether the power will be on afterwards. Turning it off stops actions, turns off the
    /// lamps that were on and ends the PC. The fan and lamp follow the power.
    /// </summary>
    public virtual void SwitchBox(bool v)
    {
        data.lOff = !v;
        if (!v)
        {
            player.DisableAction();
            player.Anim(0, 0);
            foreach (lamp lamp_ in lamps) if (data.lampStat[lamp_.saveNum]) lamp_.LampTurn();
            if (pc.startPC) pc.EndPC();
        }
        fan.enabled = v;
        StartCoroutine(lTurn[0].Lamp(v));
        pc.UpdateAction();
        games.UpdateStat();
    }
    #endregion

    public virtual void OnDisable()
    {
        OnApplicationQuit();
    }

    /// <summary>
    /// Pausing saves. Resuming reloads scene 0, so Start runs again with the saved data, unless
    /// ignorePause is set.
    /// </summary>
    public virtual void OnApplicationPause(bool v)
    {
        if (v)
        {
            OnApplicationQuit();
            cSave = false;
        }
        else if (Time.timeSinceLevelLoad > Time.deltaTime && !ignorePause)
        {
            SceneManager.LoadScene(0);
        }
    }

    public virtual void Kill()
    {
        player.states[0].current = 0;
        OnApplicationQuit();
        SceneManager.LoadScene(0);
    }

    public virtual void OnApplicationQuit()
    {
        // The save is skipped within half a second of loading, after a save this frame, or with
        // the player disabled. With nothing assigned, auto mode picks action 2 when state 1's
        // ratio is at least state 2's and no pillow is in use, and action 3 otherwise.
        if (!cSave && player != null && use != null && player.enabled && Time.timeSinceLevelLoad > 0.5f)
        {
            if (player.cAction2 == 0 && data.autoMode) player.cAction2 = player.states[1].current / player.states[1].coof >= player.states[2].current / player.states[2].coof && data.shop[0].cUse == 0 ? 2 : 3;

            player.ForcePlusStates();

            PlayerPrefs.SetString("version", Application.version);
            Save();
            if (push && !player.dead && !data.fr) Push(2);

            cSave = true;
        }
    }

    public virtual void Save()
    {
        // No save happens after Logs.gameError. Unanimated money is applied first, and timers are
        // rounded.
        if (!Logs.gameError)
        {
            if (cPurchase != 0)
            {
                data.money -= cPurchase;
                cPurchase = 0;
            }

            for (int i = 0; i < player.states.Length && i < data.states.Length; i++) data.states[i] = Mathf.Round((float)player.states[i].current);
            for (int j = 0; j < data.shop.Length; j++)
            {
                for (int i = 0; i < data.shop[j].items.Length; i++) if (data.shop[j].items[i].o && data.shop[j].items[i].t > 0) data.shop[j].items[i].t = Mathf.Round((float)data.shop[j].items[i].t);
            }

            if (data.loan.num != 0) data.loan.t = Mathf.Round(data.loan.t);

            data.allTime = Mathf.Round((float)data.allTime);
            data.action = player.cAction2;
            // A door event that lasted under a second is not saved.
            if (data.doorEvent > 0 && doorTimer < 1) data.doorEvent = 0;

            AroundAll();

            string json = JsonUtility.ToJson(data);
            PlayerPrefs.SetString("pl", json);

            string ps = null;

            // Writes four characters per product: its save value, then three random digits from 0
            // to 8.
            for (int i = 0; i < Purchaser.use.products.Length * 4; i++) ps += (i % 4 == 0 || i == 0) ? Purchaser.use.products[i / 4].save : Random.Range(0, 9);

            SyncSave();
            PlayerPrefs.SetString("assembly-info", ps);

            TimeCont.use.SaveDate();
        }
    }

    public virtual void AroundAll()
    {
        data.allTime = Mathf.Round((float)data.allTime);

        for (int i = 0; i < data.states.Length; i++) data.states[i] = Mathf.Round(data.states[i]);
        data.eat.t = Mathf.Round((float)data.eat.t);

        for (int i = 0; i < data.pillowTimer.Length; i++) if (data.pillowTimer[i] != 0) data.pillowTimer[i] = Mathf.Round((float)data.pillowTimer[i]);

        for (int j = 0; j < data.shop.Length; j++)
        {
            for (int i = 0; i < data.shop[j].items.Length; i++) if (data.shop[j].items[i].t != 0) data.shop[j].items[i].t = Mathf.Round((float)data.shop[j].items[i].t);
        }

        data.wl.t = Mathf.Round(data.wl.t);
    }

    #region РАЗНОЕ
    public virtual void TimeMachine()
    {
        if (!player.dead)
        {
            if (data.cEvent == 0)
            {
                StartCoroutine(ResetText(1));

                helpText[0] = Localization.GetText(263);
                helpText[1] = Localization.GetText(264);
            }

            // Halves the money. The text is shown only when no event is running.
            Purchase(data.money / 2);
        }
    }

    public virtual string ZeroTime(int v)
    {
        // Adds a leading zero below 10, so 7 becomes "07".
        return (v < 10 ? "0" : string.Empty) + v as string;
    }

    public virtual float GetIconSize()
    {
        // Icons are smaller on screens taller than 800 pixels. GetDiffIcon returns half of the
        // extra size.
        return Screen.height > 800 ? 0.36f : 0.42f;
    }

    public virtual float GetDiffIcon()
    {
        return (GetIconSize() - 0.36f) / 2;
    }

    public virtual void Freeze()
    {
        // Allowed once per calendar month. It sets the freeze flag, saves and quits. Start then
        // ignores the offline time.
        if (data.frM != TimeCont.use.time.Month)
        {
            data.fr = true;
            data.frM = TimeCont.use.time.Month;
            OnApplicationQuit();

            Quit();
        }
        else Error(Localization.GetText(440));
    }

    public virtual void Push(int v)
    {
        // Code 1 does nothing. Code 2 schedules notifications. Code 3 cancels them all.
        if (v == 1) return;
        else if (v == 2)
        {
            float t = 0,lt = 0;
            // lt is the shortest time until a counted state runs out. States with a negative
            // factor instead notify when they reach the limit. For example, a limit of 100, a
            // current value of 40 and a factor of -0.01 give 6000 seconds.
            for (int i = 0; i < player.states.Length; i++) if (player.states[i].coof > 0 || (i == 2 && data.doorEvent > 0))
                {
                    if (player.IsNotSleepWitoutPillows(i) || data.doorEvent != 0)
                    {
                        t = (float)(player.states[i].current / (!(i == 2 && data.doorEvent > 0) ? player.states[i].coof : 100));
                        if (t < lt || lt == 0) lt = t;
                    }
                }
                else
                {
                    t = (float)((diffLevels[data.l].limit - player.states[i].current) / -player.states[i].coof);
                    if (i == 2 && player.AnimalX2()) t /= 2;
                    if (t > 0) SetPush((int)t, Localization.GetText(player.states[i].nameNum) + ": " + Localization.GetText(25));
                }

            float[] times = { 15 * 60, 60 * 60, 120 * 60, 180 * 60 };
            // Adds reminders 15, 60, 120 and 180 minutes before lt, each only when lt is longer.
            // With lt 5000, reminders fire at 4100 and 1400 seconds.
            foreach (int i in times) if (lt > i) SetPush((int)(lt - i), string.Format(Localization.GetText(218), TextTimer(i, true)) + Space() + Localization.GetText(414));
            SetPush((int)lt, Localization.GetText(101));

            // Food and orders due before lt get their own alerts.
            if (data.eat.o && data.eat.t > 0 && data.eat.t < lt) SetPush((int)data.eat.t, string.Format(Localization.GetText(108), Localization.GetText(pc.co.actions[2].actions[data.cEat].nameNum).Split(' ')[0]));


            for (int j = 0; j < data.shop.Length; j++)
                for (int i = 0; i < data.shop[j].items.Length; i++) if (data.shop[j].items[i].o && data.shop[j].items[i].t > 0 && data.shop[j].items[i].t < lt) SetPush((int)data.shop[j].items[i].t, string.Format(Localization.GetText(108), Localization.GetText(pc.item[j].item[i].nameNum)));

            if (data.speedTime > 0) SetPush((int)data.speedTime, Localization.GetText(225));
            // Time to the next work stage is halved during a speed boost.
            if (player.cAction2 == 8) SetPush((int)((workStages[data.wl.n] - data.wl.t) / (data.speedTime <= 0 ? 1 : 2)), string.Format(Localization.GetText(370), GetWorkEarning(1)));

            // A waiting visitor triggers a notification after 10 seconds.
            if (data.doorEvent > 0) SetPush(10, Localization.GetText(371));
        }
        else if (v == 3) NotificationManager.CancelAll();
    }

    public virtual void SetPush(int s, string t)
    {
        // Schedules a local notification s seconds from now, using the app icon and a blue accent
        // colour.
        NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(s), "Your Life", t, new Color(0, 0.6f, 1), NotificationIcon.Message);
        Debug.Log("Push: " + t + "\nTime: " + s);
    }

    public virtual void ActivePush()
    {
        // Enabling calls Push(1), which does nothing. The choice is stored as 0 or 1.
        push = !push;
        if (push) Push(1);
        PlayerPrefs.SetInt("push", !push ? 0 : 1);
    }

    public virtual void Quit()
    {
        Application.Quit();
    }
    #endregion
}
