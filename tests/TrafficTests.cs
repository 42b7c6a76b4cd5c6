// Traffic, towing and logs on the game scene (issue 9: jobs J16 and J17).
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads the "game" scene, drives its components by sending Unity messages and clicking
/// handlers directly, and advances time with EngineHost.Step or EngineHost.Run before checking
/// state.
/// </summary>
public class TrafficTests : GameTest
{
    static Transform Player => GameManager.instance.playerTransform;
    static BotController Bots => GameManager.instance.botController;
    /// <summary>
    /// Waypoints are found by name, so Node(2) is the object named "Node2"; GameObject.Find returns
    /// null if no active object has that name.
    /// </summary>
    static GameObject Node(int i) => GameObject.Find("Node" + i);
    static Collider Body(string name) => GameObject.Find(name).GetComponent<Collider>();
    /// <summary>
    /// The lose screen being active is how these tests detect that the game has ended in a loss.
    /// </summary>
    static bool Lost => GameManager.instance.taskController.lose_screen.activeSelf;
    /// <summary>
    /// Fakes a collision by calling OnCollisionEnter with the named object's collider and a
    /// relative velocity whose magnitude is the speed; for example, 10f gives (0, 0, 10). It also
    /// supplies one default contact point, so a handler that reads the first contact finds one.
    /// </summary>
    static void Hit(Component c, string other, float speed) => c.SendMessage("OnCollisionEnter",
        new Collision { collider = Body(other), relativeVelocity = Vector3.forward * speed, contacts = new ContactPoint[1] });

    // a player's tap: every click handler of the object gets it
    static void Click(GameObject button)
    {
        // Calling each handler directly skips raycasting, so the button does not need to be on
        // screen or under a pointer.
        foreach (IPointerClickHandler h in button.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(null));
    }

    /// <summary>
    /// Couples the evacuation car to the tow truck the way play would: the car enters both tow
    /// tips' triggers, a frame passes, then attach is clicked and one more frame runs.
    /// </summary>
    static TowController Couple()
    {
        var tow = Object.FindObjectOfType<TowController>();
        Collider car = Body("LoggingTruckEvac");
        tow.towTipLeft.SendMessage("OnTriggerEnter", car);
        tow.towTipRight.SendMessage("OnTriggerEnter", car);
        // The frame between the tip contacts and the click lets the attach button react; with only
        // one tip touching, the last tow test finds the button not interactable.
        EngineHost.Step();
        Click(tow.attachCar.gameObject);
        EngineHost.Step();
        return tow;
    }

    static CarAI OneCar()   // one car alone on the road, put on its way to node 0 as it spawns
    {
        // With a cap of one car, Single() below finds exactly one spawned object and throws
        // otherwise.
        Bots.max_objects = 1;
        // Each spawn is moved to (0, 0, 20), faces +z and heads for node 0, which overrides the
        // spawner's own choice of point and node.
        Bots.OnSpawn += c => { c.transform.position = new Vector3(0f, 0f, 20f); c.transform.rotation = Quaternion.identity; c.curNode = Node(0); };
        // One respawn cool-down plus 1.1 s is long enough for the first spawn to appear.
        EngineHost.Run(Bots.respawn_cd + 1.1f);
        return Bots.GetSpawnedObjects().Single();
    }

