/*
 * Builds the menu and race scenes from plain objects and registers them with Host, along with the
 * ground layer and the coin packs of the store listing. Each pack is priced at its amount over
 * 5000, so 30000 coins cost 6 USD. Make, Label, Mesh, Box and Loading are the small builders both
 * scenes use. BuildMenu wires the garage, colour cubes, category tiles, combo, shop and loading
 * panel. BuildRace wires the game manager with hidden car prefabs from BuildCar, plus the cameras,
 * touch controls, HUD, pause and finish panels and track objects; it serves every level, so all
 * three tracks are alike.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part: the scenes "menuV2" and "pist_01" to "pist_03", built from the game's classes
/// and wired as the scene files would be, with blank textures and materials for art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register adds this many race scenes, pist_01 to pist_03; no pist_04 is registered, and
    /// staticLimits.isValidNext asks for the scene after the active level.
    /// </summary>
    public const int Levels = 3;
    /// <summary>
    /// The gas box on the left layouts (side 1 in BuildRace) sits at this position, and Program
    /// puts its touch here, so change both together.
    /// </summary>
    public static readonly Vector2 GasPedal = new Vector2(300, 0);
    /// <summary>
    /// The order of Cars sets each car's stats in BuildMenu through its index. Each ID also needs
    /// an entry in prcstt, whose dictionary throws KeyNotFoundException for a missing key.
    /// </summary>
    static readonly string[] Cars = { "bmw", "coupe" };

    public static void Register()
    {
        // If menuV2 can already be loaded, Register has run before, so a second call returns
        // without adding scenes or store products twice.
        if (Application.CanStreamedLevelBeLoaded("menuV2")) return;
        Host.RegisterScene("menuV2", BuildMenu);
        for (int level = 1; level <= Levels; level++)
            Host.RegisterScene("pist_" + level.ToString("00"), BuildRace);
        // Layer 8 is the ground's layer; BuildRace puts the ground box on it.
        LayerMask.layers["ground"] = 8;
        // The store listing: coins by SKU, "coin_" and the amount.
        foreach (int coins in new[] { 5000, 12000, 30000, 70000, 150000 })
            AndroidInAppPurchaseManager.Client.Inventory.Products.Add(new GoogleProductTemplate
            { SKU = "coin_" + coins, Price = coins / 5000f, PriceCurrencyCode = "USD", Description = coins + " DP" });
    }

    /// <summary>
    /// Creates a named, tagged object, parents it when a parent is given, and deactivates it only
    /// after parenting. Every other builder goes through it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        if (!active) go.SetActive(false);
        return go;
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Make(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static TextMesh Mesh(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<TextMesh>();
    }

    static Collider Box(string name, GameObject parent, string tag, Vector3 position, Vector3 size)
    {
        // The position is local: relative to the parent when one is given, and world coordinates
        // for the top-level track boxes.
        Collider box = Make(name, parent, true, tag).AddComponent<Collider>();
        box.transform.localPosition = position;
        box.size = size;
        return box;
    }

    static LoadingScript Loading(params GameObject[] closeList)
    {
        // Each scene gets one Panel_Loading whose inner panel starts hidden. The menu passes its
        // main panel, categories and shop window; the race passes its buttons and controls.
        LoadingScript loading = Make("Panel_Loading").AddComponent<LoadingScript>();
        loading.panel = Make("loading", loading.gameObject, false);
        loading.procces = Make("progress", loading.panel).AddComponent<UISlider>();
        loading.closeList.AddRange(closeList);
        return loading;
    }

    static void BuildMenu()
    {
        GameObject mainPanel = Make("mainPanel");
        // A single price label is given to every GarageCar, so all cars write to the same object.
        UILabel price = Label("dpLabel", mainPanel);
        mainPanel.AddComponent<colorSelButton>().click_color = new Color32(255, 255, 255, 255);
        Make("feedback", mainPanel).AddComponent<feedbackButton>();
        Make("fps", mainPanel).AddComponent<UILabel>().gameObject.AddComponent<fpsRead>();

        colorCubeParent colors = Make("colors").AddComponent<colorCubeParent>();
        // Cube i gets palette[i] and index i, and every car's default colour is palette[0].
        Color32[] palette = { new Color32(200, 30, 30, 255), new Color32(30, 30, 200, 255), new Color32(240, 240, 240, 255), new Color32(20, 20, 20, 255) };
        for (int i = 0; i != palette.Length; i++)
        {
            colorCube cube = Make("cube" + i, colors.gameObject).AddComponent<colorCube>();
            cube.index = i;
            cube.color = palette[i];
            cube.mainPanel = mainPanel;
            colors.colorBoxes.Add(cube.gameObject);
        }

        garageCarSelect garage = Make("garage").AddComponent<garageCarSelect>();
        carInfo info = Make("carInfo", garage.gameObject).AddComponent<carInfo>();
        info.driftMsh = Mesh("drift", info.gameObject);
        info.speedMsh = Mesh("speed", info.gameObject);
        info.controlMsh = Mesh("control", info.gameObject);
        for (int i = 0; i != Cars.Length; i++)
        {
            // Only the car whose ID equals MyPrefab.getActiveCar() starts active; since the IDs
            // differ, at most one is shown.
            GarageCar car = Make(Cars[i], garage.gameObject, Cars[i] == MyPrefab.getActiveCar()).AddComponent<GarageCar>();
            car.CAR_ID = Cars[i];
            car.std_body = new Material();
            // Stats grow with the index: bmw gets engine 60, drift 55 and control 70, while coupe
            // gets 75, 75 and 75.
            car.engine = 60 + 15 * i;
            car.drift = 55 + 20 * i;
            car.control = 70 + 5 * i;
            car.dpLabel = price;
            car._carInfo = info;
            car.colorIndex = 0;
            car.defaultColor = palette[0];
            garage.cars.Add(car);
        }

        garage.categoriPanel = Make("categories");
        string[] names = { "ROOKIE", "AMATEUR", "PRO", "MASTER" };
        for (int i = 0; i != names.Length; i++)
        {
            categoriItem tile = Make("categori" + i, garage.categoriPanel).AddComponent<categoriItem>();
            tile.garage = garage;
            tile.categoriIndex = i;
            // Star limits are 3 × index, so ROOKIE to MASTER need 0, 3, 6 and 9 stars; only tile
            // 0's lock starts hidden.
            tile.categoriLimit = 3 * i;
            tile.lockItem = Make("lock", tile.gameObject, i != 0);
            tile.unlockItem = Make("unlock", tile.gameObject);
            tile.lbLimitStar = Label("limitStar", tile.gameObject);
            tile.timeLimit = Label("time", tile.gameObject);
            tile.dpLimit = Label("dp", tile.gameObject);
            tile.crashLimit = Label("crash", tile.gameObject);
        }
        categoriCombo combo = Make("categoriCombo", mainPanel).AddComponent<categoriCombo>();
        combo.categoriNames.AddRange(names);
        combo.lb = Label("label", combo.gameObject);

        BillingMgn shop = Make("shop").AddComponent<BillingMgn>();
        shop.shopWindow = Make("shopWindow", shop.gameObject);
        shop._GRID1 = Make("grid1", shop.shopWindow);
        shop._GRID1.AddComponent<UIGrid>();
        shop._GRID2 = Make("grid2", shop.shopWindow);
        shop._GRID2.AddComponent<UIGrid>();
        shop.waitPanel = Make("waitPanel", shop.gameObject, false);
        // The shop item template sits under an inactive prefabs object, so the template itself
        // stays out of view.
        shop.ShopItem = Make("shopItem", Make("prefabs", shop.gameObject, false));
        shopItem item = shop.ShopItem.AddComponent<shopItem>();
        item.monyTexture = Make("money", shop.ShopItem).AddComponent<UITexture>();
        item.price = Label("price", shop.ShopItem);
        item.dp = Label("dp", shop.ShopItem);
        for (int i = 0; i != 4; i++) shop.moneys.Add(new Texture2D(1, 1));

        Loading(mainPanel, garage.categoriPanel, shop.shopWindow);
    }

    static GameObject BuildCar(string id, GameObject parent)
    {
        // Each car is tagged "car" and has a 2 × 1.4 × 4.5 collider; it starts with no torque and
        // a brake torque of 3000.
        GameObject car = Make(id, parent, true, "car");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>().size = new Vector3(2, 1.4f, 4.5f);
        BaseCarV2 body = car.AddComponent<BaseCarV2>();
        body.PREFAB_ID = id;
        body.Torque = 0;
        body.brakeTorque = 3000;
        body.COM = Make("COM", car).transform;
        // The centre of mass sits 0.3 below and 0.1 ahead of the car's origin; massGearUp is a
        // second offset, 0.4 behind.
        body.COM.localPosition = new Vector3(0, -0.3f, 0.1f);
        body.massGearUp = new Vector3(0, -0.3f, -0.4f);
        body.stop = Make("stop", car);
        body.stopMat = new Material();
        body.GearSystem = new BaseCarV2.gearSystem { gearUpDelay = 0.5f, gearUpSound = car.AddComponent<AudioSource>(), _gearData = new List<BaseCarV2.gearSystem.gearData>() };
        // Four gears with limits 40, 80, 120 and 160; their torque is 900 − 150 × index, so 900,
        // 750, 600 and 450.
        float[] limits = { 40, 80, 120, 160 };
        for (int i = 0; i != limits.Length; i++)
            body.GearSystem._gearData.Add(new BaseCarV2.gearSystem.gearData { speedLimit = limits[i], tourq = 900 - 150 * i });

        driftCount drift = car.AddComponent<driftCount>();
        body._driftCount = drift;
        car.AddComponent<Car_Play>().inCarCamera = Make("inCarCamera", car);
        car.AddComponent<WheelErrorDedect>();
        carSoundV2 sound = car.AddComponent<carSoundV2>();
        // The engine event is named after the car (engine_bmw or engine_coupe), and
        // gearSoundColors has one entry per gear.
        sound.eventName = "engine_" + id;
        sound.car = body;
        sound.rpm_color = 10;
        sound.drift_color = 100;
        sound.min_rpm = 800;
        sound.gearSoundColors.AddRange(new[] { 0, 300, 500, 700 });

        var wheels = new List<WheelCollider>();
        string[] names = { "FL", "FR", "RL", "RR" };
        for (int i = 0; i != names.Length; i++)
        {
            GameObject w = Make("wheel" + names[i], car);
            // Even indices go left (x −0.8) and odd ones right (x 0.8); the first two go front (z
            // 1.3) and the last two rear (z −1.3). RR therefore sits at (0.8, 0, −1.3).
            w.transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.3f : -1.3f);
            WheelCollider collider = w.AddComponent<WheelCollider>();
            wheels.Add(collider);
            StiffnessControl stiff = w.AddComponent<StiffnessControl>();
            stiff.StiffMin = 0.6f; stiff.StiffMax = 1.2f; stiff.StiffFactor = 1.5f;
            stiff.AsymMin = 0.5f; stiff.AsymMax = 0.9f; stiff.AsymFactor = 1f;
            WheelRimControl rim = Make("rim", w).AddComponent<WheelRimControl>();
            rim.inWheel = Make("inWheel", rim.gameObject).transform;
            rim.balata = Make("balata", rim.gameObject).transform;
            rim.rimObj = Make("rimMesh", rim.gameObject);
            rim.rimObj.AddComponent<Renderer>();
            rim.wheelBody = Make("tyre", rim.gameObject);
            rim.wheelBody.AddComponent<Renderer>();
            rim.spinOn = new Material();
            rim.spinOff = new Material();
            WheelV2 wheel = w.AddComponent<WheelV2>();
            wheel._wheelCollider = collider;
            wheel.rW = rim;
            // The cast uses the loop index, so WheelType values 0 to 3 must follow the order FL,
            // FR, RL, RR.
            wheel.wheelType = (WheelV2.WheelType)i;
        }
        // The WheelV2 parts are reached through the colliders in the same order, so body.RR is the
        // rear right wheel, whose torque Program prints.
        body.FL = wheels[0].GetComponent<WheelV2>();
        body.FR = wheels[1].GetComponent<WheelV2>();
        body.RL = wheels[2].GetComponent<WheelV2>();
        body.RR = wheels[3].GetComponent<WheelV2>();
        // Program.Drive walks driftCount.wheels to set rpm and slip; the engine sound gets the
        // same four colliders.
        drift.wheels = wheels.ToArray();
        sound.WW.AddRange(wheels);
        return car;
    }

    static void BuildRace()
    {
        GameManager manager = Make("GAME_MANAGER").AddComponent<GameManager>();
        GameObject prefabs = Make("prefabs", manager.gameObject, false);
        // Both car prefabs are built under an inactive object, so the prefabs themselves stay
        // inactive.
        foreach (string id in Cars) manager.carPrefabs.Add(BuildCar(id, prefabs));
        manager.createPoint = Make("createPoint");
        manager.createPoint.transform.localPosition = new Vector3(0, 0.5f, -20);
        // The ground is a 400 × 400 box, 0.2 thick, at the origin, on the layer set in Register.
        Box("ground", null, "Untagged", Vector3.zero, new Vector3(400, 0.2f, 400)).gameObject.layer = LayerMask.layers["ground"];
        Make("static").AddComponent<batchingUtl>();
        Make("arrow").AddComponent<arrowEffect>();

        camKit kit = Make("CAMKIT").AddComponent<camKit>();
        kit.outCam = Make("outCam", kit.gameObject);
        GameObject cam = Make("mainCamera", kit.outCam);
        // ~(1 << ui) clears only the UI bit, so the main camera renders every layer but UI, while
        // uiCamera renders UI alone.
        cam.AddComponent<Camera>().cullingMask = ~(1 << LayerMask.layers["UI"]);
        kit.mainCam = cam.AddComponent<SmoothFollow>();
        kit.mainCam.enSmartCam = true;
        cam.AddComponent<PinchZoom>();
        cam.AddComponent<AmplifyColorEffect>();
        cam.AddComponent<camEfectTestCode>();

        carView view = Make("uiPanel").AddComponent<carView>();
        view.driftLB = Label("drift", view.gameObject, "0");
        view.raceTime = Label("time", view.gameObject, "0:00");
        view.comboLB = Label("combo", view.gameObject);
        view.comboBar = Make("comboBar", view.gameObject).AddComponent<UIProgressBar>();
        view.speedLB = Label("speed", view.gameObject, "000");
        view.gearLB = Label("gear", view.gameObject, "1");
        view.crashCount = Label("crash", view.gameObject, "0");
        view.timeTargetLB = Label("timeTarget", view.gameObject);
        view.dpTargetLB = Label("dpTarget", view.gameObject);
        view.crashTargetLB = Label("crashTarget", view.gameObject);
        view.restartButton = Make("restart", view.gameObject, false);
        view.tutorialPanel = Make("tutorial", view.gameObject, false);
        TutorialView tutorial = view.tutorialPanel.AddComponent<TutorialView>();
        tutorial.gifView = Make("gif", view.tutorialPanel).AddComponent<UITexture>();
        for (int i = 0; i != 3; i++) tutorial.frames.Add(new Texture2D(1, 1));
        tutorial.frameRate = 20;
        Make("fps", view.gameObject).AddComponent<UILabel>().gameObject.AddComponent<fpsRead>();

        // The touch controls, seen by the UI camera far above the track: one unit a pixel.
        int ui = LayerMask.layers["UI"];
        Camera uiCamera = Make("uiCamera").AddComponent<Camera>();
        uiCamera.cullingMask = 1 << ui;
        uiCamera.transform.localPosition = new Vector3(0, 1000, 0);
        GameObject controls = Make("controls");
        // The controls share the UI camera's position, and each box sits at local z 10 from there.
        controls.transform.localPosition = uiCamera.transform.localPosition;
        controls.layer = ui;
        controls.AddComponent<direksiyon_v1>();
        controlSetting layouts = controls.AddComponent<controlSetting>();
        var pads = new List<GameObject>();
        foreach (string layout in new[] { "touch_left", "touch_right", "gyro_left", "gyro_right" })
        {
            GameObject pad = Make(layout, controls);
            pads.Add(pad);
            // side is 1 for left layouts and −1 for right ones. touch_left puts gas at x 300,
            // brake at 200, steer left at −300 and right at −200; touch_right mirrors these.
            float side = layout.EndsWith("left") ? 1 : -1;
            Box("gaz", pad, "gaz", new Vector3(side * GasPedal.x, GasPedal.y, 10), new Vector3(80, 80, 1));
            Box("fren", pad, "fren", new Vector3(side * 200, 0, 10), new Vector3(80, 80, 1));
            // Gyro layouts get only gas and brake; the steering boxes go on the touch layouts
            // alone.
            if (layout.StartsWith("gyro")) continue;
            Box("left", pad, "left", new Vector3(-side * 300, 0, 10), new Vector3(80, 80, 1));
            Box("right", pad, "right", new Vector3(-side * 200, 0, 10), new Vector3(80, 80, 1));
        }
        // pads follows the order of the layout names, so indices 0 to 3 are touch_left,
        // touch_right, gyro_left and gyro_right.
        layouts.touch_left = pads[0];
        layouts.touch_right = pads[1];
        layouts.gyro_left = pads[2];
        layouts.gyro_right = pads[3];
        GameObject buttons = Make("buttons");
        GameObject viewButtons = Make("viewButtons");

        camSettingPanel camSetting = Make("camSetting").AddComponent<camSettingPanel>();
        camSetting.panel = Make("panel", camSetting.gameObject, false);
        camSetting.styleSelect = Make("style", camSetting.panel).AddComponent<UIPopupList>();
        camSetting.styleSelect.items.AddRange(new[] { "FOLLOW", "SMART" });
        camSetting.zoomSlider = Make("zoom", camSetting.panel).AddComponent<UISlider>();
        camSetting.angleSlider = Make("angle", camSetting.panel).AddComponent<UISlider>();
        camSetting.camButton = Make("camButton", buttons);
        camSetting.controlPanel = controls;
        camSetting.viewPanel = viewButtons;

        pausePanel pause = Make("pause").AddComponent<pausePanel>();
        pause.panel = Make("panel", pause.gameObject, false);

        finish end = Make("finish").AddComponent<finish>();
        // The finish panel starts hidden, and so do its finish label, timeout and next button.
        end.ParentPanel = Make("panel", end.gameObject, false);
        end.your_time = Label("yourTime", end.ParentPanel);
        end.your_dp = Label("yourDp", end.ParentPanel);
        end.your_crash = Label("yourCrash", end.ParentPanel);
        end.target_time = Label("targetTime", end.ParentPanel);
        end.target_dp = Label("targetDp", end.ParentPanel);
        end.target_crash = Label("targetCrash", end.ParentPanel);
        end.ControlPanel = controls;
        end.ViewPanel = viewButtons;
        end.buttonsPanel = buttons;
        end.finishLB = Make("finishLabel", end.ParentPanel, false);
        end.timeout = Make("timeout", end.ParentPanel, false);
        end.nextButton = Make("next", end.ParentPanel, false);
        end.time_sprite = Make("timeSprite", end.ParentPanel).AddComponent<UISprite>();
        end.dp_sprite = Make("dpSprite", end.ParentPanel).AddComponent<UISprite>();
        end.crh_sprite = Make("crashSprite", end.ParentPanel).AddComponent<UISprite>();
        end.ok_sprite = "ok";
        end.err_sprite = "err";
        end.garageDP = Label("garageDP", end.ParentPanel).gameObject;
        // The three stars start hidden. Each one's tweens scale it from 3 to 1 and move it from
        // (0, 200, 0) to x −100, 0 or 100, over 0.3 seconds.
        for (int i = 0; i != 3; i++)
        {
            GameObject star = Make("star" + i, end.ParentPanel, false);
            TweenScale scale = star.AddComponent<TweenScale>();
            scale.from = new Vector3(3, 3, 3);
            scale.to = Vector3.one;
            scale.duration = 0.3f;
            TweenPosition move = star.AddComponent<TweenPosition>();
            move.from = new Vector3(0, 200, 0);
            move.to = new Vector3(-100 + 100 * i, 0, 0);
            move.duration = 0.3f;
            end.starList.Add(star);
        }

        Loading(buttons, controls);
        GameObject music = Make("music");
        music.AddComponent<AudioSource>();
        music.AddComponent<gameplaysound>().music = music.GetComponent<AudioSource>();

        // The track runs along z: start line at −10, a drift zone 20 deep centred at 20, the probe
        // box at x 5, z 40, and the finish line at 80. createPoint, at z −20, lies before the
        // start.
        Box("start", null, "start", new Vector3(0, 0.5f, -10), new Vector3(20, 4, 1));
        Box("probe", null, "probe", new Vector3(5, 0.5f, 40), new Vector3(1, 1, 1));
        Box("finishLine", null, "finish", new Vector3(0, 0.5f, 80), new Vector3(20, 4, 1));
        driftProbe zone = Box("driftZone", null, "Untagged", new Vector3(0, 0.5f, 20), new Vector3(20, 4, 20)).gameObject.AddComponent<driftProbe>();
        zone.gameObject.AddComponent<Renderer>();
        zone.focus = new Material();
        zone.norm = new Material();
        zone.textPoint = Mesh("points", zone.gameObject);
        zone.endObj = Make("end", zone.gameObject);
        // The door is a box at the zone's local z 10, so its world z is 30, the zone's far edge;
        // its driftDoor hides it on onOpen.
        zone.door = Box("door", zone.gameObject, "Untagged", new Vector3(0, 0, 10), new Vector3(20, 4, 1)).gameObject;
        zone.door.AddComponent<driftDoor>();
    }
}
