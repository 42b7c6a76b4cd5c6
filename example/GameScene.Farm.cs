// The game scene, built in code: Farm. A station (CarInteraction, with its Highlight arrow) for each
// CarEvents value on a ring around the middle; the feed shop, dealer and water shop panels; the farm's
// implements (feed trailer, KUHN mixer, pig trailer, water trailer), which join the fields' implements;
// two cow feeders, the milking station and milk truck, the water tanks, the pig pen and the loader's bucket.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    static void BuildFarm()
    {
        Transform farm = Obj("Farm").transform;
        // Missions later instantiates hay and feedPackage as bales and sacks, so each clone
        // carries a Package too.
        gm.hay.AddComponent<Package>();
        gm.feedPackage.AddComponent<Package>();

        // the stations
        int count = Enum.GetValues(typeof(CarEvents)).Length;
        foreach (CarEvents e in Enum.GetValues(typeof(CarEvents)))
        {
            // Each enum value is placed on a circle of radius 200 at angle value · 2π / count. For
            // example, with 4 values, value 1 gives π/2, which places the station at about (0, 0,
            // 200). The spacing is even only when the values run 0 to count - 1.
            double a = (int)e * 2 * Math.PI / count;
            var station = Obj(e + "Station", farm, new Vector3(200f * (float)Math.Cos(a), 0f, 200f * (float)Math.Sin(a)), typeof(BoxCollider)).AddComponent<CarInteraction>();
            station.carStat = e;
            station.GetComponent<BoxCollider>().isTrigger = true;
            // The station trigger is 10 by 5 by 10 units.
            station.GetComponent<BoxCollider>().size = new Vector3(10f, 5f, 10f);
            // A Highlight child, 5 units up, starts inactive.
            Obj("Highlight", station.transform, Vector3.up * 5f).SetActive(false);
            if (e == CarEvents.FeederArea) station.tag = "feederArea";
            if (e == CarEvents.Forest) station.gameObject.AddComponent<PlaySoundOnTrigger>();
        }

        // the shops
        gm.shop = ShopPanel<Shop>("Shop", "feedButton", "feedPriceText");
        gm.dealer = ShopPanel<Dealer>("Dealer", "pigsButton", "pigsPriceText");
        gm.waterShop = ShopPanel<WaterShop>("WaterShop", "waterButton", "pigsPriceText");
        var npc = Panel("NPC", gm.shop.transform).AddComponent<ChangeNPCImage>();
        npc.npcVariants = new[] { new Sprite { name = "farmer" }, new Sprite { name = "seller" } };
        // moneyText was filled by ShopPanel through its "moneyText" field.
        gm.shop.moneyText.gameObject.AddComponent<MoneyCounter>();

        // feeders, milk and water
        var feeders = new CowFeeder[2];
        // The two feeders sit at x = -60 and x = -52. This same array is shared with the milk
        // station (194), the KUHN mixer (220) and the pen (251).
        for (int i = 0; i < 2; i++)
        {
            feeders[i] = Add<CowFeeder>("CowFeeder" + i, farm, new Vector3(-60f + 8f * i, 0f, 60f));
            Obj("Full", feeders[i].transform);
            feeders[i].indicator = Txt("Indicator", feeders[i].transform, "0%");
        }
        var milk = Add<MilkStation>("MilkStation", farm, new Vector3(-60f, 0f, 80f));
        milk.cowFeeders = feeders;
        milk.indicator = Txt("Indicator", milk.transform);
        GameObject truck = Obj("MilkTruck", farm, new Vector3(-80f, 0f, 80f), typeof(BoxCollider), typeof(Rigidbody), typeof(MilkTruck));
        truck.tag = "Player";
        // The left side of the assignment is evaluated first, so the WaterTanks child already
        // exists when farm.Find looks it up.
        Add<WaterTanks>("WaterTanks", farm, new Vector3(-40f, 0f, 80f)).indicator = Txt("Indicator", farm.Find("WaterTanks"), "0%");

        // the implements
        var pricep = Implement(farm, TraktorInstrumentType.PricepContainer, new Vector3(-20f, 0f, -40f)).AddComponent<Pricep>();
        pricep.cargo = Obj("Cargo", pricep.transform, Vector3.up).transform;
        pricep.unloadPoint = Obj("UnloadPoint", pricep.transform, new Vector3(0f, 0f, -4f)).transform;
        pricep.feedPackage = Obj("FeedPackage", pricep.cargo, Vector3.zero, typeof(BoxCollider), typeof(Rigidbody), typeof(Package));
        pricep.feedPackage.tag = "feedPackage";
        // The sack starts hidden under the cargo. UnloadingArea (214) is given this same object.
        pricep.feedPackage.SetActive(false);
        var cargo = pricep.gameObject.AddComponent<ShopCargo>();
        foreach (string f in new[] { "seedObject", "fertilizeObject" })
        {
            GameObject load = Obj(f, pricep.cargo);
            load.SetActive(false);
            // seedObject and fertilizeObject are set by name on ShopCargo. Each load starts
            // inactive.
            SetField(cargo, f, load);
        }
        Add<UnloadingArea>("UnloadingArea", farm, new Vector3(-60f, 0f, 50f)).feedPackage = pricep.feedPackage;

        GameObject mixer = Implement(farm, TraktorInstrumentType.Mixer, new Vector3(-40f, 0f, -40f));
        var kuhn = mixer.AddComponent<KUHN>();
        kuhn.type = TraktorInstrumentType.Mixer;
        // This reads the Mixer slot of trailersGUI, so that slot must hold a GUI object before
        // this runs, or .transform throws.
        kuhn.indicator = Txt("MixerText", gm.trailersGUI[(int)TraktorInstrumentType.Mixer].transform);
        kuhn.cowFeeders = feeders;
        foreach (string f in new[] { "lowerLevel", "MiddleLevel", "upperLevel" })
            SetField(kuhn, f, Obj(f, mixer.transform).transform);
        var upload = Add<UploadArea>("UploadArea", mixer.transform, Vector3.up * 2f);
        upload.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The UploadArea refers to the TraktorInstrument that Implement added to the mixer.
        upload.instrument = mixer.GetComponent<TraktorInstrument>();

        Implement(farm, TraktorInstrumentType.TentPricep, new Vector3(-60f, 0f, -40f)).AddComponent<PigsPricep>();
        var water = Implement(farm, TraktorInstrumentType.WaterPricep, new Vector3(-80f, 0f, -40f)).AddComponent<WaterPricep>();
        water.indicator = Txt("Indicator", water.transform, "0%");

        // the pig pen: two routes of waypoints, three spawn points, 25 grass tufts
        var paddock = Obj("Paddock", farm, new Vector3(-120f, 0f, 60f), typeof(BoxCollider)).AddComponent<Paddock>();
        paddock.GetComponent<BoxCollider>().isTrigger = true;
        // The pen trigger is 30 by 5 by 30 units.
        paddock.GetComponent<BoxCollider>().size = new Vector3(30f, 5f, 30f);
        paddock.waypoints = Obj("Waypoints", paddock.transform).transform;
        for (int r = 0; r < 2; r++)
        {
            Transform route = Obj("Route" + r, paddock.waypoints).transform;
            for (int k = 0; k < 4; k++)
                Obj("Waypoint" + k, route, new Vector3((k % 2 * 2 - 1) * (10f - 4f * r), 0f, (k / 2 * 2 - 1) * 10f));
        }
        paddock.spawnPoints = Obj("SpawnPoints", paddock.transform).transform;
        // Spawn points at x = -4, 0 and 4.
        for (int i = 0; i < 3; i++) Obj("SpawnPoint" + i, paddock.spawnPoints, new Vector3(4f * i - 4f, 0f, 0f));
        paddock.grass = new GameObject[25];
        for (int i = 0; i < 25; i++)
        {
            // This is a 5-by-5 grid spaced 2 apart, running from -4 to 4 on both x and z. For
            // example, i = 7 gives x = 2 · 2 - 4 = 0 and z = 1 · 2 - 4 = -2. Each tuft starts
            // hidden.
            paddock.grass[i] = Obj("Grass" + i, paddock.transform, new Vector3(i % 5 * 2f - 4f, 0f, i / 5 * 2f - 4f));
            paddock.grass[i].SetActive(false);
        }
        paddock.indicator = Txt("Indicator", paddock.transform, "0%");
        // ToList makes a new list that holds the same feeder objects.
        paddock.feeders = feeders.ToList();
        paddock.pig = Prefab("Pig", typeof(Animator), typeof(Pig));
        var body = paddock.pig.AddComponent<CharacterController>();
        // The CharacterController's center is raised 1 unit.
        body.center = Vector3.up;
        paddock.pig.GetComponent<Pig>().stoppingDistance = 1f;

        // the loader's arm: its animator, the arm button and the bucket that carries a bale
        loader.view.AddComponent<Animator>();
        loader.view.AddComponent<JCBController>();
        Btn("JCBButton", gm.individualJCBGUI);
        var bucket = Add<JCB>("Bucket", loader.view.transform, new Vector3(0f, 1f, 4f));
        bucket.gameObject.AddComponent<BoxCollider>().isTrigger = true;
    }

    /// <summary>
    /// Creates a panel under hud, adds T, and fills five fields by name: the buy button, Home,
    /// Earn, the money text and the price text. The Buy and Home buttons get labels but no
    /// handlers.
    /// </summary>
    static T ShopPanel<T>(string name, string buyButton, string priceText) where T : MonoBehaviour
    {
        GameObject panel = Panel(name, hud, false);
        var shop = panel.AddComponent<T>();
        SetField(shop, buyButton, Btn("Buy", panel.transform, null, "BUY"));
        SetField(shop, "homeButton", Btn("Home", panel.transform, null, "HOME"));
        SetField(shop, "earnButton", Btn("Earn", panel.transform));
        SetField(shop, "moneyText", Txt("Money", panel.transform));
        SetField(shop, priceText, Txt("Price", panel.transform));
        return shop;
    }

    /// <summary>An implement the tractor plugs: tagged Instrument, with its anti-space collider; it joins fieldsController's list.</summary>
    static GameObject Implement(Transform parent, TraktorInstrumentType type, Vector3 position)
    {
        // The object is named by the enum's text, so two implements of the same type would share a
        // name.
        GameObject go = Obj(type.ToString(), parent, position, typeof(BoxCollider), typeof(Rigidbody), typeof(TraktorInstrument));
        go.tag = "Instrument";
        go.GetComponent<TraktorInstrument>().type = type;
        go.GetComponent<Rigidbody>().isKinematic = true;
        Obj("AnitSpaceCollider", go.transform, Vector3.zero, typeof(BoxCollider));
        // Enumerable.Concat throws on a null source, so instrumentTransforms must be non-null
        // before the first call. Each call appends one entry to the end.
        fieldsController.instrumentTransforms = fieldsController.instrumentTransforms.Concat(new[] { go.transform }).ToArray();
        return go;
    }
}
