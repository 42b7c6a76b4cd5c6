// Stations, shops, mixer and feeders, pigs, milk and water in the game scene (issue 7: J9 to J13).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test loads the game scene and plays it as a player would: trigger messages stand in for the
/// car driving in and out of stations, button clicks for the panels, and EngineHost runs time
/// forward so timed stations act.
/// </summary>
public class FarmTests : GameTest
{
    static GameManager Gm => GameManager.instance;
    /// <summary>
    /// One returns the first active object of that type, so each use assumes the scene holds a
    /// single such object.
    /// </summary>
    static T One<T>() where T : Object => Object.FindObjectOfType<T>();
    static CowFeeder[] Feeders => Object.FindObjectsOfType<CowFeeder>();
    static int Pigs => Object.FindObjectsOfType<Pig>().Length;
    static Collider Car => Gm.playerTransform.GetComponent<Collider>();
    /// <summary>
    /// Station picks the first CarInteraction whose carStat matches; First throws when the scene
    /// has none, which fails the test at once.
    /// </summary>
    static CarInteraction Station(CarEvents e) => Object.FindObjectsOfType<CarInteraction>().First(s => s.carStat == e);
    /// <summary>
    /// Lit reads the station's child named Highlight, so every station passed here must have that
    /// child or Find returns null and the call throws.
    /// </summary>
    static bool Lit(CarEvents e) => Station(e).transform.Find("Highlight").gameObject.activeSelf;
    /// <summary>
    /// Enter and Leave call the trigger callbacks directly with SendMessage, using the car's
    /// collider unless another one, such as the milk truck's, is passed; the car itself never
    /// moves.
    /// </summary>
    static void Enter(CarEvents e, Collider c = null) { Station(e).SendMessage("OnTriggerEnter", c ?? Car); }
    static void Leave(CarEvents e, Collider c = null) { Station(e).SendMessage("OnTriggerExit", c ?? Car); }
    /// <summary>
    /// Visit enters and leaves in the same frame, with no time passing between the two callbacks.
    /// </summary>
    static void Visit(CarEvents e, Collider c = null) { Enter(e, c); Leave(e, c); }
    /// <summary>
    /// Into hands an object's own collider to another component's OnTriggerEnter, as when a bale
    /// lands on the mixer's upload area.
    /// </summary>
    static void Into(Component target, GameObject go) { target.SendMessage("OnTriggerEnter", go.GetComponent<Collider>()); }

    // drives the tractor to the implement and presses the plug button
    static void Plug(TraktorInstrumentType type)
    {
        // The plug button toggles, as the fields tests show, so an implement that is already
        // attached is released first and the next press can join the new one.
        if (Gm.fieldsController.currentInstrument != null) Gm.fieldsController.plugUnplugInstrument.onClick.Invoke();
        // The implement is found by a scene object named exactly like the enum member, and the car
        // is set 5 units along world forward from it, near enough for the button to join it.
        Gm.playerTransform.position = GameObject.Find(type.ToString()).transform.position + Vector3.forward * 5f;
        Gm.fieldsController.plugUnplugInstrument.onClick.Invoke();
    }

    // the popup's text; lets it fade so that the next one shows
    static string Popup()
    {
        // The label is read only while the popup is visible; null means no popup has been shown
        // since the previous call.
        string text = Gm.popupInfo.gameObject.activeSelf ? Gm.popupInfo.label.text : null;
        // The 0.1 s margin past show_time makes sure the popup has hidden; this also advances the
        // whole scene, so feeders, milking and other timed stations move on too.
        EngineHost.Run(Gm.popupInfo.show_time + 0.1f);
        return text;
    }

    // a frame after the panel opens, the player presses its button
    static void Click(Component shop, string button) { EngineHost.Step(); ((Button)shop.GetType().GetField(button).GetValue(shop)).onClick.Invoke(); }
    /// <summary>
    /// Buy leaves the car inside the station's trigger; callers Leave afterwards so the exit logic
    /// runs.
    /// </summary>
    static void Buy(CarEvents e, Component shop, string button) { Enter(e); Click(shop, button); }

