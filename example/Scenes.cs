// The scenes Unity would load, laid out in code: the objects that the scripts' fields point at,
// with blank placeholders for art and sounds.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Each builder starts with Engine.NewScene, so a call replaces whatever the last one made. Script
/// fields are wired by direct assignment, not looked up. The object names given here are the ones
/// Program.Find and the input's commands use, and an active object wins over an inactive one of the
/// same name.
/// </summary>
public static class Scenes
{
    // Quests 0 to 19: "statement|target amount|..."; a leading "!" sets restrictTarget.
    static readonly string[] quests = {
        "Clear the street: kill 3 zombies.|Zombie 3",
        "Stop the raid: kill 2 thieves and 2 zombies.|Thief 2|Zombie 2",
        "!Hunt the mad dogs: kill 3 dogs and nobody else.|Dog 3",
        "Take back the square: kill 2 robbers and a gangster.|Robber 2|Gangster 1",
        "Hold the gate: kill 4 zombies.|Zombie 4",
        "Break the gang: kill 3 gangsters.|Gangster 3",
        "!Thieves and dogs only: kill 2 thieves and a dog, and nobody else.|Thief 2|Dog 1",
        "Kill 2 dogs and 2 robbers.|Dog 2|Robber 2",
        "Kill the boss and 2 of his guards.|Boss 1|Gangster 2",
        "Sweep the town: kill 5 zombies.|Zombie 5",
        "Score 500 in the general store and stop the robber.|Robber 1",
        "Score 700 in the kitchen and kill 2 zombies.|Zombie 2",
        "!Score 1000 in the fruit shop and shoot only the thief.|Thief 1",
        "Score 1200 in the hall and kill 2 gangsters.|Gangster 2",
        "Score 800 under the jungle dome and kill 2 dogs.|Dog 2",
        "Score 800 in the parking and kill 2 robbers.|Robber 2",
        "Score 1500 in the hall, kill 3 zombies and a thief.|Zombie 3|Thief 1",
        "!Score 2000 in the general store and shoot only the robbers.|Robber 2",
        "Score 1000 in the parking, kill a gangster and a dog.|Gangster 1|Dog 1",
        "Score 800 in the parking and finish the boss.|Boss 1",
    };
    // Quest 20 is free mode: no objectives, a mixed zone.
    const string freeModeZone = "|Zombie 2|Thief 1|Dog 1";
    /// <summary>
    /// Every objective in quests and freeModeZone names one of these six. Level makes one hidden
    /// TargetPanel entry for each name.
    /// </summary>
    static readonly string[] targets = { "Zombie", "Thief", "Dog", "Robber", "Gangster", "Boss" };

    /// <summary>The quest level scene, CrazyLevelScene. Returns GameManager.</summary>
    public static GameObject Level()
    {
        // Without this, objects from an earlier scene would stay in Engine.objects. Find would
        // reach them before the new ones of the same name, and their scripts would keep running.
        Engine.NewScene();
        // All the level's scripts share this one object. Program.Call invokes every method with
        // the given name and argument count on all of them, so if two scripts have a method of the
        // same name, both run.
        GameObject manager = Obj("GameManager");
        LevelManager level = manager.AddComponent<LevelManager>();
        LevelMission mission = manager.AddComponent<LevelMission>();
        sidepopup side = manager.AddComponent<sidepopup>();
        experiencebase experience = manager.AddComponent<experiencebase>();
        SoundContainer sounds = manager.AddComponent<SoundContainer>();
        manager.AddComponent<SoundAndSensitivityManager>();
        manager.AddComponent<Tutorials>();
        manager.AddComponent<CLProgress>();
        BulletCamShot bulletCam = manager.AddComponent<BulletCamShot>();
        manager.AddComponent<AudioSource>();
        // Clips are empty objects with only a name, which the AudioSource stub prints when one is
        // played.
        sounds.successSound = Clip("success");
        sounds.failSound = Clip("fail");
        sounds.buttonSound = Clip("button");
        experience.glass_break = Clip("glass break");
        experience.woodensound_small = Clip("wood hit");
        experience.foodsound_small = Clip("food hit");

        Obj("MainCamera", tag: "MainCamera");
        // The HUD canvas is shared: LevelManager.mainCanvas and experiencebase.canvas hold the
        // same object.
        GameObject hud = Add<Canvas>("MainCanvas").gameObject;
        level.mainCanvas = experience.canvas = hud;
        level.crosshair = Obj("Crosshair", hud);
        level.healthShadow = Obj("HealthShadow", hud);
        level.healthtext = Label("HealthText", hud, "100").gameObject;
        level.cfpp = Obj("cfpp", hud);
        experience.TimePanel = Obj("TimePanel", hud);
        level.timerLabel = Label("TimerLabel", hud);
        level.ScorePanel = experience.scorepanel = Obj("ScorePanel", hud);
        Label("TotalScores", level.ScorePanel);
        experience.obtained_text = Label("Obtained", level.ScorePanel);
        experience.total_test = Label("ScoreTarget", level.ScorePanel);
        GameObject sideIcons = Obj("SidePopup", hud);
        // There are two name-and-amount label pairs, one for each objective slot. No quest in
        // quests lists more than two objectives.
        side.targetnames = new Text[2];
        side.targetamounts = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            side.targetnames[i] = Label("TargetName" + i, sideIcons);
            side.targetamounts[i] = Label("TargetAmount" + i, sideIcons);
        }
        level.targetPanel = experience.TargetPanel = Obj("ObjectivePanel", hud);
        level.panel = Add<Image>("Panel", hud);
        level.panel.gameObject.AddComponent<Animation>();
        level.TargetPanel = Obj("TargetPanel", level.panel.gameObject);
        // Each target entry starts inactive, so Show lists none of them until one is switched on.
        // All six share the child name Amount.
        foreach (string target in targets)
            Label("Amount", Obj(target, level.TargetPanel, false));
        // The holder is inactive, so its slots never show, but their transforms still give
        // positions: Slot0 sits at the panel's origin and Slot1 40 units lower.
        GameObject slots = Obj("TargetSlots", level.panel.gameObject, false);
        level.targetPanelPositions = new[] { Obj("Slot0", slots).transform, Obj("Slot1", slots).transform };
        level.targetPanelPositions[1].localPosition = new Vector3(0, -40, 0);