    [Fact]
    public void PooledCarsSpawnAroundThePlayerAndDriveTheirWaypoints()
    {
        Load("game");
        Transform kind = GameObject.Find("Pool/Car").transform;
        Vector3 at = Vector3.zero;
        GameObject start = null;
        // Only the first spawn is recorded; the null check keeps later spawns from overwriting its
        // position and node.
        Bots.OnSpawn += c => { if (start == null) { at = c.transform.position; start = c.curNode; } };
        // A cool-down plus 0.05 s gives time for one spawn only, so Single() holds.
        EngineHost.Run(Bots.respawn_cd + 0.05f);
        CarAI car = Bots.GetSpawnedObjects().Single();
        Assert.Same(kind, car.transform.parent);
        // The spawn point lies between the minimum and maximum spawn radii around the player, and
        // at ground height 0.
        Assert.InRange(Vector3.Distance(at, Player.position), Bots.min_spawn_radius, Bots.max_spawn_radius);
        Assert.Equal(0f, at.y, 3);
        // The car's first node is the node nearest its spawn point.
        Assert.Same(Bots.nodes.OrderBy(n => Vector3.Distance(n.transform.position, at)).First(), start);

        // Steps at most 250 frames, stopping early once the car has moved on from its start node.
        for (int i = 0; i < 250 && car.curNode == start; i++) EngineHost.Step();
        // The next node is the first entry in the start waypoint's possibleNodes.
        Assert.Same(start.GetComponent<Waypoint>().possibleNodes[0], car.curNode);

        EngineHost.Run(3 * Bots.respawn_cd);
        Assert.True(kind.childCount > 2);   // the pool grew past its ready car
        EngineHost.Run(5 * Bots.respawn_cd);
        // After five more cool-downs, the number of live cars has risen to max_objects and no
        // further.
        Assert.Equal(Bots.max_objects, Bots.GetSpawnedObjects().Count);
    }

    [Fact]
    public void FarCarsReturnToThePoolAndTheGroundsSetNamesTheSpawnedKind()
    {
        Load("game");
        EngineHost.Run(2 * Bots.respawn_cd + 0.05f);
        CarAI[] cars = Bots.GetSpawnedObjects().ToArray();
        Player.position = new Vector3(0f, 0f, -400f);   // over the road
        EngineHost.Run(2 * Bots.respawn_cd);
        // Once the player is 400 units away, every car from the first batch has been deactivated,
        // that is, returned to the pool.
        Assert.All(cars, c => Assert.False(c.gameObject.activeSelf));
        // Cars spawned around the new position are all parented under "Truck", the kind named by
        // the ground there.
        Assert.All(Bots.GetSpawnedObjects(), c => Assert.Equal("Truck", c.transform.parent.name));
        Assert.NotEmpty(Bots.GetSpawnedObjects());

        Player.position = new Vector3(3000f, 0f, 0f);   // off the terrain: no ground, no spawn
        EngineHost.Run(3 * Bots.respawn_cd);
        Assert.Empty(Bots.GetSpawnedObjects());
    }

    [Fact]
    public void TrafficCarStopsForThePlayerOtherCarsAndRedLightsThenRestarts()
    {
        Load("game");
        CarAI car = OneCar();
        Assert.Equal(car.citySpeed, car.speed);

        // the player's car ahead, then its trigger around the car
        Player.position = car.transform.position + car.transform.forward * 7f;
        // A single frame with the player 7 units ahead brings the car's speed to 0 at once.
        EngineHost.Step();
        Assert.Equal(0f, car.speed);
        Player.position = new Vector3(-20f, 0f, 0f);
        // 2.1 s is enough to get back to citySpeed, so the restart completes within that time.
        EngineHost.Run(2.1f);
        Assert.Equal(car.citySpeed, car.speed);
        // While the player's collider is inside the car's trigger, the car holds still for 3 s
        // even though nothing is ahead of it.
        car.SendMessage("OnTriggerEnter", Body("Traktor"));
        Vector3 at = car.transform.position;
        EngineHost.Run(3f);
        Assert.Equal(at, car.transform.position);
        car.SendMessage("OnTriggerExit", Body("Traktor"));
        EngineHost.Run(2.1f);
        Assert.Equal(car.citySpeed, car.speed);

        // a solid traffic car ahead
        GameObject other = GameObject.Find("ParkedNear");
        // A parked car 6 units ahead stops the traffic car just as the player did.
        other.transform.position = car.transform.position + car.transform.forward * 6f;
        EngineHost.Step();
        Assert.Equal(0f, car.speed);
        other.transform.position = new Vector3(70f, 0f, -70f);
        EngineHost.Run(2.1f);
        Assert.Equal(car.citySpeed, car.speed);

        // the red light's node and the action node
        foreach (int n in new[] { 2, 5 })
        {
            // The car is set one unit from node n with n as its target; one frame both stops it
            // and moves its target on to node n+1.
            car.transform.position = Node(n).transform.position + Vector3.right;
            car.curNode = Node(n);
            EngineHost.Step();
            Assert.Equal(0f, car.speed);
            Assert.Same(Node(n + 1), car.curNode);
            EngineHost.Run(2.9f);   // the pause lasts 3 to 11 s
            Assert.Equal(0f, car.speed);
            // Steps until the pause ends, or 410 frames at most.
            for (int i = 0; i < 410 && car.speed == 0f; i++) EngineHost.Step();
            Assert.True(car.speed > 0f);
            EngineHost.Run(2.1f);
            Assert.Equal(car.citySpeed, car.speed);
        }

        // a node with no linked nodes: the car leaves the road
        GameObject end = new GameObject("DeadEnd", typeof(Waypoint));
        end.GetComponent<Waypoint>().possibleNodes = new GameObject[0];
        end.transform.position = car.transform.position + Vector3.right;
        car.curNode = end;
        EngineHost.Step();
        Assert.False(car.gameObject.activeSelf);
    }