    static GameObject Bale()                                    // as the baler drops one
    {
        // Each call adds one more hay object at the same fixed point.
        GameObject bale = Object.Instantiate(Gm.hay, new Vector3(-40f, 0f, -30f), Quaternion.identity);
        // One step lets the new bale's start-up run before a test hands it to a trigger.
        EngineHost.Step();
        return bale;
    }

    static void BuyFeed()
    {
        // Feed is sold only with the container trailer attached; without a trailer the shop
        // refuses.
        Plug(TraktorInstrumentType.PricepContainer);
        Buy(CarEvents.Shop, Gm.shop, "feedButton");
        // Leaving ends the shop visit; the sack stays on the trailer for the station the test goes
        // to next.
        Leave(CarEvents.Shop);
    }

    [Fact]
    public void RefuelAndRepairBelow80PercentOncePerVisitAndOtherStationsAnswer()
    {
        Load("game");
        // Half a tank is below the 80% in the test name, so the refuel button is shown and
        // enabled.
        PlayerData.Fuel = 50f;
        Enter(CarEvents.Refilling);
        Assert.True(Gm.fuelButton.gameObject.activeSelf && Gm.fuelButton.interactable);
        Gm.fuelButton.onClick.Invoke();
        // Starting from 1500 gold, as the 1450 left after a 50 purchase in the other tests
        // implies, a full refuel costs 100, and the task counter records one refuel.
        Assert.Equal((100f, 1400, 1), (PlayerData.Fuel, PlayerData.Gold, Gm.taskController.Refueled));
        Assert.False(Gm.fuelButton.gameObject.activeSelf);
        // Entering again without leaving counts as the same visit: no popup and no charge.
        Enter(CarEvents.Refilling); // same visit: nothing
        Assert.Null(Popup());
        Leave(CarEvents.Refilling);
        // A fresh visit with a full tank gets only a refusal popup.
        Enter(CarEvents.Refilling);
        Assert.Equal("你不需要再加满", Popup());

        // 50 gold is too little to repair at 10 durability, so the button shows but stays
        // disabled.
        PlayerData.Gold = 50;
        PlayerData.Durability = 10f;
        Enter(CarEvents.Repairing);
        // The music switches while the car is inside the repair station and returns to the farm
        // track on exit.
        Assert.Equal("industrial_zones", AudioManager.instance.musicSource.clip.name);
        Assert.False(Gm.repairButton.interactable); // too little gold
        Leave(CarEvents.Repairing);
        Assert.False(Gm.repairButton.gameObject.activeSelf);
        Assert.Equal("farm", AudioManager.instance.musicSource.clip.name);

        // Each of these stations has nothing to offer in this state and answers a visit with its
        // own popup; Popup's wait between them keeps each message apart.
        foreach (var (e, text) in new[] { (CarEvents.Garage, "你现在不能买任何车"), (CarEvents.Train, "现在不能使用此物体"),
            (CarEvents.Bakery, "你现在不能做面包"), (CarEvents.Grainary, "你现在不能存粮食了"), (CarEvents.CantBuyField, "你现在不能买这块地") })
        {
            Visit(e);
            Assert.Equal(text, Popup());
        }
    }