        // Popups sit on a second root canvas. Show skips a disabled Canvas and everything under
        // it, so turning this one off hides all popups together.
        GameObject popups = Add<Canvas>("PopupCanvas").gameObject;
        level.canvas = popups.GetComponent<Canvas>();
        level.InfoPopUp = Add<Image>("InfoPopUp", popups);
        Label("Statement", level.InfoPopUp.gameObject);
        // These popups use Popup's default and start active, each with a Message label that
        // carries the text.
        level.pausePopUp = Popup("PausePopUp", popups, "Paused");
        level.SettingsPopUp = Popup("SettingsPopUp", popups, "Settings");
        level.successPopUp = Popup("SuccessPopUp", popups, "Mission complete");
        level.rateUsPopUp = Popup("RateUsPopUp", popups, "Enjoying the game? Rate us");
        level.failPopUp = Popup("FailPopUp", popups, "Mission failed");
        level.failWithSkipPopUp = Popup("FailWithSkipPopUp", popups, "Mission failed: skip this level?");
        level.questInfoPanel = Obj("QuestInfoPanel", popups);
        Label("Statement", level.questInfoPanel);

        // The Player tag is how FindGameObjectWithTag finds this object. The pickup button starts
        // hidden under the HUD.
        GameObject player = Obj("Player", tag: "Player");
        player.AddComponent<InputControl>();
        player.AddComponent<Collider>();
        player.AddComponent<DetectPickup>().pickUpButton = Obj("PickUpButton", hud, false);
        level.player = player.transform;
        level.fpsPlayer = player;
        // Positions are summed up the parent chain, so the attack point's world position is the
        // player's plus (0, 1.5, 0).
        bulletCam.attackPoint = Obj("AttackPoint", player).transform;
        bulletCam.attackPoint.localPosition = new Vector3(0, 1.5f, 0);
        // Three usable items with colliders stand along z = 5, at x = 4, 8 and 12.
        Pickup<WeaponPickup>("WeaponPickup", 4);
        Pickup<HealthPickup>("HealthPickup", 8);
        Pickup<AmmoPickup>("AmmoPickup", 12);

        // One enemy stands at (0, 0, 20). Its Head child, at local (0, 1.7, 0), ends up at (0,
        // 1.7, 20) in the world and is tagged Head with its own collider.
        GameObject enemy = Obj("SniperTarget");
        enemy.transform.position = new Vector3(0, 0, 20);
        enemy.AddComponent<EvadeAI>();
        AI ai = enemy.AddComponent<AI>();
        ai.walkSpeed = 3.5f;
        ai.agent = enemy.AddComponent<NavMeshAgent>();
        ai.objectWithAnims = Obj("Body", enemy);
        ai.objectWithAnims.AddComponent<Animation>();
        GameObject head = Obj("Head", enemy, tag: "Head");
        head.transform.localPosition = new Vector3(0, 1.7f, 0);
        head.AddComponent<LocationDamage>();
        head.AddComponent<Collider>();

