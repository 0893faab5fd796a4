/*
 * Checks the saved-data rules and the race branches one at a time: coin balance and car purchase,
 * best star results per level, category targets, how finish results compare with targets, moving
 * to the next level, combo and drift-zone resets, gear changes, the drift key, a locked tile and
 * the billing paths. Each test starts from the base class's wiped state, so the balance of 45000,
 * category 0 and level 1 hold unless the test changes them.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void CoinsStartAt45000AndAreAddedAndSet()
    {
        Assert.Equal(45000, MyPrefab.getCoin());
        // addCoin returns the new balance, 45000 + 250 = 45250; setCoin takes a string and
        // replaces the balance, after which 121 is more than the 120 held.
        Assert.Equal(45250, MyPrefab.addCoin(250));
        MyPrefab.setCoin("120");
        Assert.Equal(120, MyPrefab.getCoin());
        Assert.False(MyPrefab.isValidPurchase(121));
    }

    [Fact]
    public void ACarPurchaseNeedsEnoughCoinsAndDeductsThePrice()
    {
        // The coupe costs 25000: 24999 coins refuse the purchase and keep the balance, and one
        // more coin lets it through and leaves 0.
        MyPrefab.setCoin("24999");
        Assert.False(MyPrefab.purchaseCar("coupe"));
        Assert.Equal(24999, MyPrefab.getCoin());
        Assert.False(MyPrefab.isPurchaseCar("coupe"));

        MyPrefab.addCoin(1);
        Assert.True(MyPrefab.purchaseCar("coupe"));
        Assert.Equal(0, MyPrefab.getCoin());
        Assert.True(MyPrefab.isPurchaseCar("coupe"));
    }

    [Fact]
    public void LevelStarsOnlyRiseAndALowerResultKeepsTheStatistics()
    {
        MyPrefab.activeLevel = 4;
        // A lower result on the same level keeps the earlier stars and record of time, drift
        // points and crashes joined by '*'; a higher one replaces both, and the total goes from 2
        // to 3 rather than adding 3.
        MyPrefab.addStarV2(2, "40:10", "900", "3");
        MyPrefab.addStarV2(1, "30:00", "2000", "0");
        Assert.Equal((2, 2, "40:10*900*3"), (MyPrefab.getLevelStar(4), MyPrefab.getStars(), MyPrefab.getRecordLevelStatics(4)));
        MyPrefab.addStarV2(3, "35:00", "1700", "1");
        Assert.Equal((3, 3, "35:00*1700*1"), (MyPrefab.getLevelStar(4), MyPrefab.getStars(), MyPrefab.getRecordLevelStatics(4)));
    }

    [Fact]
    public void EachCategorySavesItsTargetsAndDriftValue()
    {
        // Category 3's targets are 70:00, 3500 drift points and no crash, and its drift value is
        // 40.
        MyPrefab.setCategorieIndex(3);
        carView.raceData targets = MyPrefab.GetTargets();
        Assert.Equal(("70:00", 3500, 0), (targets.time, targets.dp, targets.crash));
        Assert.Equal(40, MyPrefab.getDriftValue());
    }

    [Fact]
    public void FinishingOnTheTargetsMeetsThemAll()
    {
        // Results equal to category 0's targets count as met, so each comparison includes the
        // limit.
        finish end = Finish("65:00", 1500, 5);
        Assert.Equal(new[] { "ok", "ok", "ok" }, new[] { end.time_sprite.spriteName, end.dp_sprite.spriteName, end.crh_sprite.spriteName });
        Assert.Equal(3, MyPrefab.getLevelStar(1));
    }

    [Fact]
    public void AMissedTimeAwardsNothingAndHidesNext()
    {
        // One second over the time and one crash over the limit are both marked as errors despite
        // enough drift points; the timeout shows, next is hidden, and no stars or coins are given.
        finish end = Finish("65:01", 2000, 6);
        Assert.Equal(new[] { "err", "ok", "err" }, new[] { end.time_sprite.spriteName, end.dp_sprite.spriteName, end.crh_sprite.spriteName });
        Assert.Equal(Color.red, end.crh_sprite.color);
        Assert.True(end.timeout.activeSelf);
        Assert.False(end.nextButton.activeSelf);
        Assert.Equal((0, 45000), (MyPrefab.getLevelStar(1), MyPrefab.getCoin()));
        Assert.DoesNotContain(end.starList, s => s.activeSelf);
    }

    [Fact]
    public void NextNeedsStarsOnThisLevelAndANextScene()
    {
        // With no stars on level 1 next is refused and one star allows it, but on the last level a
        // star is not enough; getNextLevelName also advances the active level.
        Assert.False(staticLimits.isValidNext());
        MyPrefab.addStarV2(1, "1:00", "0", "0");
        Assert.True(staticLimits.isValidNext());
        MyPrefab.activeLevel = Scenes.Levels;
        MyPrefab.addStarV2(1, "1:00", "0", "0");
        Assert.False(staticLimits.isValidNext());
        MyPrefab.activeLevel = 1;
        Assert.Equal("pist_02", staticLimits.getNextLevelName());
        Assert.Equal(2, MyPrefab.activeLevel);
    }

    [Fact]
    public void TenLowDriftTicksResetTheCombo()
    {
        Load("pist_01");
        // Drifting in up to 14 steps of 0.1 s builds the combo; 0.8 s of straight driving keeps
        // it, and 0.5 s more clears the label and empties the bar.
        for (int i = 0; i != 14 && Hud.comboLB.text == ""; i++) Program.Drive(Car, 40, 8, 0.1f);
        Assert.Equal("COMBO X2", Hud.comboLB.text);
        Program.Drive(Car, 40, 0, 0.8f);
        Assert.Equal("COMBO X2", Hud.comboLB.text);
        Program.Drive(Car, 40, 0, 0.5f);
        Assert.Equal(("", 0f), (Hud.comboLB.text, Hud.comboBar.value));
    }

    [Fact]
    public void LeavingTheZoneOrADriftErrorRefillsIt()
    {
        Load("pist_01");
        driftProbe zone = Find<driftProbe>("driftZone");
        Program.Enter(Car, "driftZone", true);
        // Drifting brings the zone's points to 12 or below and leaving refills them to 15; a crash
        // during a later drift also refills them once the car moves again, and clears the car's
        // error flag.
        for (int i = 0; i != 20 && zone.pointValue > 12f; i++) Program.Drive(Car, 40, 8, 0.1f);
        Assert.InRange(zone.pointValue, 1f, 12f);
        zone.SendMessage("OnTriggerExit", Car.GetComponent<Collider>());
        Assert.Equal(15f, zone.pointValue);

        Program.Enter(Car, "driftZone", true);
        Program.Drive(Car, 40, 8, 0.5f);
        Car.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find("probe") });
        Program.Drive(Car, 40, 0, 0.05f);
        Assert.Equal(15f, zone.pointValue);
        Assert.False(Car.GetComponent<driftCount>().error);
    }

    [Fact]
    public void GearsChangeUpAfterTheDelayAndDownBelowTheLowerLimit()
    {
        Load("pist_01");
        BaseCarV2 car = Car.GetComponent<BaseCarV2>();
        // At 45 the gear stays first after 0.3 s and shifts up after another 0.4 s, showing 2 and
        // lowering torque from 900 to 750; at 30 it drops back within 0.1 s.
        Program.Drive(Car, 45, 0, 0.3f);
        Assert.Equal(0, car.gearIndex);
        Host.Run(0.4f);
        Assert.Equal((1, "2", 750f), (car.gearIndex, Hud.gearLB.text, car.Torque));
        Program.Drive(Car, 30, 0, 0.1f);
        Assert.Equal((0, "1", 900f), (car.gearIndex, Hud.gearLB.text, car.Torque));
    }

    [Fact]
    public void TheDriftKeyDrivesTheFrontWheelsOnly()
    {
        Load("pist_01");
        BaseCarV2 car = Car.GetComponent<BaseCarV2>();
        Touch(Scenes.GasPedal.x, Scenes.GasPedal.y);
        // With the gas held, the Z key sends the 900 torque to the front wheels and none to the
        // rear.
        Input.keys.Add(KeyCode.Z);
        Program.Drive(Car, 20, 0, 0.1f);
        Assert.Equal((900f, 0f), (car.FL._wheelCollider.motorTorque, car.RL._wheelCollider.motorTorque));
    }

    [Fact]
    public void ALockedTileIgnoresAClick()
    {
        Load("menuV2");
        // With no stars saved, categori1 is locked, so the click leaves the window open and the
        // index at 0; with three stars the same tile opens.
        Find<categoriItem>("categori1").SendMessage("OnClick");
        Assert.NotNull(GameObject.Find("categories"));
        Assert.Equal(0, MyPrefab.getCategorieIndex());
    }

    [Fact]
    public void APaidPurchaseAddsTheSkuCoinsAndBillingErrorsShowAMessage()
    {
        Load("menuV2");
        Host.Run(0.1f);
        // With the paid flag on, buying the second product adds 12000 to 45000, giving 57000,
        // records a BUYNOW hit for its SKU and closes the wait panel.
        AndroidInAppPurchaseManager.Client.paid = true;
        GameObject.Find("grid1").transform.GetChild(1).SendMessage("OnClick");
        Host.Run(0.15f);
        Assert.Equal(57000, MyPrefab.getCoin());
        Assert.Contains("Billing/BUYNOW/coin_12000", SA.Analytics.Google.Manager.Client.Hits);
        Assert.False(Find<BillingMgn>("shop").waitPanel.activeSelf);

        // When the store is not available, loading the menu writes a billing error message to the
        // console.
        AndroidInAppPurchaseManager.Client.storeAvailable = false;
        Assert.Contains("AndroidMessage: Billing Error", Output(() => Load("menuV2")));
    }
}