    [Fact]
    public void FeedBoughtFillsTheFeedersWhichFeedTheMilkingStationWhoseMilkSellsAtTheDairy()
    {
        Load("game");
        // With no trailer attached the shop only shows a popup.
        Visit(CarEvents.Shop);
        Assert.Equal("你没有拖车。", Popup());
        Plug(TraktorInstrumentType.PricepContainer);
        Buy(CarEvents.Shop, Gm.shop, "feedButton");
        // After the purchase gold is 1500 − 50 = 1450, the trailer reads 100%, the sack is visible
        // on it and the shop panel has closed on its own.
        Assert.Equal((1450, "100%", true, false), (PlayerData.Gold, Gm.containerPricepText.text, One<Pricep>().feedPackage.activeSelf, Gm.shop.gameObject.activeSelf));
        Leave(CarEvents.Shop);

        var milk = One<MilkStation>();
        // Delivery also empties the trailer, so its text drops to 0%.
        Visit(CarEvents.FeederArea); // filled to 100, and milking starts at once
        Assert.All(Feeders, f => Assert.Equal("90%", f.indicator.text));
        Assert.Equal(("10%", "0%"), (milk.indicator.text, Gm.containerPricepText.text));
        // The milking station and dairy act on the truck's collider, not the car's.
        Collider truck = One<MilkTruck>().GetComponent<Collider>();
        // An empty truck is refused while the station is not yet full.
        Visit(CarEvents.MilkStaion, truck);
        Assert.Equal("挤奶机未注满到100%。", Popup());
        EngineHost.Run(20f); // 10 each 5 s from every feeder
        // Four ticks fit in those 20 s: the station goes 10 + 40 = 50 and each feeder 90 − 40 =
        // 50.
        Assert.Equal((50f, 50f), (milk.FillingLevel, Feeders[1].FillingLevel));
        // Five more ticks are enough, 50 + 50 = 100 and 50 − 50 = 0, and the assertion shows both
        // stay there for the rest of the 40 s.
        EngineHost.Run(40f);
        Assert.Equal((100f, 0f), (milk.FillingLevel, Feeders[1].FillingLevel));

        // The truck takes the whole 100 in one visit and the station reads 0% again.
        Visit(CarEvents.MilkStaion, truck);
        Assert.Equal(("100", "0%"), (Gm.containerMilkTruckText.text, milk.indicator.text));
        // A second load is refused while the truck is still full.
        Visit(CarEvents.MilkStaion, truck);
        Assert.Equal("牛奶车已经满了", Popup());
        // The dairy buys the load: 1450 + 250 = 1700 gold, and the truck reads 0.
        Visit(CarEvents.DairyFactory, truck);
        Assert.Equal((1700, "0"), (PlayerData.Gold, Gm.containerMilkTruckText.text));
        // With nothing aboard, the dairy only shows a popup.
        Visit(CarEvents.DairyFactory, truck);
        Assert.Equal("牛奶车空了", Popup());
    }

    [Fact]
    public void ShopsRefuseWithoutGoldAndHomeOrLeavingClosesThemAndResumesPlay()
    {
        Load("game");
        // 10 gold is below the 50 feed price: a popup appears and the shop stays open for another
        // try.
        PlayerData.Gold = 10;
        Plug(TraktorInstrumentType.PricepContainer);
        Buy(CarEvents.Shop, Gm.shop, "feedButton");
        Assert.Equal("Не хватает средств", Popup());
        Assert.True(Gm.shop.gameObject.activeSelf);
        // The home button closes the panel, and time scale is back at 1, normal speed.
        Click(Gm.shop, "homeButton");
        Assert.Equal((false, 1f), (Gm.shop.gameObject.activeSelf, Time.timeScale));

        // Plug releases the feed trailer and attaches the pig trailer; 10 gold buys no pigs
        // either.
        Plug(TraktorInstrumentType.TentPricep);
        Buy(CarEvents.Dealer, Gm.dealer, "pigsButton");
        Assert.Equal(("资金不够", 0), (Popup(), One<PigsPricep>().PigsCount));
        Leave(CarEvents.Dealer);

        // The pig trailer is still attached, so the water shop turns it away as the wrong trailer.
        Visit(CarEvents.WaterShop);
        Assert.Equal("错误的拖车", Popup());
        Plug(TraktorInstrumentType.WaterPricep);
        // An empty water trailer has nothing to pour into the tanks.
        Visit(CarEvents.WaterTanksArea);
        Assert.Equal("水箱空了", Popup());
        // The water purchase is refused for lack of gold as well, and the trailer stays at 0.
        Buy(CarEvents.WaterShop, Gm.waterShop, "waterButton");
        Assert.Equal(("��Ҳ�����", 0f), (Popup(), One<WaterPricep>().FillingLevel));
        // Leaving the station closes its panel and restores time scale, the same as the home
        // button.
        Leave(CarEvents.WaterShop);
        Assert.Equal((false, 1f), (Gm.waterShop.gameObject.activeSelf, Time.timeScale));
    }