    [Fact]
    public void CarPooledWhileWaitingToRestartDrivesAndRestartsWhenSpawnedAgain()
    {
        Load("game");
        CarAI car = OneCar();
        int spawns = 0;
        // Counts only the spawns that happen after OneCar's first one.
        Bots.OnSpawn += c => spawns++;
        Player.position = car.transform.position + car.transform.forward * 7f;
        EngineHost.Step();
        Player.position = new Vector3(-20f, 0f, 0f);
        // Stopped by the player and then freed, the car is now waiting to restart; the trigger
        // entered next would keep it there.
        EngineHost.Step();   // waiting to restart, the player's trigger around it
        car.SendMessage("OnTriggerEnter", Body("Traktor"));
        Player.position = new Vector3(0f, 0f, 200f);   // the player leaves: the car is pooled and spawned again
        EngineHost.Run(1.5f);
        // Exactly one new spawn, and it reuses the same pooled CarAI instance.
        Assert.True(spawns == 1 && Bots.GetSpawnedObjects().Single() == car);
        Player.position = new Vector3(-20f, 0f, 0f);
        Vector3 at = car.transform.position;
        EngineHost.Step();
        // The respawned car moves on its first frame, so pooling cleared both the pending restart
        // and the trigger hold.
        Assert.NotEqual(at, car.transform.position);
        Player.position = car.transform.position + car.transform.forward * 7f;
        EngineHost.Step();
        Player.position = new Vector3(-20f, 0f, 0f);
        EngineHost.Run(2.1f);
        Assert.Equal(car.citySpeed, car.speed);
    }

    [Fact]
    public void CarOptimizerSwitchesFarCarsOffAndNearOnesOn()
    {
        Load("game");
        // ParkedFar is found as a sibling of ParkedNear under the same parent.
        GameObject near = GameObject.Find("ParkedNear"), far = near.transform.parent.Find("ParkedFar").gameObject;
        Assert.False(far.activeSelf);
        Player.position = new Vector3(0f, 0f, 290f);
        // 1.05 s after the player moves 290 units along z, the near car is off and the far one is
        // on.
        EngineHost.Run(1.05f);
        Assert.False(near.activeSelf);
        Assert.True(far.activeSelf);
    }

