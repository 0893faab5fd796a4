/*
 * Plays the garage menu, the race scene and the finish screen end to end through the base class's
 * scene loading and frame running. Each test saves preferences or sets input first, then loads a
 * scene, drives the car or sends UI messages, and asserts on labels, physics values and saved
 * data. The base constructor wipes preferences, input, the platform and the level before each
 * test, so a test sets only what it changes. Time passes through Host.Run or Program.Drive, so
 * every timed behaviour is checked after an explicit run of so many seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, from the class the engine calls.</summary>
public class JobTests : Play
{
    /// <summary>
    /// Height of the colour cube with the given index; in these tests the marked cube sits at 0.02
    /// and the others at 0.048, which is how the colour tests tell which one is selected.
    /// </summary>
    static float CubeY(int index) { return GameObject.Find("cube" + index).transform.localPosition.y; }

    [Fact]
    public void GarageShowsTheSavedColourPriceAndFigures()
    {
        // The value under bmwXLC is the selected cube index, as the click test below shows with
        // cube1 saving 1; index 2 is why the third height in the array below is the low one.
        PlayerPrefs.SetInt("bmwR", 10);
        PlayerPrefs.SetInt("bmwG", 20);
        PlayerPrefs.SetInt("bmwB", 30);
        PlayerPrefs.SetInt("bmwXLC", 2);
        Load("menuV2");
        GarageCar car = Find<GarageCar>("bmw");
        Assert.Equal((Color)new Color32(10, 20, 30, 255), car.std_body.GetColor("_Color"));
        Assert.Equal(new[] { 0.048f, 0.048f, 0.02f, 0.048f }, Enumerable.Range(0, 4).Select(CubeY));
        Assert.Equal("0", car.dpLabel.text);
        Assert.Equal("DRIFT  %55", car._carInfo.driftMsh.text);
        Assert.Equal("SPEED  %60", car._carInfo.speedMsh.text);
    }

    [Fact]
    public void ColourPickPaintsAndSavesTheActiveCarOnlyWhileTheMainPanelShows()
    {
        Load("menuV2");
        Material body = Find<GarageCar>("bmw").std_body;
        // No preferences are set first, so the painted body, the saved index 1 and the lowered
        // cube1 come from the click alone.
        GameObject.Find("cube1").SendMessage("OnMouseDown");
        Assert.Equal((Color)Find<colorCube>("cube1").color, body.GetColor("_Color"));
        Assert.Equal(1, PlayerPrefs.GetInt("bmwXLC", -1));
        Assert.Equal(new[] { 0.048f, 0.02f, 0.048f, 0.048f }, Enumerable.Range(0, 4).Select(CubeY));

        // A click on the main panel sets the body back to white and the saved index to 0, the
        // state the next step starts from.
        GameObject.Find("mainPanel").SendMessage("OnClick");
        Assert.Equal(Color.white, body.GetColor("_Color"));
        Assert.Equal(0, PlayerPrefs.GetInt("bmwXLC", -1));

        // With the panel hidden, a cube click changes nothing: the body stays white and cube3
        // keeps the raised 0.048 height.
        GameObject.Find("mainPanel").SetActive(false);
        GameObject.Find("cube3").SendMessage("OnMouseDown");
        Assert.Equal(Color.white, body.GetColor("_Color"));
        Assert.Equal(0.048f, CubeY(3));
    }

    [Fact]
    public void CategoryTilesLockByStarsAndAnOpenTileIsChosen()
    {
        // Three stars unlock the first tile but not the second, which asks for 6; the second
        // tile's limits are shown even while it is locked.
        MyPrefab.addStars(3);
        Load("menuV2");
        categoriItem open = Find<categoriItem>("categori1"), locked = Find<categoriItem>("categori2");
        Assert.True(open.unlockItem.activeSelf);
        Assert.True(locked.lockItem.activeSelf);
        Assert.Equal("6", locked.lbLimitStar.text);
        Assert.Equal(new[] { "75:00", "3000", "1" }, new[] { locked.timeLimit.text, locked.dpLimit.text, locked.crashLimit.text });

        // Choosing the open tile closes the categories window and sets index 1, whose targets are
        // 65:00, 2000 drift points and 2 crashes rather than the locked tile's.
        open.SendMessage("OnClick");
        Assert.Null(GameObject.Find("categories"));
        Assert.Equal(1, MyPrefab.getCategorieIndex());
        Assert.Equal("AMATEUR", Find<categoriCombo>("categoriCombo").lb.text);
        carView.raceData targets = MyPrefab.GetTargets();
        Assert.Equal(("65:00", 2000, 2), (targets.time, targets.dp, targets.crash));
    }

    [Fact]
    public void ShopListsTheProductsAndAnUnpaidPurchaseAddsNothing()
    {
        Load("menuV2");
        // The grids are read after a further 0.1 s run: four products in the first and one in the
        // second.
        Host.Run(0.1f);
        Transform grid1 = GameObject.Find("grid1").transform, grid2 = GameObject.Find("grid2").transform;
        Assert.Equal((4, 1), (grid1.childCount, grid2.childCount));
        shopItem first = grid1.GetChild(0).GetComponent<shopItem>();
        Assert.Equal(("coin_5000", "1USD", "5000 DP"), (first.SKU, first.price.text, first.dp.text));

        // With the client's paid flag false, the click shows the wait panel and hides the shop
        // window, and after 0.1 s the wait panel closes with the balance still at the starting
        // 45000.
        first.SendMessage("OnClick");
        BillingMgn shop = Find<BillingMgn>("shop");
        Assert.True(shop.waitPanel.activeSelf);
        Assert.False(shop.shopWindow.activeSelf);
        Host.Run(0.1f);
        Assert.False(shop.waitPanel.activeSelf);
        Assert.Equal(45000, MyPrefab.getCoin());
    }

    [Fact]
    public void RaceSetUpSpawnsTheCarAndRestoresCameraAndControls()
    {
        // Zoom 1 and control style 1 are saved before loading, and the race starts with the camera
        // at distance 6.5 and only the right-hand touch control present.
        PlayerPrefs.SetFloat("zoom", 1f);
        MyPrefab.setControlStyle(1);
        Load("pist_01");
        GameObject car = Car;
        Assert.Equal(new Vector3(0, 0.5f, -20), car.transform.position);
        SmoothFollow follow = Find<SmoothFollow>("mainCamera");
        Assert.Same(car.transform, follow.target);
        Assert.Equal(6.5f, follow.distance);
        camSettingPanel settings = Find<camSettingPanel>("camSetting");
        Assert.Equal("FOLLOW", settings.styleSelect.value);
        Assert.False(Find<camKit>("CAMKIT").EnSmartCam);
        Assert.Equal(new[] { "touch_right" }, new[] { "touch_left", "touch_right", "gyro_left", "gyro_right" }.Where(n => GameObject.Find(n) != null));
        Assert.True(Find<gameplaysound>("GamePlaySound").music.isPlaying);

        // Opening the settings hides the camera button; SMART mode, zoom 0 and angle 1 are checked
        // after close, giving the smart camera, distance 4 and height 6.5.
        settings.open();
        Assert.True(settings.panel.activeSelf);
        Assert.False(settings.camButton.activeSelf);
        settings.ComboChange("SMART");
        settings.ZoomChange(0f);
        settings.AngleChange(1f);
        settings.close();
        Assert.True(Find<camKit>("CAMKIT").EnSmartCam);
        Assert.Equal((4f, 6.5f), (follow.distance, follow.height));
        Assert.False(settings.panel.activeSelf);

        // A camera whose target is set in the inspector, with onstart left off, follows it too.
        SmoothFollow inspectorSet = new GameObject("camera2").AddComponent<SmoothFollow>();
        // With the car spawned at z -20, a camera set up this way ends at z -30 after 0.1 s, to
        // two decimals.
        inspectorSet.target = car.transform;
        Host.Run(0.1f);
        Assert.Equal(-30f, inspectorSet.transform.position.z, 2);
    }

    [Fact]
    public void KeyboardOnDesktopDrivesBrakesSteersAndDrifts()
    {
        Load("pist_01");
        // A desktop platform is set after loading so the car reads the keyboard axes; the base
        // constructor sets Android again for the next test.
        Application.platform = RuntimePlatform.LinuxPlayer;
        BaseCarV2 car = Car.GetComponent<BaseCarV2>();
        Input.axes["Vertical"] = 1;
        Input.axes["Horizontal"] = 0.5f;
        // Full throttle and half steer give 900 torque on the rear wheel and a 27.5 degree front
        // steer, and the speed label shows 20 as three digits.
        Program.Drive(Car, 20, 0, 0.1f);
        Assert.Equal(900f, car.RR._wheelCollider.motorTorque);
        Assert.Equal(27.5f, car.FL._wheelCollider.steerAngle);
        Assert.False(car.stop.activeSelf);
        Assert.Equal("020", Hud.speedLB.text);

        // Holding X brakes: motor torque drops to 0 and brake torque is 3000.
        Input.keys.Add(KeyCode.X);
        Host.Run(0.1f);
        Assert.Equal((0f, 3000f), (car.FR._wheelCollider.motorTorque, car.FR._wheelCollider.brakeTorque));

        // Releasing the throttle with X still held lights the stop lamp at intensity 3.
        Input.axes["Vertical"] = 0;
        Host.Run(0.1f);
        Assert.True(car.stop.activeSelf);
        Assert.Equal(3f, car.stopMat.GetFloat("_Intensity"));
    }

    [Fact]
    public void TouchPedalsArrowsAndTiltOnAndroidWithWheelSpinAndStiffness()
    {
        Load("pist_01");
        BaseCarV2 car = Car.GetComponent<BaseCarV2>();
        // On Android, a touch on the gas pedal and one at x -300 drive and steer, turning the
        // front wheels to a negative angle below -1.
        Touch(Scenes.GasPedal.x, Scenes.GasPedal.y);
        Touch(-300, 0);
        Program.Drive(Car, 20, 8, 0.3f);
        Assert.Equal(900f, car.RL._wheelCollider.motorTorque);
        Assert.True(car.FL._wheelCollider.steerAngle < -1f);
        // While the rear wheel is driven its rim renderer uses the spinOn material; the sideways
        // stiffness is checked only as a range.
        WheelRimControl rim = car.RR.rW;
        Assert.Same(rim.spinOn, rim.rimObj.renderer.material);
        WheelFrictionCurve friction = car.RR._wheelCollider.sidewaysFriction;
        Assert.InRange(friction.stiffness, 0.6f, 0.9f);
        Assert.Equal(0.5f, friction.asymptoteValue);

        // Lifting every touch removes drive and steering and swaps the rim back to spinOff.
        Input.touches.Clear();
        Program.Drive(Car, 20, 0, 0.1f);
        Assert.Equal((0f, 0f), (car.RL._wheelCollider.motorTorque, car.FL._wheelCollider.steerAngle));
        Assert.Same(rim.spinOff, rim.rimObj.renderer.material);

        // Control select 1 and a reload switch to tilt steering, where a 0.5 sideways tilt steers
        // to 32.5.
        MyPrefab.setControlSelect(1);
        Load("pist_01");
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Host.Run(0.1f);
        // Acceleration is zeroed before the assert because the base constructor does not clear it,
        // and a leftover tilt would steer the later tests.
        Input.acceleration = Vector3.zero;
        Assert.Equal(32.5f, Car.GetComponent<BaseCarV2>().FL._wheelCollider.steerAngle, 3);
    }

    [Fact]
    public void StartTriggerRunsTheClockCrashesCountAndPauseStopsIt()
    {
        Load("pist_01");
        pausePanel pause = Find<pausePanel>("pause");
        // Opening and closing the pause before the start leaves the clock at 0:00 until the car
        // enters the start trigger.
        pause.open();
        pause.close();
        Host.Run(0.1f);
        Assert.Equal("0:00", Hud.raceTime.text);

        // The clock keeps real time while the timer's ticks are held up on a busy system.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        Program.Enter(Car, "start");
        var busy = new System.Threading.ManualResetEventSlim();
        // Sixty-four queued work items each block on the event, holding pool threads through the
        // 0.6 s run; setting the event frees them.
        for (int i = 0; i != 64; i++) System.Threading.ThreadPool.QueueUserWorkItem(_ => busy.Wait());
        Host.Run(0.6f);
        busy.Set();
        Host.Run(0.1f);
        string[] shown = Hud.raceTime.text.Split(':');
        // The label reads seconds and hundredths, so 0:75 would be 0.75 s; it must match the
        // stopwatch within 0.1 s.
        Assert.Equal(clock.Elapsed.TotalSeconds, int.Parse(shown[0]) + int.Parse(shown[1]) / 100.0, 0.1);

        // A collision with the probe counts one crash and turns the count red; 0.6 s later it is
        // white again.
        Car.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find("probe") });
        Assert.Equal(("1", Color.red), (Hud.crashCount.text, Hud.crashCount.color));
        Host.Run(0.6f);
        Assert.Equal(Color.white, Hud.crashCount.color);

        // While paused, the time scale is 0 and the label stays the same over 0.3 s; after closing
        // it moves on.
        pause.open();
        Host.Run(0.05f);
        string paused = Hud.raceTime.text;
        Host.Run(0.3f);
        Assert.Equal((paused, 0f, true), (Hud.raceTime.text, Time.timeScale, pause.panel.activeSelf));
        pause.close();
        Host.Run(0.2f);
        Assert.NotEqual(paused, Hud.raceTime.text);

        // Crossing the finish line freezes the clock, copies the final time to the finish screen
        // and puts 3000 brake torque on the wheels.
        Program.Enter(Car, "finishLine");
        Host.Run(0.1f);
        string final = Hud.raceTime.text;
        Host.Run(0.6f);
        Assert.Equal(final, Hud.raceTime.text);
        Assert.Equal(final, Find<finish>("finish").your_time.text);
        Assert.Equal(3000f, Car.GetComponent<BaseCarV2>().RR._wheelCollider.brakeTorque);
    }

    [Fact]
    public void DriftInsideTheZoneEarnsPointsCountsDownAndOpensTheDoor()
    {
        // With CMSTYL saved as 1, entering the drift zone sets the follow camera's rotation
        // damping to 0.001, and leaving it gives 3.
        PlayerPrefs.SetInt("CMSTYL", 1);
        Load("pist_01");
        SmoothFollow follow = Find<SmoothFollow>("mainCamera");
        driftProbe zone = Find<driftProbe>("driftZone");
        Assert.Equal(15f, zone.pointValue);
        Program.Enter(Car, "driftZone", true);
        Assert.Equal(0.001f, follow.rotationDamping);
        // Drifting runs in 0.1 s steps, at most 40, until the zone reports success; by then its
        // points have counted down from 15 to 0, its door is hidden, its end object shows and the
        // combo is at X2.
        for (int i = 0; i != 40 && !zone.getSuccess(); i++) Program.Drive(Car, 40, 8, 0.1f);
        Assert.Equal(0f, zone.pointValue);
        Assert.False(zone.door.activeSelf);
        Assert.True(zone.endObj.activeSelf);
        Assert.True(int.Parse(Hud.driftLB.text) >= 100);
        Assert.Equal("COMBO X2", Hud.comboLB.text);
        Assert.True(Hud.comboBar.value > 0);

        zone.SendMessage("OnTriggerExit", Car.GetComponent<Collider>());
        Assert.Equal(3f, follow.rotationDamping);
    }

    [Fact]
    public void FinishScreenAwardsStarsAndCoinsAndItsButtonsLoadScenes()
    {
        // Category 0 with 30:00, 1600 drift points and no crash beats its targets of 65:00, 1500
        // and 5, so all three marks read ok.
        finish end = Finish("30:00", 1600, 0);
        Assert.Equal(("65:00", "1500", "5"), (end.target_time.text, end.target_dp.text, end.target_crash.text));
        Assert.Equal(new[] { "ok", "ok", "ok" }, new[] { end.time_sprite.spriteName, end.dp_sprite.spriteName, end.crh_sprite.spriteName });
        Assert.False(end.ParentPanel.activeSelf);
        // The result panel shows only after about 2.9 s; then three stars are lit, the coins rise
        // by the 1600 drift points from 45000 to 46600, and level 1 and the total both hold 3
        // stars.
        Host.Run(2.9f);
        Assert.True(end.ParentPanel.activeSelf);
        Assert.Equal(3, end.starList.Count(s => s.activeSelf));
        Assert.Equal("46600", end.garageDP.GetComponent<UILabel>().text);
        Assert.Equal((46600, 3, 3), (MyPrefab.getCoin(), MyPrefab.getStars(), MyPrefab.getLevelStar(1)));
        Assert.True(end.nextButton.activeSelf);

        // Next loads level 2 with a new finish object; going to the garage from there removes the
        // race music.
        end.click_next();
        Host.Run(0.1f);
        Assert.Equal(2, MyPrefab.activeLevel);
        Assert.NotSame(end, Find<finish>("finish"));
        GameObject music = GameObject.Find("GamePlaySound");
        Find<finish>("finish").click_garage();
        Host.Run(0.1f);
        Assert.NotNull(GameObject.Find("garage"));
        // The held reference tests false once destroyed, and no other music object is found by
        // name.
        Assert.False(music);
        Assert.Null(GameObject.Find("GamePlaySound"));
    }

    [Fact]
    public void LoadingClosesTheListedPanelsAndLoadsByIndexAndName()
    {
        Load("menuV2");
        LoadingScript loading = Find<LoadingScript>("Panel_Loading");
        // Loading by index shows the loading panel and hides each panel in its close list; index 1
        // brings the scene with GAME_MANAGER, and loading menuV2 by name removes it and brings the
        // garage back.
        loading.OpenAsycLevel(1);
        Assert.True(loading.panel.activeSelf);
        Assert.All(loading.closeList, panel => Assert.False(panel.activeSelf));
        Host.Run(0.1f);
        Assert.NotNull(GameObject.Find("GAME_MANAGER"));
        Find<LoadingScript>("Panel_Loading").OpenAsycLevel("menuV2");
        Host.Run(0.1f);
        Assert.Null(GameObject.Find("GAME_MANAGER"));
        Assert.NotNull(GameObject.Find("garage"));
    }

    [Fact]
    public void SavedDataRoundTripsEncrypted()
    {
        // Adding 100 to the starting 45000 saves 45100, but not under the plain key nor as plain
        // text: key and value both pass through byDes, and decrypting the stored value gives 45100
        // back.
        MyPrefab.addCoin(100);
        Assert.Null(PlayerPrefs.GetString("para", null));
        string stored = PlayerPrefs.GetString(byDes.DESCryp("para"), null);
        Assert.NotEqual("45100", stored);
        Assert.Equal("45100", byDes.DESUNCryp(stored));

        // Each setter is read back through its getter; touch sensitivity 0.5 and gyro sensitivity
        // 1 come back from the calc getters as 65 and 120.
        MyPrefab.setActiveCar("coupe");
        MyPrefab.setControlSelect(1);
        MyPrefab.setControlStyle(1);
        MyPrefab.setMusicState(0);
        MyPrefab.setSfxState(0);
        MyPrefab.setQuality(2);
        MyPrefab.setTouchSens(0.5f);
        MyPrefab.setGyroSens(1f);
        Assert.Equal(("coupe", 1, 1, 0, 0, 2), (MyPrefab.getActiveCar(), MyPrefab.getControlSelect(), MyPrefab.getControlStyle(),
            MyPrefab.getMusicState(), MyPrefab.getSfxState(), MyPrefab.getQuality()));
        Assert.Equal((0.5f, 65f, 120f), (MyPrefab.getTouchSens(0), MyPrefab.getCalcTouchSens(0), MyPrefab.getCalcGyroSens(0)));
    }

    [Fact]
    public void AWheelOffTheGroundShowsTheRestartButtonUntilAllAreDown()
    {
        // Lifting one front wheel for 3.1 s shows the restart button; once it is grounded again,
        // 3.2 s later the button hides.
        Load("pist_01");
        WheelCollider wheel = Car.GetComponent<BaseCarV2>().FL._wheelCollider;
        wheel.isGrounded = false;
        Host.Run(3.1f);
        Assert.True(Hud.restartButton.activeSelf);
        wheel.isGrounded = true;
        Host.Run(3.2f);
        Assert.False(Hud.restartButton.activeSelf);
    }

    [Fact]
    public void EngineSoundGetsRpmFromWheelsAndNothingWithSoundEffectsOff()
    {
        // The engine parameters are read from a shared dictionary, cleared first so values from
        // earlier tests cannot pass the checks.
        Fabric.SoundPack.Engine.latest.Clear();
        Load("pist_01");
        Program.Drive(Car, 30, 0, 0.1f);
        Assert.Equal(1f, Fabric.SoundPack.Engine.latest["engine_bmw.volume"]);
        // four wheels at 10 m/s: 4 * 190.99 rpm / 2 * 10 + 800
        Assert.Equal(4619.7f, Fabric.SoundPack.Engine.latest["engine_bmw.rpm"], 0);

        Fabric.SoundPack.Engine.latest.Clear();
        // With sound effects off the volume is sent as 0 and no rpm is sent at all.
        MyPrefab.setSfxState(0);
        Load("pist_01");
        Program.Drive(Car, 30, 0, 0.1f);
        Assert.Equal(0f, Fabric.SoundPack.Engine.latest["engine_bmw.volume"]);
        Assert.False(Fabric.SoundPack.Engine.latest.ContainsKey("engine_bmw.rpm"));
    }

    [Fact]
    public void TutorialOpensOnTheFirstLevelCyclesItsFramesAndCloses()
    {
        Load("pist_01");
        TutorialView tutorial = Find<TutorialView>("tutorial");
        var shown = new HashSet<Texture2D>();
        // Sampling the gif texture ten times 0.06 s apart sees three different frames.
        for (int i = 0; i != 10; i++)
        {
            Host.Run(0.06f);
            shown.Add(tutorial.gifView.mainTexture);
        }
        Assert.Equal(3, shown.Count);
        // Closing hides the panel, and on level 2 the tutorial does not open.
        Hud.clickTutorialClose();
        Assert.False(Hud.tutorialPanel.activeSelf);

        MyPrefab.activeLevel = 2;
        Load("pist_02");
        Assert.False(Hud.tutorialPanel.activeSelf);
    }

    [Fact]
    public void SmallParts()
    {
        Load("menuV2");
        // The feedback button writes its OpenURL line to the console, which Output captures.
        Assert.Contains("OpenURL market://details?id=", Output(() => GameObject.Find("feedback").SendMessage("OnClick")));
        MyPrefab.activeLevel = 2;
        Load("pist_02");
        // On level 2 two touches move apart horizontally; after 2.2 s the camera field of view is
        // 20, the colour effect is off and the fps label ends with Fps.
        Input.touches.Add(new Touch { position = new Vector2(0, 500), deltaPosition = new Vector2(-50, 0) });
        Input.touches.Add(new Touch { position = new Vector2(200, 500), deltaPosition = new Vector2(50, 0) });
        Host.Run(2.2f);
        Assert.Equal(20f, Find<Camera>("mainCamera").fieldOfView);
        Assert.False(Find<AmplifyColorEffect>("mainCamera").enabled);
        Assert.EndsWith(" Fps", Find<UILabel>("fps").text);
    }
}