    [Fact]
    public void FeedDeliveredAgainWhileTheMilkingStationFillsOrIsFullLeavesItsMilkingAsItWas()
    {
        Load("game");
        var milk = One<MilkStation>();
        // The first load fills the feeders and starts milking at once.
        BuyFeed();
        Visit(CarEvents.FeederArea);
        // Plug unplugs the attached feed trailer and plugs it again, so a second load can be
        // bought mid-fill.
        BuyFeed();
        Visit(CarEvents.FeederArea); // still filling
        // 50 after 22 s is what a single load gives, so the second load did not change the
        // milking.
        EngineHost.Run(22f);
        Assert.Equal(50f, milk.FillingLevel);
        EngineHost.Run(28f);
        // A third load arrives after 50 s of ticks, when the station is already full.
        BuyFeed();
        Visit(CarEvents.FeederArea); // full
        EngineHost.Run(10f);
        Visit(CarEvents.MilkStaion, One<MilkTruck>().GetComponent<Collider>());
        // The truck still gets exactly 100 and the station empties, so feed delivered to a full
        // station left it as it was.
        Assert.Equal(("100", "0%"), (Gm.containerMilkTruckText.text, milk.indicator.text));
    }

    [Fact]
    public void EachShopsHomeButtonGivesTheDrivingControlsBack()
    {
        Load("game");
        // Each shop is paired with the trailer it needs, so its panel opens on entry.
        foreach (var (type, e, shop) in new (TraktorInstrumentType, CarEvents, Component)[] { (TraktorInstrumentType.PricepContainer, CarEvents.Shop, Gm.shop),
            (TraktorInstrumentType.TentPricep, CarEvents.Dealer, Gm.dealer), (TraktorInstrumentType.WaterPricep, CarEvents.WaterShop, Gm.waterShop) })
        {
            Plug(type);
            Enter(e);
            // While a shop panel is open the driving controls canvas is hidden.
            Assert.False(Gm.rccCanvas.activeSelf);
            Click(shop, "homeButton");
            Assert.Equal((false, true, 1f), (shop.gameObject.activeSelf, Gm.rccCanvas.activeSelf, Time.timeScale));
            // Leaving ends the visit; the next round's Plug swaps trailers.
            Leave(e);
        }
    }

    [Fact]
    public void PigsBoughtTwoForFiftyGoToThePenComeBackButTwoAndSellForFiftyEach()
    {
        Load("game");
        Plug(TraktorInstrumentType.TentPricep);
        // One click buys two pigs for 50: the trailer is half full and the dealer stays open.
        Buy(CarEvents.Dealer, Gm.dealer, "pigsButton");
        Assert.Equal(("50%", true), (Gm.containerPigsPricepText.text, Gm.dealer.gameObject.activeSelf));
        Click(Gm.dealer, "pigsButton"); // four: the dealer closes
        // Two clicks cost 2 × 50 = 100, so 1500 − 100 = 1400; four pigs fill the trailer and the
        // dealer closes.
        Assert.Equal((1400, "100%", false, 1f), (PlayerData.Gold, Gm.containerPigsPricepText.text, Gm.dealer.gameObject.activeSelf, Time.timeScale));
        Leave(CarEvents.Dealer);

        var paddock = One<Paddock>();
        // Unloading moves all four into the pen, each as a pig object in the scene.
        Visit(CarEvents.AreaForPigsUnload);
        Assert.Equal((4, 4, "0%"), (paddock.PigsCount, Pigs, Gm.containerPigsPricepText.text));
        Visit(CarEvents.AreaForPigsUnload); // empty trailer: loads all but two
        // One step so the scene's pig objects reflect the loading before they are counted.
        EngineHost.Step();
        Assert.Equal((2, 2, "50%"), (paddock.PigsCount, Pigs, Gm.containerPigsPricepText.text));
        // Visiting the dealer with pigs aboard sells them: two at 50 each bring gold back to 1500
        // and empty the trailer.
        Visit(CarEvents.Dealer);
        Assert.Equal((1500, 0), (PlayerData.Gold, One<PigsPricep>().PigsCount));
        // Two pigs must stay in the pen, so with exactly two the trailer can take none.
        Visit(CarEvents.AreaForPigsUnload);
        Assert.Equal("It should be at least 2 pigs in a pigsty", Popup());
    }

