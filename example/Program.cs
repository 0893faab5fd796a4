/*
 * Plays one scripted session and prints what each screen shows. Main registers the scenes, then
 * moves through the garage, the categories, the shop, level 1, its finish screen and the return to
 * the garage. Each step either taps through SendMessage or calls a method, then calls Host.Run.
 * Drive and Enter play the physics' part: Drive sets speed, wheel rpm and slip before a span, and
 * Enter reports trigger contacts. Later steps depend on state left by earlier ones, such as the
 * active level and the coin count.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game as the phone does and plays it: the garage, the categories, the shop, level 1
/// and its finish screen, and back to the garage. The player's taps and the physics' part (speed,
/// wheel rpm, slip, contacts) come from here; everything else is the game's code.
/// </summary>
public static class Program
{
    /// <summary>
    /// Looks an object up by the name Scenes gave it, such as "categori0" or "uiPanel", and returns
    /// its component of type T.
    /// </summary>
    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // The physics' part while the car drives for a span: speed along its heading, wheel rpm and
    // sideways slip on every wheel.
    public static void Drive(GameObject car, float kmh, float slip, float seconds)
    {
        // The rigidbody's speed is kmh divided by 3, so 30 gives 10 and 50 gives about 16.7, along
        // the car's forward axis.
        float metres = kmh / 3f;
        car.GetComponent<Rigidbody>().velocity = car.transform.forward * metres;
        foreach (WheelCollider wheel in car.GetComponent<driftCount>().wheels)
        {
            // Rpm is that speed over the wheel's circumference, times 60: with radius 0.5, a speed
            // of 10 gives 10 / 3.14 × 60, about 191.
            wheel.rpm = metres / (2f * Mathf.PI * wheel.radius) * 60f;
            wheel.hit.sidewaysSlip = slip;
        }
        Host.Run(seconds);
    }

    // A trigger contact as the physics engine reports it: to the car and, when it listens, the trigger.
    public static void Enter(GameObject car, string trigger, bool triggerListens = false)
    {
        Collider other = GameObject.Find(trigger).GetComponent<Collider>();
        car.SendMessage("OnTriggerEnter", other);
        // The trigger hears of the contact only when asked, as the drift zone is; the start and
        // finish lines report to the car alone.
        if (triggerListens) other.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
    }

    public static void Main()
    {
        Application.platform = RuntimePlatform.Android;
        Scenes.Register();
        Application.LoadLevelAsync("menuV2");
        // The asynchronous load of menuV2 gets time before anything in it is looked up.
        Host.Run(0.3f);

        // Scenes activates only the garage car named after the active car ID, so this finds the
        // car on show.
        GarageCar garageCar = Find<GarageCar>(MyPrefab.getActiveCar());
        carInfo info = garageCar._carInfo;
        Console.WriteLine("1. Garage: car {0}, price {1} DP, {2} / {3} / {4}", garageCar.CAR_ID, garageCar.dpLabel.text,
            info.driftMsh.text, info.speedMsh.text, info.controlMsh.text);
        GameObject.Find("cube1").SendMessage("OnMouseDown");
        var raised = Find<colorCubeParent>("colors").colorBoxes.Where(c => c.transform.localPosition.y < 0.03f).Select(c => c.name);
        Console.WriteLine("   colour cube1 tapped: body {0}, raised {1}", garageCar.std_body.GetColor("_Color"), string.Join(",", raised));

        Console.WriteLine("2. Categories, {0} stars:", MyPrefab.getStars());
        // Scenes builds exactly four tiles, categori0 to categori3, and only tile 0 starts
        // unlocked.
        for (int i = 0; i != 4; i++)
        {
            categoriItem tile = Find<categoriItem>("categori" + i);
            Console.WriteLine("   {0}: {1}, targets {2} / {3} DP / {4} crashes", i, tile.lockItem.activeSelf ? "locked at " + tile.lbLimitStar.text + " stars" : "open",
                tile.timeLimit.text, tile.dpLimit.text, tile.crashLimit.text);
        }
        GameObject.Find("categori0").SendMessage("OnClick");
        carView.raceData targets = MyPrefab.GetTargets();
        Console.WriteLine("   tapped 0: combo {0}, saved targets {1} / {2} DP / {3} crashes", Find<categoriCombo>("categoriCombo").lb.text,
            targets.time, targets.dp, targets.crash);

        GameObject grid = GameObject.Find("grid1");
        Host.Run(0.2f);
        Console.WriteLine("3. Shop: {0}", string.Join(", ", new[] { grid, GameObject.Find("grid2") }.SelectMany(g =>
            Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).GetComponent<shopItem>())).Select(s => s.SKU + " " + s.price.text)));
        // Coins are read before the buy tap so the later line shows any change. The billing stub
        // answers unpaid on a later frame, so the wait panel is read both just after the tap and
        // after the run.
        int coins = MyPrefab.getCoin();
        grid.transform.GetChild(0).SendMessage("OnClick");
        GameObject wait = Find<BillingMgn>("shop").waitPanel;
        Console.WriteLine("   buy tapped: wait panel {0}", wait.activeSelf);
        Host.Run(0.2f);
        Console.WriteLine("   unpaid: wait panel {0}, coins {1} -> {2}", wait.activeSelf, coins, MyPrefab.getCoin());

        MyPrefab.activeLevel = 1;
        LoadingScript loading = Find<LoadingScript>("Panel_Loading");
        loading.OpenAsycLevel("pist_01");
        Console.WriteLine("4. Level 1: loading panel {0}", loading.panel.activeSelf);
        Host.Run(0.3f);
        // Unity names an instantiated copy after its prefab with "(Clone)" appended, so the
        // spawned car is found by the active car ID plus that suffix.
        GameObject car = GameObject.Find(MyPrefab.getActiveCar() + "(Clone)");
        carView hud = Find<carView>("uiPanel");
        Console.WriteLine("   {0} spawned at {1}, camera follows {2}, tutorial {3}", car.name, car.transform.position,
            Find<SmoothFollow>("mainCamera").target.name, hud.tutorialPanel.activeSelf);
        hud.clickTutorialClose();
        // The touch sits at GasPedal, the gas box of the left layouts, and stays held until
        // Input.touches is cleared after the finish.
        Input.touches.Add(new Touch { position = Scenes.GasPedal });
        Drive(car, 30, 0, 0.3f);
        Drive(car, 50, 0, 1f);
        Console.WriteLine("   gas held: speed {0}, gear {1}, rear torque {2}", hud.speedLB.text, hud.gearLB.text, car.GetComponent<BaseCarV2>().RR._wheelCollider.motorTorque);
        Enter(car, "start");
        Drive(car, 50, 0, 0.5f);
        Console.WriteLine("   start crossed: time {0}", hud.raceTime.text);
        Enter(car, "driftZone", true);
        driftProbe zone = Find<driftProbe>("driftZone");
        // At most 60 steps of 0.1 seconds, six seconds in all, at 45 km/h with slip 8; the loop
        // stops early once the zone reports success.
        for (int i = 0; i != 60 && !zone.getSuccess(); i++) Drive(car, 45, 8, 0.1f);
        Console.WriteLine("   drift zone: points {0}, door open {1}, drift {2}, {3}", zone.pointValue, !zone.door.activeSelf, hud.driftLB.text, hud.comboLB.text);
        zone.SendMessage("OnTriggerExit", car.GetComponent<Collider>());
        // The crash is a collision with the probe box that Scenes places at x 5, z 40, between the
        // drift zone and the finish line.
        car.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find("probe") });
        Console.WriteLine("   probe hit: crashes {0}, label {1}", hud.crashCount.text, hud.crashCount.color);
        Drive(car, 50, 0, 0.5f);
        Enter(car, "finishLine");
        Host.Run(0.2f);
        Console.WriteLine("   finish crossed: time {0}, speed {1}, gear {2}, drift {3}", hud.raceTime.text, hud.speedLB.text, hud.gearLB.text, hud.driftLB.text);
        Input.touches.Clear();

        finish end = Find<finish>("finish");
        // 2.8 seconds pass before the finish screen is read; each of its star tweens lasts 0.3
        // seconds.
        Host.Run(2.8f);
        Console.WriteLine("5. Finish: time {0} of {1}, DP {2} of {3}, crashes {4} of {5}; sprites {6} {7} {8}",
            end.your_time.text, end.target_time.text, end.your_dp.text, end.target_dp.text, end.your_crash.text, end.target_crash.text,
            end.time_sprite.spriteName, end.dp_sprite.spriteName, end.crh_sprite.spriteName);
        Console.WriteLine("   stars {0} (saved {1}), coins {2}, next {3}", end.starList.Count(s => s.activeSelf), MyPrefab.getLevelStar(1),
            end.garageDP.GetComponent<UILabel>().text, end.nextButton.activeSelf);
        end.click_garage();
        Host.Run(0.3f);
        Console.WriteLine("   back in the garage: {0}, coins {1}", GameObject.Find("garage") != null, MyPrefab.getCoin());
    }
}