        // Prefabs sit under an inactive holder: not in play, but their clones are.
        GameObject prefabs = Obj("Prefabs", null, false);
        // Under the inactive holder, these templates are skipped by the frame loop and by searches
        // by tag and type. Instantiate copies a template as a scene root that keeps the template's
        // own active flag, so a clone takes part.
        experience.Text_pref = Label("ScorePopup", prefabs);
        experience.star_can_pref = Add<Image>("StarMarker", prefabs);
        experience.gun_can_pref = Add<Image>("GunStarMarker", prefabs);
        experience.starpref = new[] { Obj("BronzeStar", prefabs), Obj("SilverStar", prefabs), Obj("GoldStar", prefabs) };
        bulletCam.bullet = Obj("Bullet", prefabs);
        bulletCam.bullet.AddComponent<BulletDestroy>();
        bulletCam.bullet.AddComponent<Collider>();

        experience.FruitShop = Obj("FruitShop");
        experience.GeneralStore = Obj("GeneralStore");
        experience.Kitchen = Obj("Kitchen");
        experience.Hall = Obj("Hall");
        experience.DomeJungle = Obj("DomeJungle");
        experience.Parking = Obj("Parking");
        GameObject roadblock = Obj("Roadblock");

        // Trace for quest 2, "!Hunt the mad dogs...|Dog 3": the name is "Level 2", the statement
        // is the text between "!" and the first "|", restrictTarget is true, and there is one Dog
        // objective with amount 3. Objectives are split from the untrimmed string, which works
        // because "!" only touches the piece Skip(1) drops.
        mission.levels = quests.Select((quest, q) => new LevelMission.Levels {
            name = "Level " + q,
            statement = quest.TrimStart('!').Split('|')[0],
            restrictTarget = quest.StartsWith("!"),
            objectives = quest.Split('|').Skip(1).Select(o => new LevelMission.Objective {
                target = o.Split(' ')[0], amount = int.Parse(o.Split(' ')[1]) }).ToArray()
        }).ToArray();
        // 21 spawn points and enemy zones, one for each quest and one for free mode.
        GameObject spawns = Obj("SpawnPoints", null, false);
        // These three arrays have 21 entries while quests has 20. Index 20 is free mode, so if
        // quests grows, the array sizes and the loop bound below must change together.
        level.playerPositions = new Transform[21];
        level.zoneEnemies = new GameObject[21];
        experience.disableLvlObj = new experiencebase.DisableLevelObjects[21];
        for (int q = 0; q <= 20; q++)
        {
            level.playerPositions[q] = Obj("Spawn" + q, spawns).transform;
            // Spawn q and zone q share x = 100 × q, with the zone 30 further along z. For example,
            // quest 3 spawns at (300, 0, 0) with its enemies around (300, 0, 30).
            level.playerPositions[q].position = new Vector3(q * 100, 0, 0);
            // Zones start inactive, so their enemies neither show nor run until a zone is switched
            // on.
            level.zoneEnemies[q] = Obj("Zone" + q, null, false);
            level.zoneEnemies[q].transform.position = new Vector3(q * 100, 0, 30);
            // x counts across all objectives of one zone, so enemies line up 5 apart. Quest 1,
            // "Thief 2|Zombie 2", puts thieves at local x 0 and 5 and zombies at 10 and 15, which
            // is world (100, 0, 30) to (115, 0, 30).
            int x = 0;
            // freeModeZone starts with "|", so Skip(1) drops its empty first piece, just as it
            // drops a quest's statement.
            foreach (string objective in (q < 20 ? quests[q] : freeModeZone).Split('|').Skip(1))
                for (int k = int.Parse(objective.Split(' ')[1]); k > 0; k--)
                    Obj(objective.Split(' ')[0], level.zoneEnemies[q]).transform.localPosition = new Vector3(5 * x++, 0, 0);
            // Free mode opens the whole map.
            experience.disableLvlObj[q] = new experiencebase.DisableLevelObjects { disableObj = q == 20 ? new[] { roadblock } : new GameObject[0] };
        }