    [Fact]
    public void WaterBoughtForFiftyWhenNotFullIsPouredIntoTheTanks()
    {
        Load("game");
        Plug(TraktorInstrumentType.WaterPricep);
        Buy(CarEvents.WaterShop, Gm.waterShop, "waterButton");
        Assert.Equal((1450, "100%", "100%", false), (PlayerData.Gold, One<WaterPricep>().indicator.text, Gm.containerWaterPricepText.text, Gm.waterShop.gameObject.activeSelf));
        Leave(CarEvents.WaterShop);
        Visit(CarEvents.WaterShop);
        Assert.Equal("水箱满了", Popup());

        Visit(CarEvents.WaterTanksArea);
        Assert.Equal(("100%", "0%"), (One<WaterTanks>().indicator.text, Gm.containerWaterPricepText.text));
        Enter(CarEvents.WaterShop); // empty again: the shop opens
        Assert.True(Gm.waterShop.gameObject.activeSelf);
    }

    [Fact]
    public void TwoBalesAndASackFillTheMixerInThirdsAndItPoursTenAtATimeIntoEveryFeeder()
    {
        Load("game");
        var kuhn = One<KUHN>();
        Component upload = One<UploadArea>();
        // level tells whether a named fill marker under the mixer is shown.
        Func<string, bool> level = n => kuhn.transform.Find(n).gameObject.activeSelf;
        GameObject first = Bale(), second = Bale(), third = Bale();
        // Each bale adds 30%, and a bale that is taken in is switched off.
        Into(upload, first);
        Assert.Equal(("30%", true, false), (kuhn.indicator.text, level("lowerLevel"), first.activeSelf));
        Into(upload, second);
        Assert.Equal(("60%", true), (kuhn.indicator.text, level("MiddleLevel")));
        // A third bale is refused with a floating message and stays active; the last third must
        // come from a feed sack.
        Into(upload, third);
        Assert.Equal("Use two hay bales for one sack of feed stuff.", One<InGamePopup>().text.text);
        Assert.True(third.activeSelf);
        BuyFeed();
        // The sack is the trailer's own feedPackage object, which a later purchase shows again, so
        // the same object is reused below.
        GameObject sack = One<Pricep>().feedPackage;
        Into(upload, sack);
        // The sack adds the last 40: 30 + 30 + 40 = 100%.
        Assert.Equal(("100%", true, false), (kuhn.indicator.text, level("upperLevel"), sack.activeSelf));

        GameObject feederArea = Station(CarEvents.FeederArea).gameObject;
        // The mixer reacts to the feeder area's collider; its first pour takes 10 from the mixer
        // and gives 10 to every feeder.
        Into(kuhn, feederArea);
        Assert.Equal("90%", kuhn.indicator.text);
        Assert.All(Feeders, f => Assert.Equal("10%", f.indicator.text));
        // Nine more pours within 56 s take the mixer from 90 to 0 and each feeder to 100; the top
        // marker goes off and one mixer delivery is counted.
        EngineHost.Run(56f);
        Assert.Equal(("0%", false, 1), (kuhn.indicator.text, level("upperLevel"), Gm.taskController.MixerToFeeder));
        Assert.All(Feeders, f => Assert.Equal(100f, f.FillingLevel));
        // The exit ends this delivery so the next Into starts a new one.
        kuhn.SendMessage("OnTriggerExit", feederArea.GetComponent<Collider>());

        third.SetActive(false); // a second round pours again
        Into(upload, Bale());
        Into(upload, Bale());
        BuyFeed();
        // BuyFeed has shown the same sack again, so it can be dropped in a second time.
        Into(upload, sack);
        Into(kuhn, feederArea);
        // The second round pours its first 10 at once, like the first.
        Assert.Equal("90%", kuhn.indicator.text);
    }

