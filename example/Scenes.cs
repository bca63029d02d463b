// The placeholder scenes and prefabs that the Unity editor would hold: every object with the name,
// tag, components and Inspector references that the game's scripts look up. The art is blank; values
// the editor would hold (opponents' texts and levels, a building's name, the grid's size) are
// placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Vuforia;

/// <summary>
/// Builds every scene object in code. Prefabs runs once at start; each Load then calls
/// Engine.ClearScene and rebuilds the map or test scene, reusing the objects kept in the fields
/// below.
/// </summary>
public static class Scenes
{
    /// <summary>The 14 opponents of userData with their levels (0 is practice).</summary>
    static readonly string[] Opponents = ("BulmaKO:0 KrillinKO:1 KingPiccoloKO:3 VegetaKO:4 GohanKO:3 CellKO:5 FreezaKO:5 " +
        "Android18KO:4 YamchaKO:1 TienKO:2 SatanKO:1 RoshiKO:2 OolongKO:1 KamiKO:2").Split(' ');

    /// <summary>
    /// Built once by Prefabs and handed to scene objects on each Load: arCamera and arena go to
    /// Map, and the two ring fireballs go to Test. They are still null if Load runs before Prefabs.
    /// </summary>
    static GameObject arCamera, arena, ringFireBall, ringEnemyFireBall;