        NoLimitLevel noLimit = Add<NoLimitLevel>("NoLimitArea");
        noLimit.gameObject.AddComponent<Collider>();
        noLimit.places = new[] { Obj("Place0", noLimit.gameObject, false), Obj("Place1", noLimit.gameObject, false), Obj("Place2", noLimit.gameObject, false) };
        noLimit.placeId = 1;
        // The nested assignments store the cutscene camera and the map in LevelManager and put the
        // same two objects in the disabler's list.
        Add<DisableObjects>("ObjectDisabler").disableObj = new[] { level.cutsceneCam = Obj("CutsceneCamera"), level.map = Obj("Map") };
        return manager;
    }

    /// <summary>The weapon shop. Returns Shop.</summary>
    public static GameObject Shop()
    {
        Engine.NewScene();
        // The shop's scripts share this object, so a Call to Shop reaches both WeaponManager and
        // NewWatchVideo.
        GameObject shop = Obj("Shop");
        WeaponManager manager = shop.AddComponent<WeaponManager>();
        shop.AddComponent<NewWatchVideo>();
        shop.AddComponent<AudioSource>();
        manager.ClickSound = Clip("click");
        manager.UnlockImg = new Sprite { name = "unlocked" };
        manager.lockImg = new Sprite { name = "locked" };
        manager.mainCanvas = Add<Canvas>("MainCanvas");
        GameObject main = manager.mainCanvas.gameObject;
        // In the order of WeaponManager.WeaponKeys: Pickup_m4, Shotgun, Ak47, MP5.
        manager.weapons = new[] {
            Weapon("M4", 8, 6, 30, 0, main),
            Weapon("Shotgun", 3, 3, 8, 1500, main),
            Weapon("AK-47", 7, 8, 30, 3000, main),
            Weapon("MP5", 10, 4, 25, 2000, main),
        };
        manager.NameTxt = Label("WeaponName", main);
        manager.nameImage = Add<Image>("NameImage", main);
        manager.FireRateImg = Bar("FireRate", main);
        manager.RangeImg = Bar("Range", main);
        manager.MagazineImg = Bar("Magazine", main);
        manager.priceTxt = Label("Price", main);
        // Play starts shown and Buy starts hidden. The four panels below also start hidden and are
        // stored as their GameObjects.
        manager.playBtn = MakeButton("PlayButton", main, true);
        manager.buyBtn = MakeButton("BuyButton", main, false);
        manager.lockPanel = Popup("LockPanel", main, "Locked", false).gameObject;
        manager.BuyfailedPanel = Popup("BuyFailedPanel", main, "Not enough points: watch a video to unlock?", false).gameObject;
        manager.BuySuccessPanel = Popup("BuySuccessPanel", main, "Buy this weapon?", false).gameObject;
        manager.VideoNotAvailablePanel = Popup("VideoNotAvailablePanel", main, "No video available", false).gameObject;
        manager.ScorePanel = Obj("ScorePanel", main);
        Label("TotalScores", manager.ScorePanel);
        // ModeCanvas is an inactive root, so its message panel stays off screen even when the
        // panel itself is switched on, as long as the canvas is not.
        manager.modeCanvas = Add<Canvas>("ModeCanvas", null, false);
        manager.modeMessage_panel = Popup("ModeMessagePanel", manager.modeCanvas.gameObject, "Free mode opens after quest 10", false).gameObject;
        return shop;
    }

    /// <summary>
    /// Parenting with worldPositionStays false leaves localPosition at zero, so a new object sits
    /// exactly on its parent. A null parent makes it a scene root, and the constructor has already
    /// added it to Engine.objects.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Show prints a Text's content in quotes after the object's name, so an empty label appears as
    /// "".
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Popup(string name, GameObject parent, string message, bool active = true)
    {
        Image popup = Add<Image>(name, parent, active);
        Label("Message", popup.gameObject, message);
        return popup;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void Pickup<T>(string name, float x) where T : Component, new()
    {
        GameObject item = Obj(name, tag: "Usable");
        item.AddComponent<T>();
        item.AddComponent<Collider>();
        item.transform.position = new Vector3(x, 0, 5);
    }

    static GameObject Bar(string name, GameObject parent)
    {
        GameObject bar = Add<Image>(name, parent).gameObject;
        Label("Value", bar);
        return bar;
    }

    static Button MakeButton(string name, GameObject parent, bool active)
    {
        Button button = Add<Button>(name, parent, active);
        button.gameObject.AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// Each model is an Image object under the given canvas, and each name sprite is named after
    /// its weapon.
    /// </summary>
    static WeaponManager.Weapon Weapon(string name, int firerate, int range, int magazineSize, int price, GameObject parent)
    {
        return new WeaponManager.Weapon {
            name = name, firerate = firerate, range = range, MagazineSize = magazineSize, price = price,
            Model = Add<Image>(name + "Model", parent).gameObject, nameSprite = new Sprite { name = name }
        };
    }
}