    [Fact]
    public void OneBaleFillsTheMixerAThirdAndItPoursNothingAtTheFeeders()
    {
        Load("game");
        var kuhn = One<KUHN>();
        Into(One<UploadArea>(), Bale());
        Into(kuhn, Station(CarEvents.FeederArea).gameObject);
        // A third of a load is not poured: filling stays false and every feeder reads 0%.
        Assert.Equal(("30%", false), (kuhn.indicator.text, kuhn.filling));
        Assert.All(Feeders, f => Assert.Equal("0%", f.indicator.text));
    }

    [Fact]
    public void TheLoaderCarriesABaleWhileItsArmIsUpAndDropsItWhenLowered()
    {
        Load("game");
        Gm.ChooseCar(CarType.JCB);
        var bucket = One<JCB>();
        Collider bale = Bale().GetComponent<Collider>();
        Button arm = Gm.individualJCBGUI.Find("JCBButton").GetComponent<Button>();
        EngineHost.Run(1f); // the arm's current move is over
        // The first press raises the arm.
        arm.onClick.Invoke();
        Into(bucket, bale.gameObject);
        // OnTriggerStay is where the bucket takes the bale: it becomes a child of the bucket with
        // a kinematic body, so it moves with it.
        bucket.SendMessage("OnTriggerStay", bale);
        Assert.Equal((bucket.transform, true), (bale.transform.parent, bale.attachedRigidbody.isKinematic));
        arm.onClick.Invoke(); // still moving: ignored
        bucket.SendMessage("OnTriggerStay", bale);
        Assert.Same(bucket.transform, bale.transform.parent);
        // After 1.1 s the move is over, the next press lowers the arm, and the following stay
        // hands the bale back to physics.
        EngineHost.Run(1.1f);
        arm.onClick.Invoke();
        bucket.SendMessage("OnTriggerStay", bale);
        Assert.Equal((null, false), (bale.transform.parent, bale.attachedRigidbody.isKinematic));
    }