    public static void Load(string name)
    {
        // Only map and test are built. Any other name, including a level a script asks for through
        // Engine.levelToLoad, is only reported, and the current scene stays as it is.
        if (name != "map" && name != "test")
        {
            Console.WriteLine("LoadLevel(\"" + name + "\"): scene " + name + " is not in this build");
            return;
        }
        Engine.ClearScene();
        if (name == "map") Map();
        else Test();
        Console.WriteLine("scene " + name + " loaded");
    }

    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        // With a null parent the object is a root. Its local position, rotation and scale are then
        // reset, so a new object sits on its parent's origin at unit scale until Place moves it.
        var go = new GameObject(name, types);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// Returns the same object so calls chain, as in Place(Make(...), ...).tag = ...
    /// </summary>
    static GameObject Place(GameObject go, float x, float y, float z, float scale)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localScale = Vector3.one * scale;
        return go;
    }

    /// <summary>
    /// Scale 0 gives every collider on the object a radius of 0, and the stub's Physics skips such
    /// colliders, so no raycast or collision sees a hidden object.
    /// </summary>
    static GameObject Hidden(GameObject go) => Place(go, 0, 0, 0, 0);

    static GameObject OutOfScene(GameObject go)
    {
        // Sets the prefab flag but, unlike Prefab, does not register the object in Resources;
        // scenes reach these objects only through fields.
        go.prefab = true;
        return go;
    }

    static GameObject Prefab(string name, params Type[] types)
    {
        GameObject go = Make(name, null, types);
        // Registered under its own name, so a Resources lookup by that name returns this object.
        Resources.Add(name, go);
        return go;
    }

    /// <summary>
    /// Sprites are blank assets that carry only their name.
    /// </summary>
    static void Sprite(string name) => Resources.Add(name, new Sprite { name = name });

    /// <summary>
    /// Makes one child per name, in order, each with a T component. The components come back in the
    /// same order, so callers pick them by index.
    /// </summary>
    static T[] Children<T>(GameObject parent, params string[] names) where T : Component =>
        names.Select(n => Make(n, parent.transform, typeof(T)).GetComponent<T>()).ToArray();

    /// <summary>The Resources assets and the prefabs that scene objects refer to.</summary>
    public static void Prefabs()
    {
        Prefab("persistObject", typeof(persistGO));
        Prefab("GokuKO", typeof(Animator));
        Prefab("GokuSSKO", typeof(Animator));
        // Each entry is name:level. For KingPiccoloKO:3 this gives fullName KingPiccolo (the last
        // two letters dropped), level "3", winBalls "Win: 4-star ball", powerLevel 7500 and a
        // sprite KingPiccoloKOImg. The practice opponent BulmaKO:0 gets power level 0 and "Win:
        // 1-star ball".
        foreach (string entry in Opponents)
        {
            string name = entry.Split(':')[0];
            int level = int.Parse(entry.Split(':')[1]);
            var data = Prefab(name, typeof(playerDataCtrl), typeof(Animator), typeof(AudioSource), typeof(Collider),
                typeof(OpponentRandomMovement)).GetComponent<playerDataCtrl>();
            data.fullName = name.Substring(0, name.Length - 2);
            data.level = level.ToString();
            data.winBalls = "Win: " + (level + 1) + "-star ball";
            data.loseBalls = "Lose: balls and experience";
            data.specialStrengths = "Level " + level + " fighter";
            data.scaleFactor = 0.1f;
            data.powerLevel = 2500 * level;
            Sprite(name + "Img");
        }
        // The label's text sits two levels down, at buildingLabel/Panel/Text.
        GameObject label = Prefab("buildingLabel");
        Make("Text", Make("Panel", label.transform).transform, typeof(Text));
        // Ball prefabs, named like persistGO.dbSelected values such as dbZL1.
        Prefab("dbZL1", typeof(Collider));
        Prefab("dbZL2", typeof(Collider));
        Prefab("FireTornadoMobilesmaller");
        Prefab("FireRaySmall");
        var scouter = Prefab("scouterFighter", typeof(scouterCtrl2), typeof(AudioSource)).GetComponent<scouterCtrl2>();
        // The arrows and detector objects exist only as named children; enemyImage and lockBar2
        // are also wired to scouterCtrl2's fields.
        Children<Image>(scouter.gameObject, "2arrow1", "2arrow2", "2arrow3");
        Children<Transform>(scouter.gameObject, "dbzDetector2", "dectectorPanel2");
        scouter.dbzcatchImg = Children<Image>(scouter.gameObject, "enemyImage")[0];
        scouter.scrollLevelLock = Children<Scrollbar>(scouter.gameObject, "lockBar2")[0];
        foreach (string sprite in new[] { "sloading1", "1Sball", "2Sball" }) Sprite(sprite);

        // A root with a Camera child, kept out of the scene and handed to cameractrlmap as
        // ARCAMFAB in Map.
        arCamera = OutOfScene(Make("ARCamera", null));
        Make("Camera", arCamera.transform, typeof(Camera));
        arena = Arena();
        ringFireBall = OutOfScene(Make("kameFireBall", null, typeof(Rigidbody), typeof(Collider)));
        ringEnemyFireBall = OutOfScene(Make("enemyBlast", null, typeof(Rigidbody), typeof(Collider)));
        // With gravity off, the stub's Physics moves these balls only by their velocity, in a
        // straight line.
        ringFireBall.GetComponent<Rigidbody>().useGravity = ringEnemyFireBall.GetComponent<Rigidbody>().useGravity = false;
    }

    /// <summary>The fight prefab (playerStatsCtrl.fightGO): the player sees through Camera.</summary>
    static GameObject Arena()
    {
        // Everything the fireball script needs is wired here: the world, the camera it follows,
        // and the bars, which are children of the root rather than of the ball.
        GameObject root = OutOfScene(Make("FightArena", null, typeof(worldCtrl2)));
        worldCtrl2 world = root.GetComponent<worldCtrl2>();
        // Scale 0.5 gives the player a collider radius of 0.25 in the stub's physics.
        world.player = Place(Make("fightPlayer", root.transform, typeof(Animator), typeof(CharacterController), typeof(Collider)), 0, 0, 0, 0.5f).transform;
        world.AudioFireBeam = Make("beamSound", root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        world.AudioPowerUp = Make("powerUpSound", root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        // The enemy's fireball is a separate root, not a child of the arena.
        world.enemyFireBall = OutOfScene(Make("enemyFireBall", null, typeof(Rigidbody), typeof(Collider)));
        world.enemyFireBall.GetComponent<Rigidbody>().useGravity = false;
        Make("EnemyPanel", root.transform, typeof(Image));

        // At unit root scale and no rotation, the camera sits 0.1 above the root and the ball at
        // (0, 0, 0.4) from the root, with radius 0.05. The player at the root has radius 0.25, and
        // since 0.4 is more than 0.3, the two do not overlap at start.
        GameObject camera = Place(Make("Camera", root.transform, typeof(Camera)), 0, 0.1f, 0, 1);
        GameObject ball = Place(Make("GokuFireBall", camera.transform, typeof(fireBallCtrl), typeof(Rigidbody), typeof(Collider),
            typeof(TrailRenderer)), 0, -0.1f, 0.4f, 0.1f);
        ball.GetComponent<Rigidbody>().useGravity = false;
        fireBallCtrl fire = ball.GetComponent<fireBallCtrl>();
        fire.camera = camera.transform;
        fire.worldCtrl2 = world;
        fire.trailRender = ball.GetComponent<TrailRenderer>();
        // Children come back in name order, so redGlow is first and blueGlow second.
        ParticleSystem[] glows = Children<ParticleSystem>(ball, "redGlow", "blueGlow");
        fire.redGlow = glows[0];
        fire.blueGlow = glows[1];
        Scrollbar[] bars = Children<Scrollbar>(root, "powerBar", "verticalPowerBar");
        fire.scrollbar = bars[0];
        fire.Vscrollbar = bars[1];
        return root;
    }

    static void Map()
    {
        // userData gets its dbAccess from the same object, and its table name is set here.
        GameObject database = Make("database", null, typeof(dbAccess), typeof(userData));
        userData user = database.GetComponent<userData>();
        user.db = database.GetComponent<dbAccess>();
        user.tableName = "userdata";

        GameObject player = Make("player", null);
        // The player's hit sphere is its Hips child, 10 above the player, with radius 10 at scale
        // 20.
        Place(Make("mixamorig:Hips", player.transform, typeof(Collider)), 0, 10, 0, 20);
        GameObject compass = Make("compass", null);
        // The RectTransform component is added because the transform is cast to RectTransform when
        // cameractrlmap's loadScreen is filled below.
        GameObject loadScreen = Make("loadScreen", null, typeof(RectTransform), typeof(Image));
        Make("loadingSlider", null, typeof(Slider));
        Hidden(Make("TopMsgPanel", null));
        Make("fog", null);

        GameObject mapParent = Make("MapParent", null);
        // OnlineMaps and updatecoordinates share this object, because updatecoordinates finds the
        // map with GetComponent.
        GameObject map = Make("Map", mapParent.transform, typeof(OnlineMaps), typeof(updatecoordinates));
        // Two buildings stand at x -150 and 150, 100 ahead. One carries a name as meta info and
        // the other a height.
        Building(mapParent, "building1", -150, new OnlineMapsBuildingMetaInfo { title = "name", info = "Capsule Corporation" });
        Building(mapParent, "building2", 150, new OnlineMapsBuildingMetaInfo { title = "height", info = "20" });
        // The two balls on the map carry the dbZL tag and the radar carries dbZ; all three have
        // radius 10.
        Place(Make("dbZL1a", mapParent.transform, typeof(Collider)), -60, 0, -100, 20).tag = "dbZL";
        Place(Make("dbZL2b", mapParent.transform, typeof(Collider)), 60, 0, -100, 20).tag = "dbZL";
        Place(Make("dragonRadar", mapParent.transform, typeof(Collider)), 0, 0, 250, 20).tag = "dbZ";

        Make("alertText", null, typeof(Text));
        Hidden(Make("usernamePanel", null));
        Make("usernameIOtext", null, typeof(Text));
        // The header text sits at MainPanel/Header/Text.
        GameObject mainPanel = Make("MainPanel", null, typeof(Animator));
        Make("Text", Make("Header", mainPanel.transform).transform, typeof(Text));
        Hidden(Make("settingsPanel", null));
        Hidden(Make("tipsPanel", null));

        // The scouter panel starts hidden along with its parent. Its arrows and detectors are
        // named children, and only the lock bar and ball image are wired to fields.
        GameObject scouterParent = Hidden(Make("scouterParent", null));
        scouterCtrl scouter = Make("scoutPanel", scouterParent.transform, typeof(scouterCtrl), typeof(AudioSource)).GetComponent<scouterCtrl>();
        Children<Image>(scouter.gameObject, "arrow1", "arrow2", "arrow3");
        Children<Transform>(scouter.gameObject, "dbzDetector", "dectectorPanel");
        scouter.scrollLevelLock = Children<Scrollbar>(scouter.gameObject, "lockBar")[0];
        scouter.dbzcatchImg = Children<Image>(scouter.gameObject, "ballImage")[0];

        // The stats panels start hidden; their texts and bars exist only as named children.
        GameObject goku = Hidden(Make("gokuStatsPanel", null, typeof(gokuStats)));
        Children<Text>(goku, "gokuStatsName", "gokuStatsLevelText", "gokuspecialPowerText", "gokuwinnerRewardText", "gokulooserPenaltyText");
        Children<Scrollbar>(goku, "gokuStatsHPBar", "gokuStatsKamBar");
        Hidden(Make("bulmaStatsPanel", null, typeof(bulmaStats)));
        GameObject stats = Hidden(Make("playerStatsPanel", null, typeof(playerStatsCtrl)));
        // Needs Prefabs to have run first, otherwise fightGO is null.
        stats.GetComponent<playerStatsCtrl>().fightGO = arena;
        Children<Text>(stats, "playerStatsWinsText", "StatsPlayerName", "playerStatsLevelText", "specialPowerText", "winnerRewardText", "looserPenaltyText");
        Children<Scrollbar>(stats, "playerStatsWinsBar");

        GameObject info = Hidden(Make("DBZInfoPanel", null, typeof(RectTransform), typeof(DBZInfoPanelCtrl)));
        DBZInfoPanelCtrl infoCtrl = info.GetComponent<DBZInfoPanelCtrl>();
        // dbzImage1 to dbzImage7 are assigned in order to dbz1 to dbz7.
        Image[] balls = Children<Image>(info, Enumerable.Range(1, 7).Select(i => "dbzImage" + i).ToArray());
        (infoCtrl.dbz1, infoCtrl.dbz2, infoCtrl.dbz3, infoCtrl.dbz4, infoCtrl.dbz5, infoCtrl.dbz6, infoCtrl.dbz7) =
            (balls[0], balls[1], balls[2], balls[3], balls[4], balls[5], balls[6]);

        GameObject grid = Make("ballGrid", null, typeof(RectTransform), typeof(GridLayoutGroup), typeof(DynamicGrid));
        ((RectTransform)grid.transform).rect = new Rect(300, 600);
        GridLayoutGroup layout = grid.GetComponent<GridLayoutGroup>();
        layout.padding = new RectOffset { left = 10, right = 10, top = 10, bottom = 10 };
        layout.spacing = new Vector2(10, 10);
        grid.GetComponent<DynamicGrid>().col = 3;
        grid.GetComponent<DynamicGrid>().row = 3;

        // MainCamera sits 200 up and 400 back, looking at (0, 50, 0). Host's tap by name projects
        // objects through this camera.
        GameObject mainCamera = Place(Make("MainCamera", null, typeof(Camera), typeof(cameractrlmap)), 0, 200, -400, 1);
        mainCamera.transform.LookAt(new Vector3(0, 50, 0));
        // cameractrlmap gets its references here, including the shared user data, the map and the
        // AR camera from Prefabs. The skyboxes are blank named materials.
        cameractrlmap control = mainCamera.GetComponent<cameractrlmap>();
        control.player = player.transform;
        control.compass = compass.transform;
        control.userData = user;
        control.loadScreen = (RectTransform)loadScreen.transform;
        control.ol = map.GetComponent<OnlineMaps>();
        control.ARCAMFAB = arCamera;
        control.daySB = new Material { name = "daySkybox" };
        control.nightSB = new Material { name = "nightSkybox" };
    }

    static void Building(GameObject mapParent, string name, float x, OnlineMapsBuildingMetaInfo meta)
    {
        // Each building is a collider sphere of radius 20 at z 100 with one meta entry.
        GameObject building = Place(Make(name, mapParent.transform, typeof(OnlineMapsBuildingBuiltIn), typeof(Collider)), x, 0, 100, 40);
        building.GetComponent<OnlineMapsBuildingBuiltIn>().metaInfo = new[] { meta };
    }

    static void Test()
    {
        Make("Main Camera", null, typeof(Camera), typeof(flappyBirdCamera));
        // The test ring uses the two fireballs that Prefabs built; its player and enemy share the
        // origin at scale 3, a radius of 1.5 each.
        worldCtrl ring = Make("ring", null, typeof(worldCtrl)).GetComponent<worldCtrl>();
        ring.player = Place(Make("testPlayer", null, typeof(Animator), typeof(CharacterController), typeof(Collider)), 0, 0, 0, 3).transform;
        ring.enemy = Place(Make("testEnemy", null, typeof(Animator), typeof(OpponentRandomMovement), typeof(Collider)), 0, 0, 0, 3).transform;
        ring.playerFireBall = ringFireBall;
        ring.enemyFireBall = ringEnemyFireBall;

        // The image target sits 500 ahead; track ImageTarget found, or any other word, drives its
        // TrackableBehaviour.
        GameObject target = Place(Make("ImageTarget", null, typeof(TrackableBehaviour), typeof(WireframeTrackableEventHandler)), 0, 0, 500, 1);
        target.GetComponent<TrackableBehaviour>().TrackableName = "ImageTarget";
        GameObject model = Make("model", target.transform, typeof(Renderer), typeof(Collider), typeof(WireframeBehaviour));
        // The model starts with its renderer, collider and wireframe disabled. A disabled collider
        // is ignored by the stub's physics and raycasts.
        model.GetComponent<Renderer>().enabled = model.GetComponent<Collider>().enabled = model.GetComponent<WireframeBehaviour>().enabled = false;

        // Its axis is Horizontal, which Host's axis Horizontal command reads back; an axis never
        // set reads 0 in the stub.
        Make("axisScrollbar", null, typeof(InputAxisScrollbar)).GetComponent<InputAxisScrollbar>().axis = "Horizontal";
        Make("tempTest", null, typeof(tempTest));
    }
}
