/*
 * Builds every scene and prefab the game loads entirely in code. Register gives Host one builder
 * per scene name plus the prefab builder. Each scene builder runs through Scene, which clears the
 * made list, adds a camera and then calls the map method. Helpers such as Obj, Add, Label, Anim,
 * Stars, Body and Col create GameObjects, record each one in made, and fill the fields the game
 * scripts read. Battle lays out the paths, UI, waves, towers and slots shared by all eleven maps,
 * then adds extras for some maps. Prefabs records each prefab with its path and registers them all
 * with Host.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Ty = EnemyData.ENEMY_TYPE;

/// <summary>
/// The scenes Unity would load ("Menu", "Loading", "MapSelect", "Map1".."Map11") and the prefabs they
/// spawn, built in code with blank art and wired as the scripts read them. Map1 holds Map1Tutorial,
/// Map7 Map7Ship, Map8 LightningHouse, Map9 CaveController and Map10 WaterWave.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every object Obj created since the last Scene call. Find uses it to reach inactive objects,
    /// which FindObjectsOfType skips. Scene clears it before each build.
    /// </summary>
    static readonly List<GameObject> made = new List<GameObject>();
    /// <summary>
    /// Pairs of asset path and prefab object. Prefab fills it and the end of Prefabs reads it to
    /// register each pair with Host. Prefabs clears it first, so a second run registers only the
    /// new objects.
    /// </summary>
    static readonly List<(string, GameObject)> prefabs = new List<(string, GameObject)>();

    public static void Register()
    {
        // Each entry is a lambda, so nothing is built at registration. The scene's objects are
        // created only when Host invokes the builder.
        Host.RegisterScene("Menu", () => Scene(Menu));
        // Loading returns its controller, so it is wrapped in a lambda to match the Action that
        // Scene takes.
        Host.RegisterScene("Loading", () => Scene(() => Loading()));
        Host.RegisterScene("MapSelect", () => Scene(MapSelect));
        for (int i = 1; i <= 11; i++)
        {
            // Copies the loop variable so each lambda keeps its own map number. If the lambdas
            // captured i directly, they would all share it and build Battle(12).
            int n = i;
            Host.RegisterScene("Map" + n, () => Scene(() => Battle(n)));
        }
        // The prefab builder goes to Host too. Each object it makes is registered under its path
        // at the end of Prefabs.
        Host.Build(Prefabs);
    }

    /// <summary>The active object of that name (a clone too), else an inactive one of the scene.</summary>
    public static GameObject Find(string name)
    {
        // Active objects are searched first, so an active clone with a matching name is returned
        // before a scene object of that name.
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            if (go.name == name) return go;
        // The go test skips entries destroyed since they were built. Returns null when no object
        // matches.
        return made.Find(go => go && go.name == name);
    }

    // ---- helpers

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool on = true)
    {
        var go = new GameObject(name);
        made.Add(go);
        // worldPositionStays is false, so the local position set next is relative to the parent. A
        // null parent places the object at the scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // The object is parented and placed before being switched off, so a hidden object already
        // sits in its final spot when a script shows it.
        go.SetActive(on);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, bool on = true) where T : Component
    {
        // The component is added even when on is false, so a hidden panel already carries its
        // script and fields.
        return Obj(name, parent, x, y, on).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "", bool on = true)
    {
        var t = Add<Text>(name, parent, 0, 0, on);
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent) { return Add<Image>(name, parent); }

    static RectTransform Rect(string name, Transform parent, bool on = true) { return Obj(name, parent, 0, 0, on).AddComponent<RectTransform>(); }

    /// <summary>
    /// An empty sprite with only its name set, so sprites can still be told apart by name.
    /// </summary>
    static Sprite Spr(string name) { return new Sprite { name = name }; }

    static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }

    static Collider2D Col(GameObject go, float radius, bool on = true)
    {
        // The radius sets the reach of tower ranges, slots, water and explosions. Passing on as
        // false leaves the collider off until a script enables it.
        var c = go.AddComponent<Collider2D>();
        c.radius = radius;
        c.enabled = on;
        return c;
    }

    /// <summary>States "name[:length[:event[:next]]]" after the default "idle"; an event is an animation event.</summary>
    static Animator Anim(GameObject go, params string[] states)
    {
        var a = go.AddComponent<Animator>();
        // Every Animator gets an idle state of length 1 before the requested states.
        a.AddState("idle", 1);
        foreach (string s in states)
        {
            // For example, "attack:0.3:AttackAct:idle" adds a 0.3 s attack state that fires
            // AttackAct and then moves to idle. "loading:1::loading" has an empty event field,
            // which becomes null, and names itself as next. A bare name gets length 0.5 and no
            // event or next state.
            string[] p = s.Split(':');
            // The length is parsed with the invariant culture, so "0.3" reads the same on any
            // device locale. A malformed length throws FormatException.
            a.AddState(p[0], p.Length > 1 ? float.Parse(p[1], CultureInfo.InvariantCulture) : 0.5f,
                p.Length > 2 && p[2] != "" ? p[2] : null, p.Length > 3 ? p[3] : null);
        }
        return a;
    }

    /// <summary>Three hidden "*" stars, each in its own hidden slot when slots is set.</summary>
    static GameObject[] Stars(string name, Transform parent, bool slots = false)
    {
        var stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // With slots, star 1 is called name1 inside a hidden nameSlot1, and so on. Without
            // slots, all three sit directly under parent.
            Transform p = slots ? Obj(name + "Slot" + (i + 1), parent, 0, 0, false).transform : parent;
            stars[i] = Label(name + (i + 1), p, "*", false).gameObject;
            // Each star's Animator is added directly, not through Anim, so it has no states.
            stars[i].AddComponent<Animator>();
        }
        return stars;
    }

    static UnitBody Body(GameObject go)
    {
        // Everything goes under the given object. Heroes pass their Model, so the bar and the
        // effects follow the model.
        var b = go.AddComponent<UnitBody>();
        Transform t = go.transform;
        // The health bar is a child of its own background object, and that background is a child
        // of the unit.
        b.healthBar = Obj("HealthBar", Obj("HealthBarBg", t).transform).transform;
        // One hidden object per status effect, plus an empty effect list, so scripts can show an
        // effect without null checks.
        b.poisonEff = Obj("Poison", t, 0, 0, false);
        b.stunEff = Obj("Stun", t, 0, 0, false);
        b.bleedEff = Obj("Bleed", t, 0, 0, false);
        b.flameEff = Obj("Flame", t, 0, 0, false);
        b.frozenEff = Obj("Frozen", t, 0, 0, false);
        b.listEffect = new List<Constant.EFFECTS>();
        return b;
    }

    static void Scene(Action build)
    {
        // Clearing made first means Find after a scene change sees only the new scene's inactive
        // objects.
        made.Clear();
        // The camera is built before the scene content, so the build step always runs with a
        // MainCamera-tagged camera present.
        var cam = Add<Camera>("Main Camera", null);
        cam.tag = "MainCamera";
        // An orthographic size of 3.2 shows 6.4 world units of height, centred on the origin.
        cam.orthographicSize = 3.2f;
        cam.transform.position = new Vector3(0, 0, -10);
        build();
    }

    static LoadingController Loading()
    {
        var go = Obj("Loading", null);
        var l = go.AddComponent<LoadingController>();
        // open and close fire OnOpened and OnClosed after 0.5 s. loading names itself as its next
        // state, so it repeats. Menu keeps the returned controller; MapSelect and Battle only
        // create it.
        l.anim = Anim(go, "open:0.5:OnOpened", "close:0.5:OnClosed", "loading:1::loading");
        return l;
    }

    // ---- Menu and MapSelect

    static void Menu()
    {
        var m = Add<MenuController>("Menu", null);
        m.loading = Loading();
        // The three panels start hidden under Menu.
        m.ready = Label("Ready", m.transform, "Tap to start", false).gameObject;
        m.gameMode = Label("GameMode", m.transform, "Normal or Impossible?", false).gameObject;
        m.exitPopup = Label("ExitPopup", m.transform, "Quit the game?", false).gameObject;
        // The story label is placed at the scene root, not under Menu, and starts hidden.
        m.storyControl = Label("Story", null, "The swarm rises from the river.", false).gameObject.AddComponent<StoryController>();
    }

    static void MapSelect()
    {
        // Everything below, except the Levels list, goes under MapUI.
        Loading();
        var map = Add<MapController>("Map", null);
        map.listLevel = Obj("Levels", null).transform;
        Transform ui = Obj("MapUI", null).transform;
        map.rubyTxt = Label("Ruby", ui);
        Label("FirstHint", ui, "Tap level 1").gameObject.AddComponent<CheckFrist>();

        // LevelInfo starts hidden.
        var li = map.levelInfo = Add<LevelInfo>("LevelInfo", ui, 0, 0, false);
        Transform t = li.transform;
        li.title = Label("LevelTitle", t);
        li.des = Label("LevelStory", t);
        li.minimap = Img("Minimap", t);
        li.stars = Stars("LevelStar", t);
        li.anim = Anim(li.gameObject, "play");
        li.miniMapAtlas = new SpriteAtlas();
        li.gameModeAnim = Anim(Obj("LevelMode", t), "TurnOn", "TurnOff");
        li.buttonText = Label("LevelButton", t);
        for (int i = 1; i <= 12; i++)
        {
            // Each button is named Level1 to Level12 and carries its number as index.
            var b = Label("Level" + i, map.listLevel, "Level " + i).gameObject.AddComponent<ButtonLevel>();
            t = b.transform;
            b.index = i;
            b.flag = Obj("Flag", t);
            b.doneFlag = Img("Done", t).gameObject;
            b.bgStars = Obj("BgStars", t);
            b.stars = Stars("Level" + i + "Star", t);
            b.normalImg = Spr("normal");
            b.impossibleImg = Spr("impossible");
            // new_mission and mission_done each move to their own idle state after 1 s.
            // mission_done fires OnDone on the way.
            Anim(b.gameObject, "new_mission:1::new_mission_idle", "mission_done:1:OnDone:mission_done_idle", "new_mission_idle", "mission_done_idle");
        }

        var hr = map.heroRoom = Add<HeroRoom>("HeroRoom", ui);
        hr.anim = Anim(hr.gameObject, "play");
        var info = Add<HeroRoomInfo>("HeroRoomInfo", hr.transform);
        t = info.transform;
        info.txtName = Label("HeroName", t);
        info.txtDes = Label("HeroDes", t);
        info.txtLevel = Label("HeroLevel", t);
        info.txtDamage = Label("HeroDamage", t);
        info.txtHealth = Label("HeroHealth", t);
        info.txtArmor = Label("HeroArmor", t);
        // One ButtonHero per HERO_TYPE value, named Hero_ plus the enum name. At build time the
        // lock label is visible and the chosen tick is hidden.
        foreach (HeroData.HERO_TYPE h in Enum.GetValues(typeof(HeroData.HERO_TYPE)))
        {
            string n = "Hero_" + h;
            var b = Add<ButtonHero>(n, hr.transform);
            b.heroType = h;
            b.selected = Obj(n + "Selected", b.transform);
            b.tick = Label(n + "Tick", b.transform, "chosen", false).gameObject;
            b.lockImg = Label(n + "Lock", b.transform, "locked").gameObject;
        }

        var ur = map.upgradeRoom = Add<UpgradeRoom>("UpgradeRoom", ui);
        t = ur.transform;
        ur.anim = Anim(ur.gameObject, "play");
        ur.starTxt = Label("UpgradeStars", t);
        ur.txtPoint = Label("UpgradePoints", t);
        ur.select = Obj("UpgradeSelect", t).transform;
        ur.mapPoints = Label("MapPoints", Obj("MapPointsBadge", ui).transform);
        var iu = ur.infoUpgrade = Add<InfoUpgrade>("InfoUpgrade", t);
        iu.txtTitle = Label("UpgradeTitle", iu.transform);
        iu.txtDes = Label("UpgradeDes", iu.transform);
        iu.txtPoint = Label("UpgradeCost", iu.transform);
        iu.btUpgrade = Label("UpgradeButton", iu.transform, "Upgrade").gameObject;
        // The upgrade tree has one BASE node, then five CANON, three BARRACK and three LASER
        // levels.
        Node(t, Constant.TOWER_TYPE.BASE, 1);
        for (int lv = 1; lv <= 5; lv++) Node(t, Constant.TOWER_TYPE.CANON, lv);
        for (int lv = 1; lv <= 3; lv++) Node(t, Constant.TOWER_TYPE.BARRACK, lv);
        for (int lv = 1; lv <= 3; lv++) Node(t, Constant.TOWER_TYPE.LASER, lv);

        var shop = map.shopItem = Add<ShopItem>("ShopItem", ui);
        t = shop.transform;
        shop.anim = Anim(shop.gameObject, "play");
        shop.txtName = Label("ShopName", t);
        shop.txtDes = Label("ShopDes", t);
        shop.txtPrice = Label("ShopPrice", t);
        shop.icon = Img("ShopIcon", t);
        // Prices are read by the item enum's number, so the array needs one entry per ITEM_TYPE in
        // declaration order. A type with number 8 or higher would throw IndexOutOfRangeException.
        int[] prices = { 10, 10, 20, 15, 15, 15, 10, 5 };
        foreach (ShopItem.ITEM_TYPE it in Enum.GetValues(typeof(ShopItem.ITEM_TYPE)))
        {
            string n = "Shop_" + it;
            var b = Add<ButtonShopItem>(n, t);
            b.itemType = it;
            b.price = prices[(int)it];
            b.txtPrice = Label(n + "Price", b.transform);
            b.txtCount = Label(n + "Count", b.transform);
            b.icon = Img(n + "Icon", b.transform);
            b.icon.sprite = Spr(it.ToString());
        }

        map.wikiRoom = Add<WikiRoom>("WikiRoom", ui);
        map.wikiRoom.anim = Anim(map.wikiRoom.gameObject, "play");
        // The settings panel starts hidden.
        var set = Add<SettingMenu>("Settings", ui, 0, 0, false);
        set.gameModeAnim = Anim(Obj("SettingsMode", set.transform), "TurnOn", "TurnOff");
    }

    static void Node(Transform parent, Constant.TOWER_TYPE type, int level)
    {
        string n = "Up_" + type + level;
        // The node sits at x = level and y = the type's enum number. For example, CANON level 3
        // becomes Up_CANON3 at (3, 1) with value 3.
        var b = Add<ButtonUpgrade>(n, parent, level, (int)type);
        b.type = type;
        b.level = level;
        // BASE is worth 0; every other node is worth its level.
        b.value = type == Constant.TOWER_TYPE.BASE ? 0 : level;
        b.disable = Obj(n + "Locked", b.transform);
        b.bgPoint = Obj(n + "Bg", b.transform);
        b.txtPoint = Label(n + "Cost", b.transform);
    }

    // ---- the battle maps

    static Wave W(float time, string indicators, params EnemySlot[] slots)
    {
        // indicators is kept as the raw string, for example "0,1". The slots are copied into a new
        // list.
        return new Wave { timeSpawn = time, listPath = indicators, listSlot = new List<EnemySlot>(slots) };
    }

    static EnemySlot S(int path, int number, Ty type, float delay = 0)
    {
        // Every slot gets timeSpawn 1.5; only delay varies between calls. path is passed through
        // unchanged, including the negative values some waves use.
        return new EnemySlot { pathIndex = path, number = number, type = type, timeSpawn = 1.5f, delay = delay };
    }

    static void Battle(int n)
    {
        Loading();
        // All paths go into the shared WaypointManager instance.
        var wm = Mr1.WaypointManager.instance;
        // path1 to path4 run straight down from y 4.8 to -4.8, at x = -1.5 + 0.6k: -0.9, -0.3, 0.3
        // and 0.9.
        for (int k = 1; k <= 4; k++)
            wm.AddPath("path" + k, new[] { V(-1.5f + 0.6f * k, 4.8f), V(-1.5f + 0.6f * k, -4.8f) });
        for (int k = 5; k <= 8; k++)
        {
            float x = -1.95f + 0.3f * k, y = 3.2f - 0.2f * k;
            // path5 to path8 enter at x 5.7, turn at a corner and then go down. For k = 5 the
            // corner is (-0.45, 2.2); for k = 8 it is (0.45, 1.6).
            wm.AddPath("path" + k, new[] { V(5.7f, y), V(x, y), V(x, -4.8f) });
        }
        wm.AddPath("bosspath", new[] { V(-4, 2.5f), V(-1, 2.5f), V(2, 2.5f) });

        Transform ui = Obj("Canvas", null).transform;
        var gm = Add<GameManager>("GameManager", null);
        gm.canvasUI = ui;
        // Every map starts with 20 hearts.
        gm.heart = 20;
        gm.txtHeart = Label("Heart", ui);
        gm.txtWave = Label("Wave", ui);
        gm.speedUp = Label("SpeedUp", ui, "x2").gameObject;
        gm.speedDown = Label("SpeedDown", ui, "x1", false).gameObject;
        gm.notiSpeedup = Label("NotiSpeedup", ui, "Win this level once to speed it up", false).gameObject;
        gm.btStart = Anim(Obj("BtStart", ui), "active", "deactive");
        gm.listIndicator = new[] { Indicator("Indicator0", 0, 4.5f), Indicator("Indicator1", 5.2f, 2) };
        // Only odd-numbered maps get a hidden Ship object; even maps leave ship null.
        gm.ship = n % 2 == 1 ? Obj("Ship", null, 0, 0, false) : null;
        Obj("HeroPoint", null, 0, -0.5f).tag = "HeroPoint";

        var hi = Add<HeroInfo>("HeroInfo", ui, 0, 0, false);
        Transform t = hi.transform;
        hi.health = Img("HeroInfoHealth", t);
        hi.exp = Img("HeroInfoExp", t);
        hi.icon = Img("HeroInfoIcon", t);
        hi.level = Label("HeroInfoLevel", t);
        hi.selected = Obj("HeroInfoSelected", t, 0, 0, false);
        hi.black = Obj("HeroInfoBlack", t).transform;
        gm.heroInfos = new[] { hi };

        gm.newEnemybutton = Label("NewEnemyButton", Obj("NewEnemies", ui).transform, "New enemy!", false).gameObject.AddComponent<NewEnemyButton>();
        var pop = gm.newEnemyPopup = Add<PopupNewEnemy>("PopupNewEnemy", ui, 0, 0, false);
        pop.txtName = Label("NewEnemyName", pop.transform);
        pop.txtDes = Label("NewEnemyDes", pop.transform);

        var over = Add<GameOver>("GameOver", ui, 0, 0, false);
        gm.gameOver = over.gameObject;
        over.txtGems = Label("GameOverGems", over.transform);
        over.guide = Label("GameOverGuide", over.transform);
        over.buttonText = Label("GameOverButton", over.transform, "More heroes");

        // Map1 and Map6 show the intro first; their victory board lies under it.
        var intro = Obj("Intro", ui, 0, 0, false);
        gm.intros = new[] { intro };
        var un = Add<UnlockTowerPopup>("UnlockPopup", intro.transform);
        // Map1's unlock popup shows BARRACK and every other map's shows LASER, both at level 1.
        un.type = n == 1 ? Constant.TOWER_TYPE.BARRACK : Constant.TOWER_TYPE.LASER;
        un.level = 1;
        un.popup = Rect("UnlockBox", un.transform).gameObject.AddComponent<CanvasGroup>();
        un.icon = Img("UnlockIcon", un.popup.transform);
        un.title = Label("UnlockTitle", un.popup.transform);
        un.des1 = Label("UnlockDes1", un.popup.transform);
        un.des2 = Label("UnlockDes2", un.popup.transform);
        bool underIntro = n == 1 || n == 6;
        // Under the intro, Victory is built active, so it shows as soon as the hidden intro is
        // shown. Elsewhere it sits under the canvas and starts hidden.
        var v = Add<Victory>("Victory", underIntro ? intro.transform : ui, 0, 0, underIntro);
        gm.victory = v.gameObject;
        t = v.transform;
        v.stars = Stars("VictoryStar", t, true);
        v.anim = Anim(v.gameObject, "play", "play1");
        v.content = Obj("VictoryContent", t);
        v.board = Obj("VictoryBoard", t);
        v.txtGems = Label("VictoryGems", t);
        v.txtKill = Label("VictoryKill", t);
        v.txtExp = Label("VictoryExp", t);
        v.txtHero = Label("VictoryHero", t);
        v.icon = Img("VictoryIcon", t);
        v.bts = Label("VictoryButtons", t, "Restart / Continue", false).gameObject;
        v.btX2Gem = Label("X2Gem", t, "Watch a video for x2 gems", false).gameObject;

        var wave = Add<WaveManager>("WaveManager", null);
        wave.firstCoin = 600;
        // Three waves at times 10, 30 and 50 on every map.
        wave.listWave = new List<Wave>
        {
            W(10, "0", S(1, 2, Ty.WATER_SMALL)),
            W(30, "0,1", S(5, 1, Ty.WATER_SNAIL, 0.5f), S(-1, 2, Ty.WATER_TINY)),
            W(50, "1", S(6, 1, Ty.WATER_SPAWN, 1), S(-2, 2, Ty.WATER_SMALL)),
        };
        // Map11 starts under 250 coins and ends on a wave that Normal mode holds and Impossible mode does not.
        if (n == 11)
        {
            wave.firstCoin = 200;
            // The fourth wave, at 70, sends five WATER_SPAWN on path 2 and five on path 6.
            wave.listWave.Add(W(70, "0,1", S(2, 5, Ty.WATER_SPAWN), S(6, 5, Ty.WATER_SPAWN)));
        }
        Add<CoinManager>("CoinManager", null);
        Label("StartHint", ui, "Tap a flag to call the first wave").gameObject.AddComponent<CheckStart>();
        var clock = Label("WaveTime", ui).gameObject.AddComponent<CheckTimeWave>();
        // The wave clock writes to the Text on its own object.
        clock.displayTimeWave = clock.GetComponent<Text>();
        clock.gemDisplay = Label("Gems", ui);
        // The two skill cooldowns start at 20 and 30.
        Add<BarrackSkill>("SkillReinforce", ui).timeLeft = 20;
        Add<BarrackSkill>("SkillRocket", ui).timeLeft = 30;

        var bi = Add<ButtonGameItem>("ItemButton", ui);
        bi.icon = Img("ItemIcon", bi.transform);
        bi.selected = Obj("ItemSelected", bi.transform, 0, 0, false);
        bi.listItem = Rect("ItemList", bi.transform);
        Anim(bi.listItem.gameObject, "show", "hide");
        Transform items = Obj("Items", bi.listItem).transform;
        // Walks the enum by number from HEALTH to TOWER_BOOST. Every item declared between them
        // gets an icon, a count label and a GameItem.
        for (var it = ShopItem.ITEM_TYPE.HEALTH; it <= ShopItem.ITEM_TYPE.TOWER_BOOST; it++)
        {
            var img = Img("Item_" + it, items);
            img.sprite = Spr(it.ToString());
            Label("Item_" + it + "Count", img.transform);
            img.gameObject.AddComponent<GameItem>().type = it;
        }

        // Each tower comes from Tower at a fixed position with its type and level.
        var canon = Tower<CanonTower>("Canon", -1.5f, 1, Constant.TOWER_TYPE.CANON, 1);
        canon.AttackPoint = Obj("CanonMouth", canon.transform, 0, 0.4f).transform;
        canon.boom = Obj("CanonShell", canon.transform).transform;
        canon.anim = Anim(Obj("CanonFire", canon.transform, 0, 0, false), "Play");
        // The attack state fires AttackAct after 0.3 s, then returns to idle.
        canon.canonAnim = Anim(canon.gameObject, "attack:0.3:AttackAct:idle");

        // The hammer tower is typed as CANON level 2.
        var ham = Tower<HammerTower>("Hammer", 1.5f, 1, Constant.TOWER_TYPE.CANON, 2);
        ham.hammer = Obj("HammerHead", ham.transform).transform;
        ham.eff = Add<ParticleSystem>("HammerDust", ham.transform);
        ham.fires = new[] { Add<SpriteRenderer>("HammerFireMark", ham.transform) };
        ham.ices = new[] { Add<SpriteRenderer>("HammerIceMark", ham.transform) };
        // The hammer's fire area starts hidden, with an empty enemy list and a 1.5 radius
        // collider.
        var fire = Add<HammerFire>("HammerFire", ham.transform, 0, 0, false);
        fire.listEnemy = new List<EnemyBase>();
        Col(fire.gameObject, 1.5f);
        ham.fireEff = fire.gameObject;

        var bar = Tower<MeleeTower>("Barrack", -1.5f, -1.5f, Constant.TOWER_TYPE.BARRACK, 1);
        bar.units = new BarrackUnit[2];
        for (int i = 0; i < 2; i++)
        {
            // Two hidden soldiers at local x 1.2, the second 0.3 lower, each with a body and danh
            // and danhskill states.
            var u = Add<MeleeUnit>("Soldier" + (i + 1), bar.transform, 1.2f, -0.3f * i, false);
            u.body = Body(u.gameObject);
            u.anim = Anim(u.gameObject, "danh:0.3:AttackAct:idle", "danhskill:0.3:AttackSkillAct:idle");
            bar.units[i] = u;
        }

        var laser = Tower<LightningTower>("Lightning", 1.5f, -1.5f, Constant.TOWER_TYPE.LASER, 2);
        laser.attackPoint = Obj("LightningRod", laser.transform, 0, 0.5f).transform;

        for (int i = 1; i <= 2; i++)
        {
            // Two build slots at (-4.5, -2) and (4.5, -2), each with a 0.4 radius collider and a
            // hidden build menu.
            var slot = Add<SlotController>("Slot" + i, null, i == 1 ? -4.5f : 4.5f, -2);
            Col(slot.gameObject, 0.4f);
            slot.menu = Label("Slot" + i + "Menu", slot.transform, "Build: canon, hammer, barrack, lightning", false).gameObject;
            Add<SpriteRenderer>("BuildMarker" + i, slot.transform).gameObject.AddComponent<CheckBuild>();
        }

        var water = Obj("Water", null, 0, 3);
        // The Water tag and the radius 1 collider mark the water area at (0, 3).
        water.tag = "Water";
        Col(water, 1);
        var decor = Add<SpriteRenderer>("Decor", null, -4, 2);
        decor.gameObject.AddComponent<ChangeRenderOrder>().render = decor;
        var mill = Obj("Windmill", null, 4, 2.5f);
        // The windmill is turned 30 degrees; its flag child carries LockRotate.
        mill.transform.eulerAngles = new Vector3(0, 0, 30);
        Obj("WindmillFlag", mill.transform).AddComponent<LockRotate>();

        if (n == 1) Tutorial(ui);
        if (n == 7) Ship();
        if (n == 8) House();
        if (n == 9) Cave();
        if (n == 10)
        {
            var w = Add<WaterWave>("WaterWave", null, 0, 3);
            w.anim = Anim(w.gameObject, "water_in", "water_out");
            // Water comes in at 5 and 35 and goes out at 25 and 55.
            w.timeIn = new[] { 5f, 35f };
            w.timeOut = new[] { 25f, 55f };
        }
    }

    static MapIndicator Indicator(string name, float x, float y)
    {
        // Indicators sit at the scene root, each with a Fill image and an IndicatorOpen state.
        var m = Add<MapIndicator>(name, null, x, y);
        m.progress = Img(name + "Fill", m.transform);
        Anim(m.gameObject, "IndicatorOpen");
        return m;
    }

    static T Tower<T>(string name, float x, float y, Constant.TOWER_TYPE type, int level) where T : TowerBase
    {
        var tower = Add<T>(name, null, x, y);
        tower.type = type;
        tower.level = level;
        // Every tower gets a range child with a radius 2 collider.
        tower.AttackRange = Add<TowerRange>(name + "Range", tower.transform);
        Col(tower.AttackRange.gameObject, 2);
        return tower;
    }

    static void Tutorial(Transform ui)
    {
        var tut = Add<Map1Tutorial>("Tutorial", ui);
        // The popup starts hidden.
        tut.popup = Rect("TutorialPopup", tut.transform, false).gameObject.AddComponent<CanvasGroup>();
        string[] pages = { "Tap a flag to call a wave.", "Tap a slot to build.", "Pick an item, then touch the map." };
        tut.tuts = new GameObject[3];
        // Only the first of the three pages starts visible.
        for (int i = 0; i < 3; i++) tut.tuts[i] = Label("Tut" + (i + 1), tut.popup.transform, pages[i], i == 0).gameObject;
    }

    static void Ship()
    {
        var s = Add<Map7Ship>("BattleShip", null, 4, 3);
        // The ship's shoot times are 3 and 12. Its second gun sits 0.3 to the right of the first.
        s.timeShoot = new[] { 3f, 12f };
        s.markPoint = Obj("ShipMark", s.transform, 0, 0, false);
        s.attackPoint = new[] { Obj("Gun1", s.transform).transform, Obj("Gun2", s.transform, 0.3f).transform };
        // The boss is a hidden FollowingPath at the scene root. aBoss holds the Animator of its
        // BossModel child.
        s.aBoss = Anim(Obj("BossModel", Add<FollowingPath>("Boss", null, 0, 0, false).transform));
        s.aBossShip = Anim(Obj("BossShip", s.transform, 0, 0, false));
        s.head = Obj("BossHead", null, 0, 2.5f, false);
        s.gate = Obj("Gate", null, -3, 2.5f);
        s.light1 = Obj("GateLight", null, -3, 2.5f, false);
        // startWave is set to 2.
        s.startWave = 2;
    }

    static void House()
    {
        var h = Add<LightningHouse>("LightningHouse", null, 3.5f, 2.5f);
        h.lightHouse = Add<SpriteRenderer>("LightHouseGlow", h.transform);
        var bolt = Obj("Bolt", h.transform, 0, 0, false);
        // The bolt's Animator sends OnExplosion to the bolt itself; ClipEvents passes it up to
        // LightningHouse.
        bolt.AddComponent<ClipEvents>();
        h.lightning = Anim(bolt, "lazer:0.5:OnExplosion");
        h.groupSoliderAnim = Anim(Obj("HouseSoldiers", h.transform), "talk", "awake");
        h.explosion = Add<LightningExplosion>("HouseBlast", h.transform, 0, 0, false);
        // The blast collider starts disabled.
        Col(h.explosion.gameObject, 0.8f, false);
        h.minDamage = 50;
        h.maxDamage = 100;
        // Damage ranges from 50 to 100, with attack times 5 and 20 and targetAttack 2.
        h.timeAttack = new[] { 5f, 20f };
        h.targetAttack = 2;
    }

    static void Cave()
    {
        var cave = Add<CaveController>("Cave", null, -2.2f, 2.5f);
        Col(cave.gameObject, 0.6f);
        cave.health = 100;
        // Attack times here are ints, 20 and 40, and the cave's health is 100.
        cave.timeAttack = new[] { 20, 40 };
        cave.gateLock = Obj("CaveGate", cave.transform);
        cave.gateLock.AddComponent<Anima2D.SpriteMeshInstance>();
        cave.gateLock.AddComponent<ParticleSystem>();
        var monster = Obj("CaveMonster", cave.transform);
        monster.AddComponent<ClipEvents>();
        // The out state fires AttackAct after 1 s. ClipEvents on the monster forwards it to
        // CaveController.
        cave.anim = Anim(monster, "out:1:AttackAct:idle");
        cave.attackPoint = Obj("CaveMouth", cave.transform).transform;
        // endPoint sits at the scene root at (-0.3, -1.5), not under the cave.
        cave.endPoint = Obj("CaveTarget", null, -0.3f, -1.5f).transform;
    }

    // ---- prefabs, at their Resources paths

    static GameObject Prefab(string path, float radius = 0)
    {
        // The object is named after the part of the path after the first slash, so
        // "Enemy/WATER_SMALL" gives WATER_SMALL. A path with no slash keeps its full name, because
        // IndexOf returns -1.
        var go = Obj(path.Substring(path.IndexOf('/') + 1), null);
        // A radius of 0 or less adds no collider.
        if (radius > 0) Col(go, radius);
        prefabs.Add((path, go));
        return go;
    }

    static void Prefabs()
    {
        prefabs.Clear();
        // WATER_TINY and WATER_SMALL share the WaterSmall script.
        Enemy<WaterSmall>(Ty.WATER_TINY);
        Enemy<WaterSmall>(Ty.WATER_SMALL);
        var snail = Enemy<WaterSnail>(Ty.WATER_SNAIL);
        snail.effHeal = Add<ParticleSystem>("Heal", snail.transform);
        var spawn = Enemy<WaterSpawn>(Ty.WATER_SPAWN);
        Transform t = spawn.transform;
        spawn.seeBugSpr = new[] { Spr("egg"), Spr("egg_big") };
        spawn.spr = Add<SpriteRenderer>("Egg", t);
        spawn.sprWater = Add<SpriteRenderer>("EggWater", t);
        spawn.effExplode = Anim(Obj("Burst", t), "explosion", "explosion1");
        spawn.effExplode.gameObject.AddComponent<EnemyExplosion>();
        spawn.spawnPoint = Obj("SpawnPoint", t).transform;

        // The skills array 3, 3, 3, 3, 3 becomes skillLevel. Leo's gun, muzzle and Skill5Point
        // hang on the model.
        var leo = Hero<CaptainLeo>(HeroData.HERO_TYPE.CAPTAIN_LEO, 3, 3, 3, 3, 3);
        leo.attackPoint = Obj("Gun", leo.model, 0.2f, 0.2f).transform;
        leo.muzzle = Add<ParticleSystem>("Muzzle", leo.model);
        leo.skill5Point = Obj("Skill5Point", leo.model, 0, 0.5f).transform;
        var zack = Hero<Zack>(HeroData.HERO_TYPE.ZACK, 1, 1, 1, 1, 1);
        zack.muzzle = Anim(Obj("Muzzle", zack.model), "play");
        // The slow zone starts with an empty enemy list and a disabled radius 1 collider.
        zack.zone = Add<ZackSlowZone>("SlowZone", zack.transform);
        zack.zone.listEnemy = new List<EnemyBase>();
        zack.zone.eff = zack.zone.gameObject.AddComponent<ParticleSystem>();
        Col(zack.zone.gameObject, 1, false);
        zack.buffZone = Add<BuffZone>("BuffZone", zack.model);
        // NOVA gets skills 1, 0, 0, 0, 0. PODI uses the same script but passes no skills, so its
        // skillLevel is left unset.
        Hero<Nova>(HeroData.HERO_TYPE.NOVA, 1, 0, 0, 0, 0);
        Hero<Nova>(HeroData.HERO_TYPE.PODI);
        var robot = Prefab("NOVA/MegaTone").AddComponent<MegaTone>();
        robot.body = Body(robot.gameObject);
        robot.anim = Anim(robot.gameObject, "attack", "death");
        robot.health = 300;
        robot.speed = 1;
        robot.range = 1.5f;

        foreach (string p in new[] { "Bullets/CanonBoom", "CAPTAIN_LEO/LeoBoom" })
        {
            var b = Prefab(p).AddComponent<CanonBoom>();
            b.tMax = 1;
            b.g = 10;
            // poolName is the folder before the slash, either "Bullets" or "CAPTAIN_LEO".
            b.poolName = p.Split('/')[0];
            b.listImg = new[] { Spr("shell0"), Spr("shell1"), Spr("shell2"), Spr("shell3"), Spr("shell4") };
            b.gameObject.AddComponent<SpriteRenderer>();
            b.gameObject.AddComponent<Rigidbody2D>();
        }
        foreach (string p in new[] { "Bullets/CanonBoomExplosion", "CAPTAIN_LEO/LeoExplosion", "Effects/ShockWave", "Effects/Nuclear" })
        {
            // Nuclear gets radius 1.5 and damage 500; the other explosions get 0.8 and 0.
            var e = Prefab(p, p == "Effects/Nuclear" ? 1.5f : 0.8f).AddComponent<Explosion>();
            e.poolName = p.Split('/')[0];
            e.damage = p == "Effects/Nuclear" ? 500 : 0;
        }
        var bolt = Prefab("Bullets/LightningBullet").AddComponent<LightningBullet>();
        bolt.gameObject.AddComponent<LineRenderer>();
        bolt.startPoint = Obj("Start", bolt.transform).transform;
        bolt.endPoint = Obj("End", bolt.transform).transform;
        var beam = Prefab("Bullets/LightningBulletNormal").AddComponent<LightningBulletNormal>();
        beam.gameObject.AddComponent<LineRenderer>();
        beam.endPoint = Obj("End", beam.transform).transform;
        Prefab("Bullets/TargetMissile").AddComponent<TargerMissile>();
        Prefab("CAPTAIN_LEO/LeoBullet").AddComponent<AllyBullet>();
        Prefab("CAPTAIN_LEO/LeoBulletSkill3").AddComponent<AllyBullet>().freezeTime = 2;
        Prefab("World1/MonsterBullet").AddComponent<MonsterBullet>();
        Prefab("Effects/ShieldBuff").AddComponent<ShieldBuff>();
        Prefab("Effects/TowerItemBuff").AddComponent<TowerBuff>();
        Prefab("Effects/ShipDeliver").AddComponent<ShipDeliver>();
        var word = Prefab("Effects/SoundText").AddComponent<SoundText>();
        word.anim = Anim(word.gameObject, "MISS", "KEEE", "ZEEE", "SHOCK");
        var gem = Prefab("Effects/GemText").AddComponent<GemText>();
        gem.gemText = gem.gameObject.AddComponent<Text>();
        gem.anim = Anim(gem.gameObject, "GemShow");
        Prefab("Effects/Fx_BloodPuddle").AddComponent<ParticleSystem>();
        foreach (string p in new[] { "Effects/LightningMuzzle", "Effects/LevelUp", "Effects/Eff_ArmorDestroy", "Effects/BuffZone", "Effects/Shield", "World2/WaterExplode" })
            Prefab(p);

        // Registration happens only after every prefab has been built.
        foreach (var (path, go) in prefabs) Host.RegisterAsset(path, go);
        Host.RegisterAsset("WikiImages", new SpriteAtlas());
    }

    static T Enemy<T>(Ty type) where T : EnemyBase
    {
        // Every enemy lives at "Enemy/" plus its type name and has a 0.2 radius collider.
        var e = Prefab("Enemy/" + type, 0.2f).AddComponent<T>();
        e.type = type;
        e.unitBody = Body(e.gameObject);
        e.path = e.gameObject.AddComponent<FollowingPath>();
        // Enemy Animators get only the idle state.
        e.anim = Anim(e.gameObject);
        e.centerPoint = Obj("Center", e.transform, 0, 0.2f).transform;
        e.opponentPoint = Obj("Front", e.transform, -0.3f, 0).transform;
        return e;
    }

    /// <summary>The hero walks by its Model, which holds the body and the Animator.</summary>
    static T Hero<T>(HeroData.HERO_TYPE type, params int[] skills) where T : HeroUnit
    {
        var h = Prefab("Heroes/" + type).AddComponent<T>();
        h.heroType = type;
        h.icon = Spr(type.ToString());
        h.targetPoint = Obj("TargetPoint", h.transform).transform;
        var model = Obj("Model", h.transform);
        // ClipEvents on the model forwards the animation events below to the hero script on the
        // parent.
        model.AddComponent<ClipEvents>();
        h.model = model.transform;
        h.body = Body(model);
        // attack fires AttackRange, skill1 fires Skill1, skill2 fires Skill2, frezee fires
        // FrezeeShoot and buff fires buff. Each returns to idle.
        h.anim = Anim(model, "attack:0.3:AttackRange:idle", "skill1:0.5:Skill1:idle", "skill2:0.5:Skill2:idle",
            "frezee:0.5:FrezeeShoot:idle", "buff:0.5:buff:idle");
        // An empty skills array leaves skillLevel untouched.
        if (skills.Length > 0) h.skillLevel = skills;
        return h;
    }
}

/// <summary>
/// Unity's clips on a child (a hero's model, the cave monster, the lightning bolt) call these on the
/// script above; the stand-in sends an animation event to the Animator's own object, so this passes it up.
/// </summary>
public class ClipEvents : MonoBehaviour
{
    /// <summary>
    /// SendMessage calls the named method on every script of the parent object. With no receiver it
    /// logs an error; with no parent, transform.parent is null and this throws
    /// NullReferenceException.
    /// </summary>
    void Up(string method) { transform.parent.SendMessage(method); }
    void AttackAct() { Up("AttackAct"); }
    void AttackRange() { Up("AttackRange"); }
    void Skill1() { Up("Skill1"); }
    void Skill2() { Up("Skill2"); }
    void FrezeeShoot() { Up("FrezeeShoot"); }
    void buff() { Up("buff"); }
    void OnExplosion() { Up("OnExplosion"); }
}