    [Fact]
    public void HayShowsTuftsAndWithFeedWaterHayAndTwoPigsAPigIsBornEachSecond()
    {
        Load("game");
        var paddock = One<Paddock>();
        // Each bale adds 20%, so five make 100% and every tuft shows.
        for (int i = 0; i < 5; i++) Into(paddock, Bale());
        Assert.Equal("100%", paddock.indicator.text);
        Assert.All(paddock.grass, g => Assert.True(g.activeSelf));
        // A sixth is refused with a popup and the count stays at 5.
        Into(paddock, Bale());
        Assert.Equal(("Слишком много сена", 5), (One<InGamePopup>().text.text, paddock.HayCount));

        Plug(TraktorInstrumentType.TentPricep);
        Buy(CarEvents.Dealer, Gm.dealer, "pigsButton");
        // One click buys two pigs; home closes the dealer without buying more.
        Click(Gm.dealer, "homeButton");
        Leave(CarEvents.Dealer);
        Visit(CarEvents.AreaForPigsUnload);
        One<WaterTanks>().FillingLevel = 100f; // as poured from the trailer
        EngineHost.Run(1f);
        Assert.Equal(2, paddock.PigsCount); // no feed: no pig
        BuyFeed();
        Visit(CarEvents.FeederArea);
        // With feed, water, hay and two pigs, one second brings one birth: water 100 → 70 and hay
        // 100 → 80.
        EngineHost.Run(1f);
        Assert.Equal((3, "70%", "80%", 20), (paddock.PigsCount, One<WaterTanks>().indicator.text, paddock.indicator.text, paddock.grass.Count(g => g.activeSelf)));
        Assert.All(Feeders, f => Assert.Equal(60f, f.FillingLevel));
        EngineHost.Run(3f); // two more, then the feeders are empty
        // After three births water is 100 − 3 × 30 = 10%, and the player data's pig list has the
        // same five.
        Assert.Equal((5, 5, "10%"), (paddock.PigsCount, PlayerData.instance.pigs.Count, One<WaterTanks>().indicator.text));

        Pig pig = One<Pig>();
        // The pig is set walking, with timethink raised far above the 20 s the loop covers.
        pig.state = Pig.State.Walk;
        pig.timethink = 10000;
        Vector3 start = pig.transform.position;
        float farthest = 0f;
        int passed = 0;
        for (int i = 0; i < 1000; i++) // 20 s; its route is a loop, so where it ends is left to chance
        {
            // nextWayPoint is taken before the step; a different value after it means the pig has
            // just moved past waypoint next.
            int next = pig.nextWayPoint;
            EngineHost.Step();
            farthest = Mathf.Max(farthest, Vector3.Distance(start, pig.transform.position));
            if (pig.nextWayPoint == next) continue;
            passed++;   // it moves on to its next waypoint only once it is there
            // Only the horizontal offset counts, so height differences are ignored; 0.1 is slack
            // over stoppingDistance.
            Vector3 off = pig.transform.position - pig.wayPoints[next].position;
            Assert.True(new Vector2(off.x, off.z).magnitude < pig.stoppingDistance + 0.1f, "left waypoint " + next + " at " + off);
        }
        Assert.True(pig.GetComponent<Animator>().GetBool("walk"));
        // It must have moved more than 5 units from its start and passed at least two waypoints.
        Assert.True(farthest > 5f && passed > 1);
    }

    [Fact]
    public void TheFeedTrailerTakesBoughtSeedsToTheHomeStore()
    {
        Load("game");
        BuyFeed();
        var cargo = One<ShopCargo>();
        // The feed purchase also marks seeds bought and shows them in the trailer's cargo.
        GameObject seeds = cargo.transform.Find("Cargo/seedObject").gameObject;
        Assert.Equal((true, true), (cargo.SeedsBought, seeds.activeSelf));
        // The cargo's collider entering the home station unloads the seeds and counts one delivery
        // task.
        Into(Station(CarEvents.Home), cargo.gameObject);
        Assert.Equal((false, false, 1), (cargo.SeedsBought, seeds.activeSelf, Gm.taskController.DeliveredToHomeStore));
    }

    [Fact]
    public void InMissionsTheTasksStationsAreLitAndWhatTheTaskNeedsStartsFull()
    {
        // Missions is set once, before any scene loads, and holds for every round.
        PlayerData.GameRegime = GameRegime.Missions;
        var kinds = new[] { ItemType.TakeMilk, ItemType.SoldMilk, ItemType.MixerToFeeder, ItemType.WaterBought };
        for (int i = 0; i < kinds.Length; i++)
        {
            EngineHost.Load("game");
            // The level is the index of the first task needing that action; FindIndex gives −1 if
            // there is none.
            PlayerData.missionLevel = Array.FindIndex(Gm.taskController.tasks, t => t.actionRequired == kinds[i]);
            // The level is set after loading, and the short run lets the scene set that task up
            // before the check.
            EngineHost.Run(0.1f);
            // texts is ordered like kinds, so texts[i] is the store the i-th task starts full:
            // milking station, milk truck, mixer, water trailer.
            Text[] texts = { One<MilkStation>().indicator, Gm.containerMilkTruckText, One<KUHN>().indicator, Gm.containerWaterPricepText };
            Assert.Equal("100%", texts[i].text);
        }
        // Only the last round's scene is checked: the water task lights the water shop and tanks
        // but not the feed shop or forest.
        Assert.Equal((true, true, false, false), (Lit(CarEvents.WaterShop), Lit(CarEvents.WaterTanksArea), Lit(CarEvents.Shop), Lit(CarEvents.Forest)));
    }
}
