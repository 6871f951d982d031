// The two scenes of the game, built in code as the Unity editor would have stored them: GameObjects
// with the game's own components and their inspector fields, blank placeholder art, and the text ids
// of src/Resources/Language. Scene content only: every rule runs in the game's scripts (src/).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandIn;

public static class Scenes
{
    /// <summary>Cont.cTime of the scene: -1 follows the clock, 0 is always day, 1 always night.</summary>
    public static int ForceTime = -1;

    /// <summary>
    /// Both builders are registered by name, Loading before Main; passing the method groups creates
    /// nothing yet, since each scene is built only when its builder is invoked.
    /// </summary>
    public static void Register()
    {
        UnityEngine.SceneManagement.SceneManager.AddScene("Loading", LoadingScene);
        UnityEngine.SceneManagement.SceneManager.AddScene("Main", MainScene);
    }

    // ---- placeholders and small builders ----
    static GameObject Obj(string name, Transform parent = null, Vector3 pos = default, bool active = true)
    {
        var g = new GameObject(name);
        // With worldPositionStays false and localPosition written afterwards, pos is always
        // relative to the parent; a root object takes it as its world position.
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = pos;
        // Deactivation comes after parenting and positioning, so a hidden object already sits
        // where it will appear once shown.
        if (!active) g.SetActive(false);
        return g;
    }
    /// <summary>
    /// Every asset is a fresh blank instance that carries only a name, so two calls with the same
    /// name yield two distinct objects, e.g. Spr("face0") for the face sprite and again for the
    /// face list.
    /// </summary>
    static T Tex<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };
    static Texture Tex(string name) => Tex<Texture>(name);
    static Texture[] Texs(params string[] names) => names.Select(Tex).ToArray();
    static Sprite Spr(string name) => Tex<Sprite>(name);
    static Material Mat(string name) => Tex<Material>(name);
    static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };
    static Animation Anim(GameObject g, params (string name, float length)[] clips)
    {
        var a = g.AddComponent<Animation>();
        // Each clip is registered under its own name; lookups such as player.a["walk"] and
        // an.a["pose1"] depend on that.
        foreach (var c in clips) a.AddClip(Clip(c.name, c.length), c.name);
        return a;
    }
    static BoxCollider Box(GameObject g, Vector3 size, string tag = "Click", bool trigger = false)
    {
        var b = g.AddComponent<BoxCollider>();
        b.size = size; b.isTrigger = trigger;
        // The tag defaults to "Click"; null leaves the object's tag as it was, as posters, dishes,
        // the clock and the bins of the mini-game use.
        if (tag != null) g.tag = tag;
        return b;
    }
    /// <summary>
    /// The material is named after the GameObject, e.g. the wall gets a material called "Wall".
    /// </summary>
    static MeshRenderer Mesh(GameObject g) { var r = g.AddComponent<MeshRenderer>(); r.material = Mat(g.name); return r; }
    static SpriteRenderer Sprite(GameObject g, string sprite) { var r = g.AddComponent<SpriteRenderer>(); r.sprite = Spr(sprite); return r; }

    static ChildEvent Answer(int nameNum, string message, int messageNum = 0, int money = 0, int endEvent = 0) =>
        new ChildEvent { nameNum = nameNum, message = message, messageNum = messageNum, money = money, endEvent = endEvent };
    /// <summary>
    /// Said sets answer to "-" and answerNum on the ChildEvent it is given and returns that same
    /// instance.
    /// </summary>
    static ChildEvent Said(ChildEvent a, int answerNum) { a.answer = "-"; a.answerNum = answerNum; return a; }
    static ActionEvents Event(int nameNum, int textNum, params ChildEvent[] answers) =>
        new ActionEvents { @event = new MainEvent { nameNum = nameNum, textNum = textNum, answer = answers } };
    /// <summary>
    /// resetMenu is derived rather than passed: it is true exactly when message is one of Leaves,
    /// so Entry(136, "Freeze") resets and Entry(117, "Sound") does not.
    /// </summary>
    static MenuAction2 Entry(int nameNum, string message = "", int messageNum = -1, int eventsNum = 0, GameObject controller = null) =>
        new MenuAction2 { nameNum = nameNum, message = message, messageNum = messageNum, eventsNum = eventsNum, controller = controller, resetMenu = Leaves.Contains(message) };
    static readonly string[] Leaves = { "OpenShop", "ClothesAction", "SelectGame", "WallpaperSelect", "Freeze", "Reset", "Quit" };
    /// <summary>
    /// The argument order differs from Entry: controller comes second and message third, then
    /// messageNum, messageHimself and num, so Row&lt;MainActions&gt;(4, ctrl, "", 0) sets
    /// messageNum 0 with no message.
    /// </summary>
    static T Row<T>(int nameNum, GameObject controller = null, string message = "", int messageNum = -1, string himself = "", int num = 0) where T : ObjectAction, new() =>
        new T { nameNum = nameNum, controller = controller, message = message, messageNum = messageNum, messageHimself = himself, num = num };

    static ClickObject Click(GameObject g, Cont c, int objNameNum, int actionNum, params MainActions[] rows)
    {
        var co = g.AddComponent<ClickObject>();
        // The rows array is stored as given, so later writes through co.actions[i] change the rows
        // this ClickObject holds.
        co.c = c; co.objNameNum = objNameNum; co.actionNum = actionNum; co.actions = rows;
        return co;
    }

    // ---- scene 0: Loading ----
    public static readonly (string id, string title, string price, int donate, Vector2 menu)[] Products =
    {
        ("nootropics3", "3 nootropics", "$0.99", 2, new Vector2(4, 0)),
        ("nootropics10", "10 nootropics", "$2.49", 3, new Vector2(4, 1)),
        ("money15000", "15000 rubles", "$1.99", 4, new Vector2(5, 1)),
        ("money50000", "50000 rubles", "$4.99", 5, new Vector2(5, 2)),
        ("money2000", "2000 rubles", "$0.49", 10, new Vector2(5, 3)),
        ("cat", "Cat", "$1.99", 6, new Vector2(12, 0)),
        ("money5000", "5000 rubles", "$0.99", 11, new Vector2(5, 4)),
        ("infiniterevive", "Endless revives", "$3.99", 8, new Vector2(9, 1)),
        ("revive", "Revive", "$0.99", 7, new Vector2(9, 0)),
        ("outfit", "Festive outfit", "$0.99", 12, Vector2.zero),
        ("dog", "Dog", "$1.99", 13, new Vector2(18, 0)),
    };

    static void LoadingScene()
    {
        var text = Obj("LoadingText").AddComponent<TextMesh>();
        // The Loading component is wired to the TextMesh created just before it.
        var loading = Obj("Loading").AddComponent<Loading>();
        loading.lText = text;
        loading.saves = new[] { "pl", "date", "assembly-info" };

        var loc = Obj("Localization").AddComponent<Localization>();
        loc.langs = new[] { new Language { name = "English", langs = new[] { SystemLanguage.English }, font = Tex<Font>("font"), fontCoof = 1 } };

        var purchaser = Obj("Purchaser").AddComponent<Purchaser>();
        // purchaser.products follows Products one to one and in the same order; donate numbers 6,
        // 8, 12 and 13 (cat, infiniterevive, outfit, dog) become NonConsumable, all others
        // Consumable, and every entry gets empty ids and prNum -1.
        purchaser.products = Products.Select(p => new Purchaser.ProductClass
        {
            name = p.title, id = p.id, ids = new string[0], donateNum = p.donate, menuNum = p.menu, prNum = -1,
            type = p.donate == 6 || p.donate == 8 || p.donate == 12 || p.donate == 13 ? ProductType.NonConsumable : ProductType.Consumable,
        }).ToArray();
        // The catalog is keyed by id, so a repeated id would keep only the last title and price
        // string.
        foreach (var p in Products) UnityPurchasing.Catalog[p.id] = (p.title, p.price);
    }

    // ---- scene 1: Main ----
    static void MainScene()
    {
        // One Controller object carries Cont, EventsCont, Logs, GameCont, TimeCont and the
        // AudioSource; rows below pass ctrl as their controller.
        var ctrl = Obj("Controller");
        var c = ctrl.AddComponent<Cont>();
        var events = ctrl.AddComponent<EventsCont>();
        var logs = ctrl.AddComponent<Logs>();
        var games = ctrl.AddComponent<GameCont>();
        ctrl.AddComponent<TimeCont>();
        c.a = ctrl.AddComponent<AudioSource>();
        // The three helpers get their Cont reference here, while Cont's own fields are filled
        // further down.
        events.c = c; logs.c = c; games.c = c;
        logs.errors = Enumerable.Range(0, 5).Select(i => new Error()).ToArray();

        // camera
        var camObj = Obj("Main Camera", null, new Vector3(0, 1.5f, -12.95f));
        camObj.tag = "MainCamera";
        camObj.AddComponent<Camera>();
        var cam = camObj.AddComponent<CameraCont>();
        // camLimit -3..3 is the same range the flat entry of c.rooms gives.
        cam.camScroll = CameraScroll.x; cam.camLimit = new Vector2(-3, 3);
        // The ints 1 and 2 convert implicitly to LayerMask values.
        cam.layers = new LayerMask[] { 1, 2 };
        // All four shop rotations share one position and a zero rotation.
        cam.shopRotation = Enumerable.Range(0, 4).Select(i => new ShopRotation { pos = new Vector3(-1.6f, 1.2f, -8), rot = Vector3.zero }).ToArray();
        // Both night-vision lights, on the camera and on its child, start disabled.
        var nv = camObj.AddComponent<Light>(); nv.enabled = false;
        c.nightVision = nv;
        var nvLight = Obj("NightVisionLight", camObj.transform).AddComponent<Light>(); nvLight.enabled = false;
        c.nightVisionLight = nvLight;

        var room = Obj("Room");
        // The hallway sits 20 units along x and starts inactive; its floor limits 15..25 and
        // camera limits 17..23 are the flat's ranges shifted to centre on 20.
        var hall = Obj("Hallway", null, new Vector3(20, 0, 0), false);

        // player
        var playerObj = Obj("Player", null, new Vector3(0, 0.97f, -5));
        playerObj.tag = "Player";
        Box(playerObj, new Vector3(0.5f, 1.9f, 0.3f), "Player");
        var player = playerObj.AddComponent<Player>();
        player.c = c; c.player = player;
        player.a = Anim(playerObj, ("idle", 1), ("throw", 0.6f), ("walk", 1), ("sit", 1), ("type", 1), ("browse", 1), ("eat", 1),
            ("sleep", 1), ("dead", 1), ("catStroke", 2), ("catPlay", 2), ("catHold", 2), ("dogFetch", 2), ("dogTug", 2));
        // A must run after player.a is assigned; it returns the clip objects already registered
        // there, and a name missing from the list above cannot be found.
        AnimationClip[] A(params string[] n) => n.Select(x => player.a[x].clip).ToArray();
        player.playerSettings = new[]
        {
            new PlayerSetting { name = "Idle", anim = A("idle", "throw"), coofGShift = 1 },
            new PlayerSetting { name = "Walk", anim = A("walk"), coofGShift = 1 },
            new PlayerSetting { name = "PC", anim = A("sit", "type", "browse", "eat"), staticPos = new Vector3(-1.2f, 0.97f, -5.6f), coofGShift = 1, guiCurrect = new Vector2(0, 0.85f) },
            new PlayerSetting { name = "Bed", anim = A("sleep"), staticPos = new Vector3(1.4f, 0.97f, -6.2f), coofGShift = -1, guiCurrect = new Vector2(0, 2.1f) },
            new PlayerSetting { name = "Dead", anim = A("dead"), coofGShift = 1 },
            new PlayerSetting { name = "Pet", anim = A("idle", "catStroke", "catPlay", "catHold", "dogFetch", "dogTug"), coofGShift = 1 },
        };
        player.states = new[]
        {
            // A new game on level 0 (Cont.SetDiff): the level's limit x 1, 0.75, 0.5.
            new PlayerState { nameNum = 14, current = 172800, coof = 1, tex = Tex("iconFood") },
            new PlayerState { nameNum = 15, current = 129600, coof = 1, tex = Tex("iconEnergy") },
            new PlayerState { nameNum = 16, current = 86400, coof = 1, tex = Tex("iconCalm") },
        };
        var rig = Obj("Body", playerObj.transform);
        // The sprites are ordered torso, legs, face, so faceNum 2 below is the index of the face
        // renderer.
        var sprites = new[] { Sprite(Obj("Torso", rig.transform), "torso"), Sprite(Obj("Legs", rig.transform), "legs"), Sprite(Obj("Face", rig.transform), "face0") };
        player.pos = new[]
        {
            new PlayerPos
            {
                name = "Body", @object = rig, sprites = sprites, faceNum = 2, faces = new[] { Spr("face0"), Spr("face1") },
                clothes = Enumerable.Range(0, 6).Select(i => new Clothes { name = "outfit" + i, tex = new[] { Spr("torso" + i), Spr("legs" + i) } }).ToArray(),
            },
        };
        player.arm = new[] { Obj("ArmLeft", playerObj.transform), Obj("ArmRight", playerObj.transform) };
        player.eatSprite = Sprite(Obj("EatSprite", playerObj.transform), "food");
        player.spice = Spr("spice");
        var pillowArm = Obj("PillowArm", playerObj.transform, default, false); Mesh(pillowArm);
        c.pillowArm = pillowArm;
        var bag = Obj("TrashBag", playerObj.transform, default, false);

        // room: floor, walls, window
        var floor = Obj("Floor", room.transform, new Vector3(0, -0.05f, -5));
        Box(floor, new Vector3(12, 0.1f, 8));
        // The floor has no action rows; its objNameNum and actionNum are both 0 and plane is set.
        var fco = Click(floor, c, 0, 0); fco.plane = true;
        var wall = Obj("Wall", room.transform, new Vector3(0, 2, -1.5f));
        var wallR = Mesh(wall);
        var window = Obj("Window", room.transform, new Vector3(0.8f, 1.9f, -1.9f));
        Box(window, new Vector3(1.2f, 1.2f, 0.2f));
        var curtain = Obj("Curtain", window.transform);
        var glass = Mesh(Obj("Glass", window.transform));
        var win = window.AddComponent<window>();
        win.c = c; win.curtain = curtain.transform; win.closeWindowColor = new Color(0.4f, 0.4f, 0.45f);
        // Row 0 carries messageHimself "Window"; row 1 sends "StreetGame" with messageNum 1 to
        // ctrl, and games.games[1] names wco as bo with bn {1}, the index of that row.
        var wco = Click(window, c, 51, 0,
            Row<MainActions>(52, null, "", -1, "Window"),
            Row<MainActions>(53, ctrl, "StreetGame", 1));
        wco.customTarget = new Vector3(0.8f, 0.97f, -2.6f);
        // Of the window's rows, only row 0 has disableAction cleared.
        wco.actions[0].disableAction = false;
        win.co = wco;

        // PC with the desk lamp
        var pcObj = Obj("PC", room.transform, new Vector3(-1.6f, 1.1f, -6.2f));
        Box(pcObj, new Vector3(1.2f, 0.6f, 0.8f));
        // pcCo has five rows, 0 to 4; row 4 is the LampTurn row that deskLamp.actionNum 4 names.
        var pcCo = Click(pcObj, c, 113, 2,
            Row<MainActions>(1, playerObj), Row<MainActions>(2, playerObj), Row<MainActions>(4, ctrl, "", 0), Row<MainActions>(5, ctrl, "UseSpice"), Row<MainActions>(6, null, "", -1, "LampTurn"));
        pcCo.nootropNum = 2;
        // Rows 0 to 2 open child lists through nextSelect 1, while rows 3 and 4 have no children.
        pcCo.actions[0].nextSelect = 1; pcCo.actions[1].nextSelect = 1; pcCo.actions[2].nextSelect = 1;
        // The TrashGame row ends up at actions[0].actions[0], the position given as bn {0,0} with
        // bo pcCo for the paper game in games.games[0].
        pcCo.actions[0].actions = new[]
        {
            Row<ChildAction>(7, ctrl, "TrashGame", 1),
            Row<ChildAction>(8, playerObj, "Internet", -1, "Internet", 2),
            Row<ChildAction>(9, playerObj, "Games", -1, "Games", 4),
            Row<ChildAction>(10, playerObj, "Shop", -1, "Shop"),
        };
        pcCo.actions[1].actions = new[] { Row<ChildAction>(11, playerObj, "Learning", -1, "Learning", 8), Row<ChildAction>(12, playerObj, "Work", -1, "Work", 1) };
        int[] dishNames = { 31, 32, 33, 34, 37 }, dishAbout = { 38, 39, 41, 42, 43 };
        // dishNames and dishAbout pair by index, and messageNum i matches c.eats[i]; e.g. i = 3
        // orders the burger, priced 150.
        pcCo.actions[2].actions = Enumerable.Range(0, 5).Select(i => { var r = Row<ChildAction>(dishNames[i], ctrl, "EatOrder", i); r.aboutNum = dishAbout[i]; return r; }).ToArray();
        pcCo.actions[4].disableAction = false;
        var pc = pcObj.AddComponent<PC>();
        pc.co = pcCo; pc.c = c; c.pc = pc;
        pc.pcLight = Obj("PCLight", pcObj.transform).AddComponent<Light>();
        pc.upgradeCoof = new[] { 1, 0.8f, 0.6f };
        pc.code = Texs("code0", "code1"); pc.learning = Texs("learn0", "learn1"); pc.internet = Texs("web0", "web1"); pc.games = Texs("game0", "game1");
        pc.shop = Texs("shopScreen", "priceTag", "shopPanel", "scrollHint");
        pc.win = Texs("desktop0", "desktop1", "desktop2", "desktop3");
        pc.blank = Tex("blank");
        pc.skin = new GUISkin { name = "pcSkin" };
        // The four arrays run in parallel: index i is PC model i with its own screen, its
        // startPC/endPC animation and a disabled slideshow on material "screen" + i.
        pc.objs = new GameObject[4]; pc.anim = new Animation[4]; pc.ss = new slideshow[4];
        for (int i = 0; i < 4; i++)
        {
            pc.objs[i] = Obj("Model" + i, pcObj.transform);
            var screen = Obj("Screen" + i, pc.objs[i].transform);
            Mesh(screen);
            pc.anim[i] = Anim(screen, ("startPC", 0.5f), ("endPC", 0.5f));
            var ss = screen.AddComponent<slideshow>(); ss.enabled = false; ss.mat = Mat("screen" + i);
            pc.ss[i] = ss;
        }
        pc.cheat = new[] { new Action { name = "+500₽", message = "MoneyCheat" }, new Action { name = "Day/night", message = "ChangeDay" }, new Action { name = "Kill", message = "Kill" } };
        var deskLamp = pcObj.AddComponent<lamp>();
        // saveNum 1 is this lamp's index in c.lamps, and actionNum 4 points at the LampTurn row of
        // pcCo.
        deskLamp.co = pcCo; deskLamp.saveNum = 1; deskLamp.actionNum = 4; deskLamp.lightObj = Obj("DeskLight", pcObj.transform, default, false);
        // The texture name defaults to "item" plus nameNum, so Item(318, 300) uses "item318".
        ShopItem Item(int nameNum, int price, string tex = null, int aboutNum = 0) => new ShopItem { nameNum = nameNum, price = price, tex = Tex(tex ?? "item" + nameNum), aboutNum = aboutNum };
        MainItem Cat(int nameNum, float leadTime, params ShopItem[] items) => new MainItem { nameNum = nameNum, tex = Tex("category" + nameNum), leadTime = leadTime, item = items };
        // The nine categories follow the order of the names in c.data.shop, Pillows through
        // Chairs: category 0 has two pillow items like c.pillowsSet, 3 has two like
        // c.figureSprites and 8 has two like c.chairsSet.
        pc.item = new[]
        {
            Cat(290, 43200, Item(318, 300), Item(319, 600)),
            Cat(293, 17280, Item(321, 100, "posterSpace"), Item(322, 150, "posterCat")),
            Cat(296, 43200, Item(323, 2000), Item(330, 5000), Item(331, 15000)),
            Cat(297, 17280, Item(332, 0), Item(333, 400)),
            Cat(298, 43200, Item(334, 1500)),
            Cat(307, 0), Cat(309, 0),
            Cat(316, 8640, Item(335, 0), Item(336, 200)),
            Cat(317, 43200, Item(337, 0), Item(338, 800)),
        };
        // Category 4 holds a single 1500 item, takes the same price and gets eventNum 13, the
        // event whose answer is BuyAquarium; categories 5 and 6 have no items and route to
        // ClothesAction and WallpaperSelect on ctrl instead.
        pc.item[4].eventNum = 13; pc.item[4].price = 1500;
        pc.item[5].message = "ClothesAction"; pc.item[5].cont = ctrl;
        pc.item[6].message = "WallpaperSelect"; pc.item[6].cont = ctrl;
        pc.item[7].diffCUse = -1; pc.item[8].diffCUse = -1;
        // The stool starts shown and the armchair hidden; their coof values are 1 and 0.8.
        var pcChair = Obj("Chairs", room.transform, new Vector3(-1.2f, 0.5f, -5.8f));
        c.chairsSet = new[]
        {
            new ItemSettingsCoofObj { name = "Stool", coof = 1, obj = Obj("Stool", pcChair.transform) },
            new ItemSettingsCoofObj { name = "Armchair", coof = 0.8f, obj = Obj("Armchair", pcChair.transform, default, false) },
        };

        // bed with the bed lamp and the pillow on it
        var bedObj = Obj("Bed", room.transform, new Vector3(1.6f, 0.5f, -6.8f));
        Box(bedObj, new Vector3(1.6f, 0.8f, 1.2f));
        // bedCo has rows 0 to 2: row 0 opens the two pillow children, row 1 carries num 3, and row
        // 2 is the LampTurn row that bedLamp.actionNum 2 names.
        var bedCo = Click(bedObj, c, 114, 3, Row<MainActions>(44), Row<MainActions>(47, null, "", -1, "", 3), Row<MainActions>(48, null, "", -1, "LampTurn"));
        bedCo.actions[0].nextSelect = 1;
        bedCo.actions[0].actions = new[] { Row<ChildAction>(45, ctrl, "PillowRotate"), Row<ChildAction>(46, ctrl, "PillowRemove") };
        bedCo.actions[0].disableAction = false; bedCo.actions[1].disableAction = false; bedCo.actions[2].disableAction = false;
        bedCo.actions[0].actions[0].disableAction = false;
        var bed = bedObj.AddComponent<bed>(); bed.co = bedCo; bed.c = c; c.bed = bed;
        var bedLamp = bedObj.AddComponent<lamp>();
        bedLamp.co = bedCo; bedLamp.saveNum = 0; bedLamp.actionNum = 2; bedLamp.lightObj = Obj("BedLight", bedObj.transform, default, false);
        // This order gives bedLamp index 0 and deskLamp index 1, equal to their saveNum values.
        c.lamps = new[] { bedLamp, deskLamp };
        // Each pillow kind holds a plain texture and a flipped one, in that order.
        c.pillowsSet = new[]
        {
            new ItemSettingsCoofTexs { name = "Soft", coof = 1, tex = Texs("pillowSoft", "pillowSoftFlipped") },
            new ItemSettingsCoofTexs { name = "Orthopedic", coof = 1.5f, tex = Texs("pillowOrtho", "pillowOrthoFlipped") },
        };
        // The pillow on the bed and the two spares all start hidden; the spares share the pile's x
        // and z at heights 0.3 and 0.5.
        c.pillows = new[] { Obj("Pillow", bedObj.transform, default, false), Obj("SparePillow1", room.transform, new Vector3(2.6f, 0.3f, -3.2f), false), Obj("SparePillow2", room.transform, new Vector3(2.6f, 0.5f, -3.2f), false) };
        foreach (var p in c.pillows) Mesh(p);

        // pillow pile: its rows are written by the game's own ShopObjectGroup.SetOptions, as the editor did
        var pile = Obj("PillowPile", room.transform, new Vector3(2.6f, 0.4f, -3.2f));
        Box(pile, new Vector3(0.8f, 0.8f, 0.8f));
        var group = pile.AddComponent<ShopObjectGroup>();
        var pileCo = Click(pile, c, 83, 0);
        pileCo.customTarget = new Vector3(2.2f, 0.97f, -3.7f);

        // door and hallway
        var doorObj = Obj("Door", room.transform, new Vector3(3.0f, 1.1f, -2.2f));
        Box(doorObj, new Vector3(1, 2.2f, 0.2f));
        // SetRoom with messageNum 1 is the Hallway's index in c.rooms; the flat door in the
        // hallway sends 0 to return to the Flat.
        var doorCo = Click(doorObj, c, 49, 0, Row<MainActions>(50, ctrl, "SetRoom", 1));
        doorCo.customTarget = new Vector3(2.6f, 0.97f, -2.8f);
        var door = doorObj.AddComponent<Door>(); door.cc = doorCo; door.a = Anim(doorObj, ("open", 0.5f), ("close", 0.5f));
        c.door = door;
        var hallFloor = Obj("HallFloor", hall.transform, new Vector3(0, -0.05f, -5));
        Box(hallFloor, new Vector3(12, 0.1f, 8));
        // Every clickable in the hallway carries goLimitX 15..25, the width of its floor around x
        // = 20.
        var hco = Click(hallFloor, c, 0, 0); hco.plane = true; hco.goLimitX = new Vector2(15, 25);
        var chute = Obj("Chute", hall.transform, new Vector3(2, 1, -2.2f));
        Box(chute, new Vector3(0.8f, 1, 0.4f));
        var chuteCo = Click(chute, c, 56, 0, Row<MainActions>(58, ctrl, "DropTrash"));
        chuteCo.customTarget = new Vector3(22, 0.97f, -2.8f); chuteCo.goLimitX = new Vector2(15, 25);
        // The chute's only row starts disabled, and trash keeps chuteCo so that row can be reached
        // from the bin's side.
        chuteCo.actions[0].enabled = false;
        var back = Obj("FlatDoor", hall.transform, new Vector3(-2, 1.1f, -2.2f));
        Box(back, new Vector3(1, 2.2f, 0.2f));
        var backCo = Click(back, c, 59, 0, Row<MainActions>(60, ctrl, "SetRoom", 0));
        backCo.customTarget = new Vector3(18, 0.97f, -2.8f); backCo.goLimitX = new Vector2(15, 25);

        // light switch, night light, power box
        var switchObj = Obj("LightSwitch", room.transform, new Vector3(-2.4f, 1.3f, -2));
        Box(switchObj, new Vector3(0.3f, 0.3f, 0.2f));
        // The switch has no rows and go set to false; its lampTurn drives the ceiling light.
        Click(switchObj, c, 115, 0).go = false;
        var ceiling = switchObj.AddComponent<lampTurn>();
        // the ceiling lamp's body swings (AnimLamp below); the lit mesh and the unlit one hang beneath it
        var lampBody = Obj("LampBody", room.transform, new Vector3(0, 2.9f, -5));
        ceiling.needLight = true; ceiling.lightObj = Obj("CeilingLight", room.transform, new Vector3(0, 2.8f, -5));
        // The lit mesh and the unlit object are children of lampBody, so they follow the swing
        // that AnimLamp applies to it.
        ceiling.lampMesh = Mesh(Obj("CeilingLamp", lampBody.transform)); ceiling.lampOffObj = Obj("CeilingLampOff", lampBody.transform);
        var nightLamp = Obj("NightLight", room.transform).AddComponent<lampTurn>();
        nightLamp.main = false; nightLamp.lightObj = Obj("NightGlow", room.transform); nightLamp.lampMesh = Mesh(Obj("NightLamp", room.transform));
        // c.lTurn holds the ceiling lamp first and the night light second.
        c.lTurn = new[] { ceiling, nightLamp };
        var boxObj = Obj("Switchbox", room.transform, new Vector3(-3.0f, 1.6f, -3.5f));
        Box(boxObj, new Vector3(0.2f, 0.5f, 0.4f));
        var boxCo = Click(boxObj, c, 62, 0, Row<MainActions>(66, ctrl, "SwitchBox", 0));
        boxCo.customTarget = new Vector3(-2.6f, 0.97f, -3.5f);
        boxObj.AddComponent<Switchbox>().co = boxCo;

        // rubbish bin
        var binObj = Obj("TrashBin", room.transform, new Vector3(-1, 0.3f, -2.4f));
        Box(binObj, new Vector3(0.5f, 0.6f, 0.5f));
        var binCo = Click(binObj, c, 54, 0, Row<MainActions>(55, null, "", -1, "GetTrash"));
        // The bin's single row takes GetTrash as messageHimself; the player walks to customTarget
        // in front of it.
        binCo.customTarget = new Vector3(-1, 0.97f, -3); binCo.sideButton = 0.4f;
        var trash = binObj.AddComponent<Trash>();
        // trash receives the bin's renderer, the hidden bag carried on the player and the chute's
        // ClickObject.
        trash.c = c; trash.co = binCo; trash.r = Mesh(binObj); trash.pt = bag; trash.chuteCo = chuteCo;
        c.trash = trash;

        // decoration
        c.posters = new Poster[2];
        for (int i = 0; i < 2; i++)
        {
            // The two posters sit 1.3 apart along the wall, at x -2.2 and -0.9, each with a glow
            // sprite child.
            var pObj = Obj("Poster" + i, room.transform, new Vector3(-2.2f + i * 1.3f, 2.1f, -1.9f));
            Box(pObj, new Vector3(0.7f, 0.8f, 0.1f), null);
            var p = pObj.AddComponent<Poster>();
            p.r = Mesh(pObj); p.num = i; p.lightObj = Sprite(Obj("Glow", pObj.transform), "glow");
            c.posters[i] = p;
        }
        c.figures = new Figure[2];
        for (int i = 0; i < 2; i++)
        {
            // The figures stand 0.4 apart, at x -2.9 and -2.5, and each turns toward the camera
            // through CameraRotation.
            var fObj = Obj("Figure" + i, room.transform, new Vector3(-2.9f + i * 0.4f, 1.8f, -2.3f));
            var f = fObj.AddComponent<Figure>();
            f.r = fObj.AddComponent<SpriteRenderer>(); f.cm = fObj.AddComponent<CameraRotation>(); f.cm.CameraRotate = true;
            c.figures[i] = f;
        }
        c.figureSprites = new[] { Spr("robot"), Spr("dragon") };
        c.aquarium = Obj("Aquarium", room.transform, new Vector3(1.8f, 1, -2.3f), false);
        c.eatBag = Obj("EatBag", room.transform, new Vector3(-1.4f, 0.9f, -5.8f), false);
        string[] dishes = { "noodles", "pizza", "sushi", "burger", "steak" };
        // Prices and trash amounts pair with dishes by index; e.g. the burger costs 150 and leaves
        // 20.
        int[] prices = { 30, 50, 80, 150, 300 }, trashes = { 10, 15, 15, 20, 25 };
        c.eats = Enumerable.Range(0, 5).Select(i =>
        {
            // All five dishes start hidden at one spot on the desk.
            var e = Obj(dishes[i], room.transform, new Vector3(-1.8f, 0.95f, -6.8f), false);
            Sprite(e, dishes[i]); Box(e, new Vector3(0.3f, 0.2f, 0.3f), null);
            e.AddComponent<eat>();
            return new EatClass { name = dishes[i], price = prices[i], trash = trashes[i], obj = e };
        }).ToArray();
        var coffee = Obj("CoffeeMachine", room.transform, new Vector3(-2.4f, 1, -6.4f), false);
        Box(coffee, new Vector3(0.4f, 0.5f, 0.4f), null);
        coffee.AddComponent<eat>().coffee = true;
        // specialObjects keeps the order pumpkin, tree, coffee machine, and all three start
        // hidden.
        c.specialObjects = new[] { Obj("Pumpkin", room.transform, default, false), Obj("NewYearTree", room.transform, default, false), coffee };
        // Both wallpapers reference the wall renderer's material and differ only in texture and
        // tiling; stripes tile 2 by 1 and cost 300.
        var wallMat = wallR.material;
        c.wallpapers = new[]
        {
            new Wallpaper { nameNum = 349, mats = new[] { wallMat }, tex = Texs("wallPlain"), tiling = new[] { new Vector2(1, 1) } },
            new Wallpaper { nameNum = 350, price = 300, donateNum = 0, mats = new[] { wallMat }, tex = Texs("wallStripes"), tiling = new[] { new Vector2(2, 1) } },
        };
        // Six entries, parallel to the six outfits on the player's body; the last costs 0 but
        // carries donateNum 9.
        c.clothes = new[]
        {
            new ItemBuy { nameNum = 339, price = 0 }, new ItemBuy { nameNum = 340, price = 200, donateNum = 0 }, new ItemBuy { nameNum = 343, price = 500, donateNum = 0 },
            new ItemBuy { nameNum = 344, price = 0 }, new ItemBuy { nameNum = 346, price = 1000, donateNum = 0 }, new ItemBuy { nameNum = 348, price = 0, donateNum = 9 },
        };
        var wardrobe = Obj("Wardrobe", room.transform, new Vector3(3.0f, 1.2f, -4.5f));
        Box(wardrobe, new Vector3(0.6f, 2.2f, 1.0f));
        // The wardrobe's row sends ClothesAction, the same message as shop category 5 and two menu
        // entries.
        Click(wardrobe, c, 152, 0, Row<MainActions>(152, ctrl, "ClothesAction")).customTarget = new Vector3(2.4f, 0.97f, -4.5f);

        // clock, fan, lamp swing, fps, the window's clouds
        var clockObj = Obj("Clock", room.transform, new Vector3(1.9f, 2.6f, -1.9f));
        Box(clockObj, new Vector3(0.4f, 0.4f, 0.1f), null); Mesh(clockObj);
        var clk = clockObj.AddComponent<clock>();
        clk.c = c; clk.t = ctrl.GetComponent<TimeCont>(); clk.earth = Tex("earthDay");
        // The hands are ordered hour, minute, second.
        clk.obj = new[] { Obj("HourHand", clockObj.transform), Obj("MinuteHand", clockObj.transform), Obj("SecondHand", clockObj.transform) };
        var fanObj = Obj("Fan", room.transform, new Vector3(0, 2.95f, -4));
        // The fan gets a single "ventilator" clip of length 1000.
        c.fan = Anim(fanObj, ("ventilator", 1000));
        Box(lampBody, new Vector3(0.4f, 0.3f, 0.4f), null);
        // lampBody gets a collider that leaves its tag unchanged, plus AnimLamp with a two-second
        // hitLamp clip and a one-second lamp clip.
        lampBody.AddComponent<AnimLamp>().anim = Anim(lampBody, ("hitLamp", 2), ("lamp", 1));
        // fpss is sized 10 before the fps component uses it.
        Obj("FPS").AddComponent<fps>().fpss = new float[10];
        var cloud = Obj("Clouds", window.transform, default, false);
        c.clouds = new Renderer[] { Mesh(cloud) };
        c.windowRenderer = new Renderer[] { glass };
        var storm = Obj("Storm", window.transform, default, false);
        var flash = storm.AddComponent<Thunderstorm>(); flash.r = Mesh(Obj("Flash", storm.transform));
        var rain = Obj("Rain", window.transform, default, false);
        // Clear carries no textures; every textured weather lists a day and a night texture, and
        // Thunderstorm reuses the rain object together with the storm one.
        c.weather = new[]
        {
            new Weather { name = "Clear" },
            new Weather { name = "Clouds", tex = Texs("cloudsDay", "cloudsNight"), speed = new Vector2(0.01f, 0), lightCoof = 0.8f },
            new Weather { name = "Rain", tex = Texs("rainDay", "rainNight"), objs = new[] { rain }, speed = new Vector2(0.02f, 0), lightCoof = 0.6f, dirMinus = 0.1f },
            new Weather { name = "Thunderstorm", altName = "Storm", tex = Texs("stormDay", "stormNight"), objs = new[] { rain, storm }, speed = new Vector2(0.05f, 0), lightCoof = 0 },
            new Weather { name = "Snow", tex = Texs("snowDay", "snowNight"), speed = new Vector2(0, -0.02f), lightCoof = 0.9f },
        };
        c.cWeather = new CurrentWeather();
        c.highLevelGraphics = new[] { Obj("Reflections", room.transform) };
        c.otherLevelGraphics = new[] { Obj("FlatShadows", room.transform) };
        var sun = Obj("Sun", room.transform).AddComponent<Light>();
        var moon = Obj("Moon", room.transform).AddComponent<Light>();
        // Only Day has hours, 6 to 20; Day comes first and Night second, each with one light and
        // an intensity range.
        c.times = new[]
        {
            new Times { name = "Day", lights = new[] { sun }, intensity = new[] { new Vector2(0.2f, 1) }, hours = new Vector2(6, 20), dirLight = new Color(0.8f, 0.8f, 0.8f), objs = new GameObject[0], winMaterial = Mat("windowDay"), guiColor = Color.white },
            new Times { name = "Night", lights = new[] { moon }, intensity = new[] { new Vector2(0.1f, 0.3f) }, dirLight = new Color(0.2f, 0.2f, 0.3f), objs = new GameObject[0], winMaterial = Mat("windowNight"), guiColor = new Color(0.8f, 0.8f, 0.9f) },
        };
        // cTime comes from ForceTime, which Program sets from --time before this scene is built.
        c.cTime = ForceTime;

        // pets
        GameObject Pet(string name, int[] poses, string message)
        {
            // Both pets start hidden at the same spot, inside the posMin..posMax area.
            var g = Obj(name, room.transform, new Vector3(1, 0.3f, -4), false);
            Box(g, new Vector3(0.6f, 0.5f, 0.3f));
            var an = g.AddComponent<Animal>();
            // All six clips are registered for both pets, but only as many poses as poses.Length
            // get settings, so the dog's pose3 clip has no setting.
            an.a = Anim(g, ("walk", 1), ("sit", 2), ("lie", 3), ("pose1", 2), ("pose2", 2), ("pose3", 2));
            an.playerMessage = message;
            // num is 0 for the cat and 1 for any other message.
            an.num = message == "Cat" ? 0 : 1;
            an.posMin = new Vector2(-2, -5); an.posMax = new Vector2(2, -3);
            an.allSprite = new[] { Sprite(g, name) };
            an.otherLayerObject = bedObj.transform;
            var settings = new List<AnimalSetting>
            {
                new AnimalSetting { name = "Walk", anim = new[] { an.a["walk"].clip } },
                new AnimalSetting { name = "Sit", anim = new[] { an.a["sit"].clip }, once = true },
                new AnimalSetting { name = "Lie", anim = new[] { an.a["lie"].clip }, once = true },
            };
            // Pose settings are numbered from 1, and each one plays the clip of the same number.
            for (int i = 0; i < poses.Length; i++) settings.Add(new AnimalSetting { name = "Pose" + (i + 1), anim = new[] { an.a["pose" + (i + 1)].clip }, staticPos = new Vector3(-0.6f, 0, 0), fixDirection = 1 });
            an.playerSettings = settings.ToArray();
            // One row per pose, with messageHimselfNum i + 1 matching "Pose" + (i + 1), plus a
            // last row whose eventsNum is 12 for the cat and 18 for the dog, the events offering
            // BuyAnimalButton 1 and 2; the cat ends with four rows and the dog with three.
            an.co = Click(g, c, 0, 0, poses.Select((n, i) => { var r = Row<MainActions>(n, null, "", -1, "PlayerAction"); r.messageHimselfNum = i + 1; return r; })
                .Concat(new[] { new MainActions { nameNum = message == "Cat" ? 91 : 112, eventsNum = message == "Cat" ? 12 : 18, disableAction = false } }).ToArray());
            an.co.go = false;
            return g;
        }
        c.animals = new[]
        {
            new AnimalEditor { nameNum = 195, aboutNum = 196, eventNum = 12, obj = Pet("Cat", new[] { 357, 358, 359 }, "Cat"), dNum = 5, selectName = 2 },
            new AnimalEditor { nameNum = 213, aboutNum = 214, eventNum = 18, obj = Pet("Dog", new[] { 360, 361 }, "Dog"), dNum = 10, selectName = 7 },
        };

        // the two mini-games
        var paperPrefab = Engine.Prefab(() =>
        {
            // The tag is set in the initializer and set again to the same value by Box.
            var g = new GameObject("Paper") { tag = "MGObject" };
            Box(g, new Vector3(0.2f, 0.2f, 0.2f), "MGObject");
            var rb = g.AddComponent<Rigidbody>();
            g.AddComponent<Paper>().r = rb;
            return rb;
        });
        // The paper game sits 20 units above the room, and its GameClass camera position is at
        // height 21.5.
        var trashGameObj = Obj("PaperGame", null, new Vector3(0, 20, 0), false);
        // The bin, as deep as it is wide: a straight throw lands in it when the wind is light.
        Box(trashGameObj, new Vector3(0.8f, 0.8f, 0.8f), null, true).center = new Vector3(-3, 0, 0);
        var tg = trashGameObj.AddComponent<TrashGame>();
        tg.c = c; tg.arrowGUI = Tex("arrowUp");
        var armObj = Obj("Arm", trashGameObj.transform, new Vector3(2, 1, 0));
        // The arm is turned 180 degrees about y.
        armObj.transform.localEulerAngles = new Vector3(0, 180, 0);
        var paperInHand = Obj("PaperInHand", armObj.transform);
        var arm = armObj.AddComponent<ArmTrashGame>();
        arm.a = Anim(armObj, ("gameArmDrop", 0.6f)); arm.tg = tg; arm.paperPrefab = paperPrefab; arm.paperInHand = paperInHand;
        arm.paperSpawn = Obj("PaperSpawn", armObj.transform).transform;
        tg.gObjs = new[] { armObj, Obj("WindLabel", trashGameObj.transform, new Vector3(0, 1.5f, 0)), paperInHand };

        var streetObj = Obj("StreetGame", null, default, false);
        var sg = streetObj.AddComponent<StreetGame>();
        // Walkers cross the street within the hand's reach, one way or the other.
        sg.humanPref = Engine.Prefab(() => { var h = new GameObject("Walker"); Anim(h, ("walkLeft", 20), ("walkRight", 24)); Sprite(h, "walker"); return h; });
        // The clips come from the walker prefab's Animation, so SetCurve below writes into those
        // same clip objects.
        sg.clips = new[] { sg.humanPref.GetComponent<Animation>()["walkLeft"].clip, sg.humanPref.GetComponent<Animation>()["walkRight"].clip };
        // Each clip's length matches its curve's end time: the walker covers 4 units leftward in
        // 20 s (0.2 per second) and rightward in 24 s (about 0.167 per second).
        sg.clips[0].SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 2, 20, -2));
        sg.clips[1].SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, -2, 24, 2));
        sg.ws = new[] { Spr("streetWinter"), Spr("treeWinter") };
        sg.wsr = new[] { Sprite(Obj("Street", streetObj.transform, new Vector3(0, 0, 1)), "street"), Sprite(Obj("Tree", streetObj.transform, new Vector3(2, 0, 1)), "tree") };
        var handObj = Obj("Hand", streetObj.transform);
        var hand = handObj.AddComponent<ArmStreetGame>();
        // posLimit -2..2 spans the same x range that the walker curves cross.
        hand.sg = sg; hand.posLimit = new Vector2(-2, 2);
        hand.waterBag = Sprite(Obj("WaterBag", handObj.transform), "waterBag");
        hand.waterBagPrefab = Engine.Prefab(() => { var w = new GameObject("WaterBag") { tag = "MGObject" }; Sprite(w, "waterBag"); return w; });
        hand.waterPrefab = Engine.Prefab(() => { var w = new GameObject("Splash") { tag = "MGObject" }; Sprite(w, "splash"); return w; });
        // bo and bn name the ClickObject and row indices that start each game: pcCo with {0, 0}
        // for the paper game, wco with {1} for the street game.
        games.games = new[]
        {
            new GameClass { name = "Paper", nameNum = 351, aboutNum = 352, func = "TrashGame", cAction = 2, gTime = -1, obj = trashGameObj, camPos = new Vector3(0, 21.5f, -8), bo = pcCo, bn = new[] { 0, 0 }, needLight = true },
            new GameClass { name = "Street", nameNum = 353, aboutNum = 354, func = "StreetGame", cAction = 0, gTime = 0, gTimeError = new Vector2(355, 356), obj = streetObj, camPos = new Vector3(0, 0.5f, -4), bo = wco, bn = new[] { 1 } },
        };
        c.games = games;

        // the player's surroundings that face the camera or keep it out of the corner
        var bypass = Obj("Corner", room.transform, new Vector3(-3.2f, 1, -2.3f));
        Box(bypass, new Vector3(0.6f, 2, 0.6f), null, true);
        // The guard's x and z equal the Corner object's own position.
        var guard = bypass.AddComponent<PlayerBypass>(); guard.x = -3.2f; guard.z = -2.3f;
        var title = Obj("PlayerTitle", playerObj.transform, new Vector3(0, 1.2f, 0));
        title.AddComponent<PlayerTitle>().player = playerObj.transform;
        var info = Obj("Diploma", room.transform, new Vector3(-0.2f, 1.2f, -1.9f));
        Box(info, new Vector3(0.4f, 0.3f, 0.1f), null);
        var ci = info.AddComponent<ClickInfo>(); ci.titleNum = 362; ci.textNum = 363;

        // rooms
        c.rooms = new[]
        {
            new Rooms { name = "Flat", obj = room, playerPos = new Vector3(0, 0.97f, -5), camPos = new Vector3(0, 1.5f, -12.95f), camScroll = CameraScroll.x, camLimit = new Vector2(-3, 3), switchWait = 0.5f },
            new Rooms { name = "Hallway", obj = hall, playerPos = new Vector3(20, 0.97f, -5), playerRot = new Vector3(0, 0, 0), camPos = new Vector3(20, 1.5f, -12.95f), camScroll = CameraScroll.x, camLimit = new Vector2(17, 23), switchWait = 0.5f },
        };

        // Cont: data, levels, dialogs, menus
        c.data = new GameData
        {
            name = "", states = new float[3], eat = new Item(), loan = new Loan(),
            shop = new[] { "Pillows", "Posters", "PCs", "Figures", "Aquarium", "Clothes", "Wallpapers", "Faces", "Chairs" }.Select(n => new ShopSave { name = n }).ToArray(),
        };
        // limit halves from level to level, 172800, 86400, 43200, and the player's starting states
        // are derived from level 0.
        c.diffLevels = new[]
        {
            new DiffLevel { nameNum = 248, limit = 172800, earning = 60, learMin = 10 },
            new DiffLevel { nameNum = 249, limit = 86400, earning = 40, learMin = 8 },
            new DiffLevel { nameNum = 250, limit = 43200, earning = 30, learMin = 6 },
        };
        c.workStages = new float[] { 3600, 14400, 43200, 0 };
        c.helpText = new[] { "", "", "" };
        // The textures are read by position: bar is 0, so unused8 sits at 8 and unused13 at 13,
        // and the list ends with trash at 22.
        c.guiTex = Texs("bar", "arrowLeft", "arrowRight", "drainFast", "restoreFast", "selectLeft", "actionInfo", "orderAtDoor", "unused8", "knock",
            "loan", "windowPlain", "windowSnow", "unused13", "windowBackground", "money", "speed", "syncOk", "connector", "connectorEnd", "full", "nootropics", "trash");
        c.skin = new GUISkin { name = "skin" }; c.skinTr = new GUISkin { name = "skinTransparent" };
        c.music = new[] { Tex<AudioClip>("flatMusic"), Tex<AudioClip>("hallMusic"), Tex<AudioClip>("eventMusic") };
        c.orientations = new[] { ScreenOrientation.AutoRotation, ScreenOrientation.Portrait, ScreenOrientation.LandscapeLeft };
        c.defaultOption = new[] { Answer(222, "Back") };
        c.tutorial = new[]
        {
            new MainEvent { nameNum = 240, textNum = 242, answer = new[] { Answer(247, "Tutorial") } },
            new MainEvent { nameNum = 243, textNum = 244, answer = new[] { Answer(247, "Tutorial") } },
            new MainEvent { nameNum = 245, textNum = 246, answer = new[] { Answer(247, "TutorialEnd") } },
        };
        // This is null when Purchaser.use is null, and the RestorePurchase entry then gets no
        // controller.
        var purchaser = Purchaser.use != null ? Purchaser.use.gameObject : null;
        // The 24 slots are indexed by eventsNum; the shop menu entries open slots 4, 5, 12, 18 and
        // 13.
        var ae = new ActionEvents[24];
        ae[0] = Event(0, 0, Answer(226, "EatYes"), Answer(224, "Back"));
        ae[1] = new ActionEvents { @event = new MainEvent { nameNum = 165, text = "Version {1}", answer = new[] { Answer(222, "Back") } } };
        ae[2] = Event(166, 0, Answer(222, "Back"));
        ae[3] = Event(167, 168, Answer(188, "Coffee"), Answer(81, "Back"));
        // BuyProduct numbers match the order of Products: 0 and 1 are the two nootropics packs.
        ae[4] = Event(169, 170, Answer(0, "BuyProduct", 0), Answer(0, "BuyProduct", 1), Answer(0, "UseNootrop"));
        // Products 2, 3, 4 and 6 are the 15000, 50000, 2000 and 5000 ruble packs.
        ae[5] = Event(171, 179, Answer(0, "ShowAd", 9), Answer(0, "BuyProduct", 2), Answer(0, "BuyProduct", 3), Answer(0, "BuyProduct", 4), Answer(0, "BuyProduct", 6));
        ae[6] = Event(0, 0); ae[7] = Event(0, 0);
        ae[8] = Event(182, 0, Answer(229, "Revil", 0), Answer(231, "Reset"));
        // Product 8 is revive and 7 is infiniterevive.
        ae[9] = Event(183, 189, Answer(0, "BuyProduct", 8), Answer(0, "BuyProduct", 7), Answer(0, "RevilWithNootrop"));
        ae[10] = Event(190, 191, Answer(222, "Back"));
        ae[11] = Event(0, 194, Answer(222, "Back"));
        ae[12] = Event(195, 0, Answer(0, "BuyAnimalButton", 1), Answer(239, "FeedAnimalMenu", 1), Answer(399, "HideAnimal", 1));
        ae[13] = Event(197, 0, Answer(0, "BuyAquarium"), Answer(81, "Back"));
        ae[14] = Event(266, 0, Answer(222, "Back"), Answer(128, "Sync", 0), Answer(123, "Sync", 3), Answer(127, "Sync", 5));
        ae[14].@event.windowSize = 6; ae[14].@event.bigButton = true;
        ae[15] = Event(199, 207);
        ae[16] = Event(210, 0, Answer(0, "UpgradePC"), Answer(81, "Back"));
        ae[17] = Event(212, 0, Answer(222, "SetCity"), Answer(81, "Back"));
        ae[18] = Event(213, 0, Answer(0, "BuyAnimalButton", 2), Answer(239, "FeedAnimalMenu", 2), Answer(399, "HideAnimal", 2));
        ae[19] = Event(215, 217, Answer(232, "SyncEnterConfirm", 1), Answer(235, "SyncEnterConfirm", 2));
        ae[20] = Event(219, 0, Answer(237, "AdFeed"), Answer(0, "BuyFeed"));
        ae[21] = Event(220, 221, Answer(0, "SetDiff", 0), Answer(0, "SetDiff", 1), Answer(0, "SetDiff", 2));
        ae[22] = Event(0, 0);
        ae[23] = Event(0, 0, Answer(129, "ContinueBuy"), Answer(81, "Back"));
        ae[4].@event.windowSize = 6; ae[5].@event.windowSize = 8; ae[9].@event.windowSize = 6; ae[21].@event.windowSize = 6;
        foreach (int i in new[] { 3, 4, 5, 8, 9, 12, 13, 18, 19, 20, 21 }) ae[i].@event.bigButton = true;
        // Max keeps a size set earlier, so ae[4] stays 6 and ae[5] stays 8, while events listed
        // here without a size are lifted to 5.
        foreach (int i in new[] { 3, 4, 5, 9, 12, 13, 16, 17, 18, 20, 23 }) { ae[i].@event.backButton = true; ae[i].@event.windowSize = System.Math.Max(ae[i].@event.windowSize, 5); }
        c.actionEvents = ae;

        // A menu with entries gets nextSelect 1; the sync, language, display and cheat entries
        // below set nextSelect 2 on their own.
        MenuAction Menu(int nameNum, params MenuAction2[] sub) => new MenuAction { nameNum = nameNum, nextSelect = sub.Length > 0 ? 1 : 0, submenu = sub };
        var sync = Entry(120, "Sync", 4); sync.nextSelect = 2;
        sync.submenu = new Action[] { Entry(121, "Sync", 1), Entry(122, "Sync", 2), Entry(123, "Sync", 3), Entry(127, "Sync", 5), Entry(128, "Sync", 0) };
        var languages = Entry(118, "GetLanguages"); languages.nextSelect = 2;
        var display = Entry(134); display.nextSelect = 2;
        display.submenu = new Action[] { new Action { message = "ChangeGraphics" }, new Action { message = "ChangeOrientation", messageNum = 1 }, new Action { nameNum = 135, message = "SelectCity", eventsNum = 17 } };
        var cheats = Entry(137); cheats.nextSelect = 2;
        cheats.submenu = new Action[] { new Action { name = "+1 hour", message = "PlusTimeCheat", messageNum = 3600 }, new Action { name = "+500₽", message = "MoneyCheat" }, new Action { name = "Day/night", message = "ChangeDay" }, new Action { name = "Kill", message = "Kill" } };
        c.menuButtons = new[]
        {
            Menu(116, Entry(117, "Sound"), Entry(138, "Stat"), languages, Entry(119, "AutoMode"), sync, Entry(133, "ActivePush"), display, Entry(136, "Freeze"), cheats),
            Menu(138, Entry(138, "Stat")),
            Menu(139, Entry(140, "OpenShop", 0), Entry(141, "", -1, 4), Entry(142, "", -1, 5), Entry(143, "", -1, 12), Entry(144, "ClothesAction"), Entry(145, "", -1, 18), Entry(146, "AquariumPrice", -1, 13), Entry(147, "RestorePurchase", 1, 0, purchaser)),
            Menu(148, Entry(150, "SelectGame", 1), Entry(151, "SelectGame", 2), Entry(152, "ClothesAction"), Entry(153, "WallpaperSelect")),
            Menu(154, Entry(154, "About", -1, 1)),
            Menu(155, Entry(156, "SelectName", -1, 2), Entry(157, "OpenSite", 1), Entry(158, "OpenSite", 3), Entry(159, "OpenSite", 5), Entry(160, "Reset"), Entry(161, "Quit")),
            Menu(162, Entry(162, "OpenSite", 2), Entry(163, "OpenSite", 4)),
        };
        // Only a top-level menu with no entries gets resetMenu here; every menu above has at least
        // one entry.
        foreach (var m in c.menuButtons) if (m.nextSelect == 0) m.resetMenu = true;

        events.testEvent = -1;
        // The two loans pay 50 and 500; the LoanYes answers below use messageNum 0 and 1 with
        // those same sums.
        events.loans = new[] { new LoanOption { t = 3600, money = 50, win = 75, coof = 100 }, new LoanOption { t = 7200, money = 500, win = 700, coof = 50 } };
        // minMoney is the largest money among the answers, e.g. 50 for the first loan and -100 for
        // the event that only takes money; Max needs at least one answer, and every event here has
        // one.
        MainEventWithConditions Ev(int nameNum, int textNum, bool doorLoan, int condition, params ChildEvent[] answers) =>
            new MainEventWithConditions { nameNum = nameNum, textNum = textNum, door = doorLoan, loan = doorLoan, additionCondition = condition, answer = answers, minMoney = answers.Max(a => a.money), minAllTime = 600 };
        events.events = new[]
        {
            Ev(251, 252, true, 0, Said(Answer(253, "LoanYes", 0, 50), 369), Said(Answer(254, "LoanNo", 0), 372)),
            Ev(255, 256, true, 0, Said(Answer(253, "LoanYes", 1, 500), 369), Said(Answer(254, "LoanNo", 1), 372)),
            Ev(257, 258, false, 0, Said(Answer(261, "", 0, -100, 2), 373)),
            Ev(262, 275, false, 1, Answer(279, "OpenWindow", 0, 0, 3), Answer(254, "Back", 0, 0, 3)),
            Ev(281, 282, false, 2, Said(Answer(283, "RollGift", 0, 0, 4), 364)),
            Ev(284, 285, false, 4, Said(Answer(226, "CoffeeShop", 0, 300, 5), 367), Answer(224, "Back", 0, 0, 5)),
            Ev(286, 287, false, 3, Said(Answer(288, "Spice"), 368), Answer(289, "Back", 0, 0, 6)),
        };

        // The group is configured last, after pileCo exists; itemNum 0 is the pillow category, the
        // first in the shop order.
        group.itemNum = 0;
        group.co = pileCo;
        group.SetOptions();
    }
}
