// The game scene, built in code: Missions. The 30 career levels in TaskController.tasks by
// PlayerData.missionLevel (levels start at 1, as the menu's unlocking and the tutorial read them; 0 is a
// placeholder), each of a task kind TaskController.Init knows, its zone at the field, implement or station
// where its item is counted, and what its task brings out (cut grass, bales, a feed sack); the tutorial on
// the first level and a checkpoint route with a finish on the refuel level; the free-ride task givers, one
// per car, each with its finish; and the logging truck whose logs the free-ride tasks reset.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    public const int RefuelLevel = 10;

    /// <summary>The career levels by number (0 is a placeholder): their kind, car, quantity and text. Harvest
    /// is only on level 2, where the crop grows, and one field gives one; the kinds that can be won on any
    /// level fill the later ones with larger quantities. The menu's level buttons choose these cars.</summary>
    public static readonly (ItemType kind, CarType car, int quantity, string text)[] Levels = {
        (ItemType.Harvest, CarType.Traktor, 0, ""),
        (ItemType.MakeTuk, CarType.Traktor, 1, "Plug the baler and make a hay bale from the cut grass"),
        (ItemType.Harvest, CarType.Harvester, 1, "Harvest the wheat field with the harvester"),
        (ItemType.FeedBought, CarType.Traktor, 1, "Buy feed at the shop"),
        (ItemType.FeedToMixer, CarType.JCB, 1, "Load the feed sack into the mixer"),
        (ItemType.TukToMixer, CarType.JCB, 2, "Load 2 hay bales into the mixer"),
        (ItemType.MixerToFeeder, CarType.Traktor, 1, "Pour the mixer into the feeders"),
        (ItemType.MixerToField, CarType.Traktor, 1, "Bring the mixer to its area"),
        (ItemType.TakeMilk, CarType.Traktor, 1, "Take the milk from the milking station"),
        (ItemType.SoldMilk, CarType.Traktor, 1, "Sell the milk at the dairy"),
        (ItemType.Refuel, CarType.Traktor, 1, "Follow the arrow to the gas station\\nand refuel"),
        (ItemType.Repaired, CarType.Traktor, 1, "Repair the tractor at the workshop"),
        (ItemType.PigBought, CarType.Traktor, 1, "Buy pigs at the dealer and bring them to the pen"),
        (ItemType.TukToPaddock, CarType.JCB, 1, "Bring a hay bale into the pig pen"),
        (ItemType.WaterBought, CarType.Traktor, 1, "Pour the water into the tanks"),
        (ItemType.SellPigs, CarType.Traktor, 1, "Take the pigs from the pen to the dealer"),
        (ItemType.MakeTuk, CarType.Traktor, 2, "Make 2 hay bales with the baler"),
        (ItemType.FeedBought, CarType.Traktor, 2, "Buy feed twice: unload it at the feeders between"),
        (ItemType.MixerToField, CarType.Traktor, 2, "Bring the mixer to its area 2 times"),
        (ItemType.PigBought, CarType.Traktor, 2, "Bring 4 bought pigs to the pen 2 times"),
        (ItemType.TukToPaddock, CarType.JCB, 2, "Bring 2 hay bales into the pig pen"),
        (ItemType.SellPigs, CarType.Traktor, 2, "Fetch pigs from the pen 2 times"),
        (ItemType.MakeTuk, CarType.Traktor, 3, "Make 3 hay bales with the baler"),
        (ItemType.FeedBought, CarType.Traktor, 3, "Buy feed 3 times"),
        (ItemType.MixerToField, CarType.Traktor, 3, "Bring the mixer to its area 3 times"),
        (ItemType.PigBought, CarType.Traktor, 3, "Bring 4 bought pigs to the pen 3 times"),
        (ItemType.TukToPaddock, CarType.JCB, 3, "Bring 3 hay bales into the pig pen"),
        (ItemType.SellPigs, CarType.Traktor, 3, "Fetch pigs from the pen 3 times"),
        (ItemType.MakeTuk, CarType.Traktor, 4, "Make 4 hay bales with the baler"),
        (ItemType.MixerToField, CarType.Traktor, 4, "Bring the mixer to its area 4 times"),
        (ItemType.TukToPaddock, CarType.JCB, 5, "Bring 5 hay bales into the pig pen"),
    };

    static void BuildMissions()
    {
        Transform root = Obj("Missions").transform;
        CarInteraction[] stations = Object.FindObjectsOfType<CarInteraction>();
        Transform At(CarEvents e) => System.Array.Find(stations, s => s.carStat == e).transform;
        Transform field = Object.FindObjectOfType<Field>().transform, mixer = Object.FindObjectOfType<KUHN>().transform;

        // the refuel level's route to the gas station: the first checkpoint passes the arrow to the second,
        // the last hides it; the finish is at the station
        Vector3 gas = At(CarEvents.Refilling).position;
        Checkpoint first = Add<Checkpoint>("Checkpoint1", root, gas * 0.5f);
        Checkpoint last = Add<Checkpoint>("Checkpoint2", root, gas * 0.75f);
        SetField(first, "newTarget", last.transform);
        GameObject finish = Obj("Finish", root, gas, typeof(FinishMission));
        foreach (GameObject go in new[] { first.gameObject, last.gameObject, finish }) go.SetActive(false);

        var zones = new System.Collections.Generic.Dictionary<ItemType, Transform> {
            { ItemType.Harvest, field }, { ItemType.MakeTuk, field }, { ItemType.FeedBought, At(CarEvents.Shop) },
            { ItemType.FeedToMixer, mixer }, { ItemType.TukToMixer, mixer }, { ItemType.MixerToFeeder, At(CarEvents.FeederArea) },
            { ItemType.MixerToField, At(CarEvents.AreaForMixer) }, { ItemType.TakeMilk, At(CarEvents.MilkStaion) },
            { ItemType.SoldMilk, At(CarEvents.DairyFactory) }, { ItemType.Refuel, first.transform },
            { ItemType.Repaired, At(CarEvents.Repairing) }, { ItemType.PigBought, At(CarEvents.AreaForPigsUnload) },
            { ItemType.TukToPaddock, Object.FindObjectOfType<Paddock>().transform }, { ItemType.WaterBought, At(CarEvents.WaterTanksArea) },
            { ItemType.SellPigs, At(CarEvents.AreaForPigsUnload) },
        };
        taskController.tasks = new Task[Levels.Length];
        taskController.tasks[0] = NewTask();
        for (int i = 1; i < Levels.Length; i++)
        {
            Task t = taskController.tasks[i] = NewTask();
            (t.actionRequired, t.carType, t.quantityActionRequired, t.description) = Levels[i];
            t.position = zones[t.actionRequired];
            t.radius = 10f;
            t.reward = 100 * i;
            t.setObjectsActiveForTask.objects = LevelObjects(root, i, t.actionRequired, t.quantityActionRequired);
        }
        taskController.tasks[1].setObjectsActiveForTask.objects = taskController.tasks[1].setObjectsActiveForTask.objects.Append(Tutorial()).ToArray();
        taskController.tasks[RefuelLevel].setObjectsActiveForTask.objects = new[] { first.gameObject, finish };

        // free ride: a task giver for each car, its marker, and the finish its task shows while it runs
        CarType[] cars = { CarType.Traktor, CarType.Harvester, CarType.JCB };
        string[] texts = { "Bring the tractor to the sawmill", "Drive the harvester to the far field", "Take the loader to the warehouse" };
        for (int i = 0; i < cars.Length; i++)
        {
            var giver = Add<TaskGiver>(cars[i] + "TaskGiver", root, new Vector3(-20f + 20f * i, 0f, 30f));
            giver.activeMarker = Obj("Marker", giver.transform, new Vector3(0f, 5f, 0f));
            GameObject end = Obj(cars[i] + "TaskFinish", root, new Vector3(-300f + 300f * i, 0f, -300f), typeof(FinishMission));
            end.SetActive(false);
            Task t = giver.task;
            t.position = end.transform;
            t.radius = 10f;
            t.carType = cars[i];
            t.description = texts[i];
            t.setObjectsActiveForTask.objects = new[] { end };
            t.setObjectsInactiveAfterTask.objects = new[] { end };
        }

        var truck = Add<LoggingTruckSpawnLogs>("LoggingTruck", root, new Vector3(-60f, 0f, 30f));
        truck.trailer = Obj("Trailer", truck.transform, new Vector3(0f, 0f, -8f)).transform;
        truck.loggingTruckLogs = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject log = Obj("TruckLog" + i, truck.trailer, new Vector3(0f, 1f + i, 0f), typeof(BoxCollider), typeof(Rigidbody), typeof(LoggingTruckLog));
            log.SetActive(false);
            truck.loggingTruckLogs[i] = log.transform;
        }
    }

    /// <summary>What a level's task brings out: cut grass for the baler (five a bale), the bales and the
    /// feed sack that the loader carries to the mixer or the pen.</summary>
    static GameObject[] LevelObjects(Transform root, int level, ItemType kind, int quantity)
    {
        Transform at = Obj("Level" + level, root).transform;
        GameObject Put(GameObject prefab, Vector3 position)
        {
            GameObject go = Object.Instantiate(prefab, position, Quaternion.identity, at);
            go.SetActive(false);
            return go;
        }
        Field field = Object.FindObjectOfType<Field>();
        Vector3 mixer = Object.FindObjectOfType<KUHN>().transform.position, pen = Object.FindObjectOfType<Paddock>().transform.position;
        switch (kind)
        {
            case ItemType.MakeTuk:
                return Enumerable.Range(0, 5 * quantity).Select(k =>
                {
                    GameObject grass = Put(gm.cutGrass, field.transform.position + new Vector3(k % 10 * 2f - 9f, 0f, -15f - k / 10 * 2f));
                    var cell = grass.GetComponent<FieldCell>();
                    cell.cellInfo.state = FieldState.ReadyToTukMake;
                    cell.fieldRef = field;
                    cell.cutGrass.SetActive(true);
                    return grass;
                }).ToArray();
            case ItemType.TukToMixer:
                return Enumerable.Range(0, quantity).Select(k => Put(gm.hay, mixer + new Vector3(-6f, 0f, 3f * k))).ToArray();
            case ItemType.FeedToMixer:
                return new[] { Put(gm.feedPackage, mixer + new Vector3(6f, 0f, 0f)) };
            case ItemType.TukToPaddock:
                return Enumerable.Range(0, quantity).Select(k => Put(gm.hay, pen + new Vector3(20f, 0f, 3f * k))).ToArray();
        }
        return new GameObject[0];
    }

    /// <summary>A task as a scene file holds it: its object sets are there, empty.</summary>
    static Task NewTask()
    {
        var t = new Task { description = "", special_name = "" };
        t.setObjectsActiveForTask = new ObjectSet { objects = new GameObject[0] };
        t.setObjectsInactiveForTask = new ObjectSet { objects = new GameObject[0] };
        t.setObjectsInactiveAfterTask = new ObjectSet { objects = new GameObject[0] };
        t.setObjectsActiveAfterTask = new ObjectSet { objects = new GameObject[0] };
        return t;
    }

    /// <summary>The tutorial window: itself the button that pages on, with its text and pointer arrow.</summary>
    static GameObject Tutorial()
    {
        GameObject panel = Panel("Tutorial", hud, false);
        panel.AddComponent<Button>();
        var tutorial = panel.AddComponent<TutorialMessages>();
        tutorial.messages = new[] { "Welcome to the farm!", "Drive with the pedals and the steering wheel.", "Good luck!" };
        tutorial.tutorialButtonRectTr = panel.GetComponent<RectTransform>();
        tutorial.arrowRectTr = Obj("TutorialArrow", panel.transform, Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>();
        return panel;
    }
}
