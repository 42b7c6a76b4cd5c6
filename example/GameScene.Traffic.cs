// The game scene, built in code: Traffic (pooled cars on a waypoint ring, the far parked cars the optimizer
// switches) and Towing (a tow truck with both tow tips, the logging truck it tows, the timer and the damage
// counter).
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    public const int RoadLayer = 10, DamageLevel = 11;  // DamageLevel: the repair mission counts the towed car's collisions

    static void BuildTraffic()
    {
        // the waypoint ring around the farm: node 2 is a red light, node 5 an action stop
        Transform traffic = Obj("Traffic", null, Vector3.zero, typeof(TrafficManager)).transform;
        Transform nodeRoot = Obj("Nodes", traffic, Vector3.zero, typeof(DrawWp)).transform;
        var nodes = new Waypoint[8];
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i] = Add<Waypoint>("Node" + i, nodeRoot, Quaternion.Euler(0f, i * 45f, 0f) * Vector3.forward * 50f);
            nodes[i].tag = "Node";
        }
        for (int i = 0; i < nodes.Length; i++) nodes[i].possibleNodes = new[] { nodes[(i + 1) % nodes.Length].gameObject };
        nodes[2].trafficNode = nodes[2].redLight = true;
        nodes[5].actionNode = true;

        // a road whose ground layer spawns trucks instead of cars
        GameObject road = Obj("Road", traffic, new Vector3(0f, -0.4f, -400f), typeof(BoxCollider));
        road.layer = RoadLayer;
        road.GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);

        // cars appear outside the ring, clear of the parked player cars inside it
        bots.min_spawn_radius = 55f;
        bots.max_spawn_radius = 80f;
        bots.destroy_radius_sqr = 120f * 120f;
        bots.max_objects = 4;
        bots.respawn_cd = 2f;
        bots.layer_mask = (1 << GroundLayer) | (1 << RoadLayer);
        bots.setOfBot = new[] {
            new BotSet { objectWithAllowedLayer = terrain.gameObject, keys = new[] { "Car" }, density = 4 },
            new BotSet { objectWithAllowedLayer = road, keys = new[] { "Truck" }, density = 2 } };
        PoolKind("Car", 1);
        PoolKind("Truck", 0);

        // parked cars near (off the cars' routes) and far, switched by distance
        Transform parked = Obj("ParkedCars", traffic, Vector3.zero, typeof(CarOptimizer)).transform;
        TrafficCar("ParkedNear", parked, new Vector3(70f, 0f, -70f)).curNode = nodes[6].gameObject;
        TrafficCar("ParkedFar", parked, new Vector3(0f, 0f, 300f)).curNode = nodes[2].gameObject;
        Obj("BrakeZone", Obj("BrakeZones", traffic, Vector3.zero, typeof(RCCAIBrakeZonesContainer)).transform,
            new Vector3(50f, 0f, 0f), typeof(BoxCollider), typeof(RCCAIBrakeZone)).GetComponent<BoxCollider>().isTrigger = true;

        BuildTowing();
    }

    static void PoolKind(string key, int ready)
    {
        Transform kind = Obj(key, pool.transform).transform;
        for (int i = 0; i <= ready; i++) TrafficCar(key, kind, Vector3.zero).gameObject.SetActive(false);
    }

    static CarAI TrafficCar(string name, Transform parent, Vector3 position)
    {
        var car = Add<CarAI>(name, parent, position);
        car.tag = "TrafficCar";
        var box = car.gameObject.AddComponent<BoxCollider>();
        box.center = Vector3.up;
        box.size = new Vector3(2f, 2f, 4f);
        car.citySpeed = 15f;
        car.highWaySpeed = 25f;
        car.doesActions = true;
        return car;
    }

    static void BuildTowing()
    {
        // the tow truck: its own car controller with the tow on, the hand the joint goes on, both tow tips
        GameObject truck = Obj("TowTruck", null, new Vector3(-100f, 0f, -80f), typeof(BoxCollider), typeof(Rigidbody), typeof(RCCCarControllerV2));
        truck.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 8f);
        truck.GetComponent<RCCCarControllerV2>().towOn = true;
        var tow = truck.AddComponent<TowController>();
        tow.standartOffset = new Vector3(0f, 1f, 6f);
        tow.carHand = Obj("CarHand", truck.transform, new Vector3(0f, 1f, -5f), typeof(Rigidbody));
        tow.towTipLeft = TowTip("TowTipLeft", truck.transform, -1f);
        tow.towTipRight = TowTip("TowTipRight", truck.transform, 1f);
        tow.attachCar = Btn("AttachCarButton", gm.rccCanvas.transform, tow.ClickedAttach, "ATTACH");
        tow.attachCar.gameObject.AddComponent<RCCUIDashboardButton>();
        SetField(tow, "towObject", tow.attachCar.gameObject);
        SetField(tow, "towCollider", truck.GetComponent<BoxCollider>());
        var timer = Add<Timer>("Timer", truck.transform);
        timer.towController = tow;
        timer.timerText = Txt("TimerText", hud);
        SetField(tow, "timer", timer);
        truck.AddComponent<DriveMode>().playerCarGO = truck;
        truck.AddComponent<CraneMode>().playerCarGO = truck;
        truck.GetComponent<CraneMode>().enabled = false;

        // the logging truck to tow: logs that get bodies while it is towed, their rope, its bed
        GameObject car = Obj("LoggingTruckEvac", null, new Vector3(-100f, 0f, -92f), typeof(BoxCollider), typeof(Rigidbody), typeof(CarEvacuation));
        car.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 8f);
        var towedCar = car.GetComponent<CarEvacuation>();
        towedCar.halo = Obj("Halo", car.transform, Vector3.up * 4f);
        towedCar.halo.SetActive(false);
        towedCar.hookPos = Obj("HookPos", car.transform, new Vector3(0f, 1f, 4f)).transform;
        var kostil = car.AddComponent<LogKostil>();
        kostil.logGameobjects = new GameObject[2];
        for (int i = 0; i < 2; i++)
            kostil.logGameobjects[i] = Obj("Log" + i, car.transform, new Vector3(0f, 3f + i, -1f), typeof(BoxCollider), typeof(Log));
        Obj("Rope", car.transform, Vector3.up * 4f, typeof(LineRenderer), typeof(Rope));
        Obj("Bed", car.transform, new Vector3(0f, 2f, -1f), typeof(BoxCollider), typeof(LogTrigger)).GetComponent<BoxCollider>().isTrigger = true;
        GameObject cargo = Obj("CargoLog", null, new Vector3(-104f, 0.5f, -92f), typeof(BoxCollider), typeof(LogDestroy));
        cargo.tag = "Cargo";
        Obj("EvacuationZone", null, new Vector3(-100f, 0f, -140f), typeof(BoxCollider), typeof(EvacuationZone)).GetComponent<BoxCollider>().isTrigger = true;

        // the counter of the towed car's collisions on the damage level
        var damage = Add<DamageController>("DamageController");
        damage.damageObj = Panel("Damage", hud);
        damage.damageText = Txt("Text", damage.damageObj.transform);
        damage.levels = new[] { DamageLevel };

        // the gearbox switch of the player's car
        var gear = Add<TowGear>("GearBox", gm.rccCanvas.transform);
        gear.gearBoxScrollbar = Obj("Scrollbar", gear.transform, Vector3.zero, typeof(RectTransform)).AddComponent<Scrollbar>();
        gear.gearBoxButton = Btn("GearButton", gear.transform);
    }

    static Tow TowTip(string name, Transform truck, float x)
    {
        var tip = Obj(name, truck, new Vector3(x, 1f, -6f), typeof(BoxCollider), typeof(Tow));
        tip.GetComponent<BoxCollider>().isTrigger = true;
        return tip.GetComponent<Tow>();
    }
}
