// The game scene, built in code: Missions. The career levels in TaskController.tasks by
// PlayerData.missionLevel (levels start at 1, as the menu's unlocking and the tutorial read them; 0 is a
// placeholder), one for each task kind TaskController.Init knows, its zone at the field, implement or
// station where its item is counted, the tutorial on the first level and a checkpoint route with a finish
// on the refuel level; the free-ride task givers, one per car, each with its finish; and the logging truck
// whose logs the free-ride tasks reset.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class GameScene
{
    public const int RefuelLevel = 10;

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

        var levels = new (ItemType kind, CarType car, Transform zone, int quantity, string text)[] {
            (ItemType.Harvest, CarType.Harvester, field, 10, "Harvest 10 units of wheat on the field"),
            (ItemType.MakeTuk, CarType.Traktor, field, 5, "Make 5 hay bales with the baler"),
            (ItemType.FeedBought, CarType.Traktor, At(CarEvents.Shop), 1, "Buy feed at the shop"),
            (ItemType.FeedToMixer, CarType.JCB, mixer, 1, "Load a feed sack into the mixer"),
            (ItemType.TukToMixer, CarType.JCB, mixer, 2, "Load 2 hay bales into the mixer"),
            (ItemType.MixerToFeeder, CarType.Traktor, At(CarEvents.FeederArea), 1, "Pour the mixer into the feeders"),
            (ItemType.MixerToField, CarType.Traktor, At(CarEvents.AreaForMixer), 1, "Bring the mixer to its area"),
            (ItemType.TakeMilk, CarType.Traktor, At(CarEvents.MilkStaion), 1, "Take the milk from the milking station"),
            (ItemType.SoldMilk, CarType.Traktor, At(CarEvents.DairyFactory), 1, "Sell the milk at the dairy"),
            (ItemType.Refuel, CarType.Traktor, first.transform, 1, "Follow the arrow to the gas station\\nand refuel"),
            (ItemType.Repaired, CarType.Traktor, At(CarEvents.Repairing), 1, "Repair the tractor at the workshop"),
            (ItemType.PigBought, CarType.Traktor, At(CarEvents.AreaForPigsUnload), 1, "Buy pigs at the dealer and bring them to the pen"),
            (ItemType.TukToPaddock, CarType.JCB, Object.FindObjectOfType<Paddock>().transform, 1, "Bring a hay bale into the pig pen"),
            (ItemType.WaterBought, CarType.Traktor, At(CarEvents.WaterTanksArea), 1, "Buy water and pour it into the tanks"),
            (ItemType.SellPigs, CarType.Traktor, At(CarEvents.AreaForPigsUnload), 1, "Sell the pigs at the dealer"),
        };
        taskController.tasks = new Task[levels.Length + 1];
        taskController.tasks[0] = NewTask();
        for (int i = 0; i < levels.Length; i++)
        {
            Task t = taskController.tasks[i + 1] = NewTask();
            (t.actionRequired, t.carType, t.position, t.quantityActionRequired, t.description) = levels[i];
            t.radius = 10f;
            t.reward = 100 * (i + 1);
        }
        taskController.tasks[1].setObjectsActiveForTask.objects = new[] { Tutorial() };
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