    [Fact]
    public void TowTruckCouplesTheCarBetweenBothTipsAndDecouplesIt()
    {
        Load("game");
        TowController tow = Couple();
        CarEvacuation car = Object.FindObjectOfType<CarEvacuation>();
        var rcc = tow.GetComponent<RCCCarControllerV2>();
        var joint = tow.carHand.GetComponent<ConfigurableJoint>();
        Assert.Same(car.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.Equal(new Vector3(0f, 0f, 8.96f), joint.connectedAnchor);   // the logging truck's kind
        // Coupling sets the car's state, shows its halo, marks the tow controller as coupled and
        // starts the timer, all at once.
        Assert.True(car.State == EvacuationState.Coupled && car.halo.activeSelf && rcc.towCoupled && Object.FindObjectOfType<Timer>().timerActive);
        EngineHost.Run(2.05f);
        // About 2 s after coupling, the towed car's body turns kinematic.
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("DETACH", tow.attachCar.GetComponentInChildren<Text>().text);

        Click(tow.attachCar.gameObject);
        EngineHost.Run(0.1f);
        Assert.Equal(EvacuationState.Decoupled, car.State);
        // Decoupling hides the halo, makes the body dynamic again and removes the joint component
        // from the hand.
        Assert.False(car.halo.activeSelf || car.GetComponent<Rigidbody>().isKinematic || tow.carHand.GetComponent<ConfigurableJoint>());
        Assert.Equal("ATTACH", tow.attachCar.GetComponentInChildren<Text>().text);
        Click(tow.attachCar.gameObject);   // within the 3 s cool-down: refused
        EngineHost.Run(1.1f);
        Assert.Equal(EvacuationState.Decoupled, car.State);

        // More than 3 s have now passed since decoupling, so this click is accepted.
        EngineHost.Run(2f);
        Click(tow.attachCar.gameObject);
        EngineHost.Step();
        Assert.Equal(EvacuationState.Coupled, car.State);
        rcc.towOn = false;   // the tow switched off frees the car too
        EngineHost.Step();
        Assert.Equal(EvacuationState.Decoupled, car.State);

        tow.towTipRight.SendMessage("OnTriggerExit", car.GetComponent<Collider>());
        rcc.towOn = true;
        EngineHost.Run(3.1f);
        // The button stays not interactable with one tip, and the car freed before the 2 s mark
        // never turned kinematic.
        Assert.False(tow.attachCar.interactable || car.GetComponent<Rigidbody>().isKinematic);   // one tip only; freed within 2 s of coupling, still dynamic
    }

    [Fact]
    public void TowGearSwitchesBetweenDriveAndReverseInLowGears()
    {
        Load("game");
        var rcc = Player.GetComponent<RCCCarControllerV2>();
        Button button = Object.FindObjectOfType<TowGear>().gearBoxButton;
        Assert.True(rcc.automaticGear && !rcc.reverseGear);
        Click(button.gameObject);
        // From automatic, the button selects reverse in gear 1 with manual shifting; a second
        // press restores automatic drive.
        Assert.True(rcc.reverseGear && rcc.currentGear == 1 && !rcc.automaticGear);
        Click(button.gameObject);
        Assert.True(rcc.automaticGear && !rcc.reverseGear);
        rcc.currentGear = 3;
        Click(button.gameObject);
        // In gear 3 the press does not engage reverse, because reverse is only offered in low
        // gears.
        Assert.False(rcc.reverseGear);
    }

    [Fact]
    public void HardCrashesTakeThirtySecondsOffTheTimerUntilTheGameEnds()
    {
        Load("game");
        var tow = Object.FindObjectOfType<TowController>();
        Timer timer = Object.FindObjectOfType<Timer>();
        Hit(tow, "Terrain", 10f);   // no towing yet: no time to lose
        Assert.False(timer.timerActive);

        Couple();
        EngineHost.Run(5.1f);
        Hit(tow, "Terrain", 5f);    // soft
        // The soft 5-speed hit costs nothing: the timer still reads between 174 and 175 s.
        Assert.InRange(timer.residualTime, 174f, 175f);
        Hit(tow, "Terrain", 10f);
        Hit(tow, "Terrain", 10f);   // within 5 s of the last: ignored
        EngineHost.Step();
        // One 30 s penalty takes the timer from about 174.9 s to about 144.9 s, shown as "2:25".
        Assert.Equal("2:25", timer.timerText.text);
        Assert.Contains(Object.FindObjectsOfType<InGamePopup>(), p => p.text.text == "-30 sec");

        // Each round costs about 35 s (5.1 s of time plus a 30 s penalty), so starting from about
        // 145 s the time runs out within five rounds.
        for (int i = 0; i < 5 && timer.timerActive; i++)
        {
            EngineHost.Run(5.1f);
            Hit(tow, "Terrain", 10f);
            EngineHost.Step();
        }
        Assert.False(timer.timerActive);
        Assert.Equal("0:00", timer.timerText.text);
        Assert.True(Lost);
    }

    [Fact]
    public void DamageControllerCountsTheTowedCarsCollisionsOnItsLevel()
    {
        // Career mode on the damage level is what turns the damage counter on.
        PlayerData.GameRegime = GameRegime.Career;
        PlayerData.missionLevel = GameScene.DamageLevel;
        Load("game");
        var damage = Object.FindObjectOfType<DamageController>();
        Assert.True(damage.damageObj.activeSelf);
        Assert.Equal("3/3", damage.damageText.text);
        Hit(damage.carEv, "TowTruck", 8f);
        Assert.Equal("2/3", damage.damageText.text);
        Hit(damage.carEv, "TowTruck", 5f);
        Hit(damage.carEv, "Log0", 8f);
        damage.DamageBlocker();
        Hit(damage.carEv, "TowTruck", 8f);
        // None of these hits lowered the count: not the soft hit at speed 5, not the hit on Log0,
        // and not the hit after DamageBlocker.
        Assert.Equal("2/3", damage.damageText.text);
        EngineHost.Run(5.1f);
        Hit(damage.carEv, "TowTruck", 8f);
        Hit(damage.carEv, "TowTruck", 8f);
        // After 5.1 s, two hits in a row each count, taking 2/3 down to 0/3 and ending the game.
        Assert.Equal("0/3", damage.damageText.text);
        Assert.True(Lost);
    }

    [Fact]
    public void DamageCounterIsOffOutsideItsLevels()
    {
        Load("game");
        var damage = Object.FindObjectOfType<DamageController>();
        Hit(damage.carEv, "TowTruck", 8f);
        // Outside its level the counter stays hidden, and a hard hit does not end the game.
        Assert.False(damage.damageObj.activeSelf || Lost);
    }

    [Fact]
    public void TowedLogsGetBodiesAndALogOnTheGroundEndsTheGame()
    {
        Load("game");
        LogKostil truck = Object.FindObjectOfType<LogKostil>();
        Couple();
        EngineHost.Run(2.9f);
        Assert.All(truck.logGameobjects, l => Assert.Null(l.GetComponent<Rigidbody>()));
        EngineHost.Run(0.2f);
        // The logs get 300-mass rigidbodies between 2.9 s and 3.1 s after coupling.
        Assert.All(truck.logGameobjects, l => Assert.Equal(300f, l.GetComponent<Rigidbody>().mass));

        Click(Object.FindObjectOfType<TowController>().attachCar.gameObject);
        EngineHost.Run(0.1f);
        // Detaching removes the log bodies again.
        Assert.All(truck.logGameobjects, l => Assert.Null(l.GetComponent<Rigidbody>()));

        // A log hitting the tow truck is harmless; only a hit on the terrain shows the lost-log
        // message, ends the game and disables the rope's line renderer.
        Hit(truck.logGameobjects[0].transform, "TowTruck", 3f);
        Assert.False(GameManager.instance.lostLogMessage.activeSelf);
        Hit(truck.logGameobjects[0].transform, "Terrain", 3f);
        Assert.True(GameManager.instance.lostLogMessage.activeSelf);
        Assert.True(Lost);
        Assert.False(Object.FindObjectOfType<Rope>().lr.enabled);
    }

    [Fact]
    public void LogTriggerCarriesCargoWhileInsideAndDroppedCargoIsDestroyed()
    {
        Load("game");
        GameObject bed = GameObject.Find("LoggingTruckEvac/Bed"), cargo = GameObject.Find("CargoLog");
        bed.SendMessage("OnTriggerEnter", cargo.GetComponent<Collider>());
        // Cargo inside the bed's trigger is parented to the bed so it rides along.
        Assert.Same(bed.transform, cargo.transform.parent);
        bed.SendMessage("OnTriggerExit", cargo.GetComponent<Collider>());
        // On exit, the cargo is parented to the player's parent.
        Assert.Same(Player.parent, cargo.transform.parent);
        cargo.SetActive(false);
        EngineHost.Step();
        // The dropped cargo is destroyed after one frame; Unity's overloaded == reports a
        // destroyed object as null.
        Assert.True(cargo == null);
    }
}
