/*
 * Reacts when the player drives into a station trigger, choosing the behaviour from carStat.
 * Depending on the station it offers refuel or repair buttons, opens the shop, dealer or
 * water-shop menus, moves milk, pigs, water and feed between trailers and tanks, pays gold, and
 * advances counters on GameManager.instance.taskController. Start launches Highlight, which lights
 * the station's arrow only when the current career task matches the station. OnTriggerEnter
 * handles the player once per visit through _triggered, and OnTriggerExit clears that flag,
 * restores farm music and closes the menus opened on entry. A separate branch lets
 * Instrument-tagged objects pass bought seeds or fertilizer to the home store.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CarInteraction : MonoBehaviour
{
    // Car status for interaction
    public CarEvents carStat;

    // Refill price
    public const int refillValue = 100;

    // Repair price
    public const int repairValue = 100;

    // Colliding detection
    private const string playerTag = "Player";
    private const string instrumentTag = "Instrument";
    /// <summary>
    /// Set once the player's entry has been handled and cleared in OnTriggerExit, so more
    /// Player-tagged enters before leaving cannot repeat purchases, popups or task counters.
    /// </summary>
    private bool _triggered;

    private void Start()
    {
        // Highlight runs once per station, so the arrow reflects only the task that is current
        // shortly after the scene starts.
        StartCoroutine(Highlight());
    }

    private IEnumerator Highlight()
    {
        // Waits one frame so that GameManager and its task controller, set up in other components'
        // Start methods, exist before they are read.
        yield return null;
        if (PlayerData.GameRegime == GameRegime.Career)
        {
            // The station needs a direct child named Highlight, because Find returns null
            // otherwise and reading gameObject from null throws.
            var arrow = transform.Find("Highlight").gameObject;
            var arrowTransform = arrow.transform;
            // The task is read only once here, and the arrow is not updated later when the task
            // changes.
            var currentTask = GameManager.instance.taskController.currentTask.actionRequired;
            // Each station lights its arrow only when the task's ItemType matches it. Garage,
            // Train, Bakery, Grainary and CantBuyField always hide it, and stations with no case
            // here, such as Forest, keep the arrow state set in the scene.
            switch (carStat)
            {
                case CarEvents.Refilling:
                    if (currentTask == ItemType.Refuel)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.Repairing:
                    if (currentTask == ItemType.Repaired)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.Garage:
                    arrow.SetActive(false);
                    break;
                case CarEvents.Shop:
                    if (currentTask == ItemType.FeedBought)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.Home:
                    if (currentTask == ItemType.DeliveredToHomeStore)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.Train:
                    arrow.SetActive(false);
                    break;
                case CarEvents.Bakery:
                    arrow.SetActive(false);
                    break;
                case CarEvents.Grainary:
                    arrow.SetActive(false);
                    break;
                case CarEvents.CantBuyField:
                    arrow.SetActive(false);
                    break;
                case CarEvents.AreaForMixer:
                    if (currentTask == ItemType.MixerToField)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.FeederArea:
                    // FeederArea uses the same FeedBought task as Shop, so during that task both
                    // the place to buy feed and the place to unload it are lit.
                    if (currentTask == ItemType.FeedBought)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.MilkStaion:
                    if (currentTask == ItemType.TakeMilk)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.DairyFactory:
                    if (currentTask == ItemType.SoldMilk)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.AreaForPigsUnload:
                    // The unload area and the Dealer both use PigBought and SellPigs, so both ends
                    // of a pig trip are lit for buying and for selling.
                    if (currentTask == ItemType.PigBought || currentTask == ItemType.SellPigs)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.WaterTanksArea:
                    if (currentTask == ItemType.WaterBought)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.Dealer:
                    if (currentTask == ItemType.PigBought || currentTask == ItemType.SellPigs)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.WaterShop:
                    // WaterShop and WaterTanksArea share WaterBought in the same way: one fills
                    // the trailer and the other empties it.
                    if (currentTask == ItemType.WaterBought)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
                case CarEvents.PaddockArea:
                    if (currentTask == ItemType.TukToPaddock)
                        arrowTransform.gameObject.SetActive(true);
                    else
                    {
                        arrow.SetActive(false);
                    }

                    break;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Doing logic when player at station
        if (other.tag == playerTag && !_triggered)
        {
            // These four stations switch to industrial background music on entry, and
            // OnTriggerExit always switches back to the farm clip.
            if (carStat == CarEvents.Train || carStat == CarEvents.Bakery ||
                carStat == CarEvents.Repairing || carStat == CarEvents.Grainary)
            {
                AudioManager.instance.PlayBackgroundClip("industrial_zones", true);
            }

            switch (carStat)
            {
                // If not enough fuel, offer to refuel; the button is enabled only with enough money
                case CarEvents.Refilling:
                    // The refill is offered only below 80 percent of maximum fuel; otherwise only
                    // a popup is shown and no button appears.
                    if (PlayerData.Fuel / PlayerData.MaxFuel < 0.8f)
                    {
                        // The lambda runs when the button is pressed. It fills fuel to maximum,
                        // takes refillValue gold and advances the event and Refueled counters. The
                        // enabled argument uses the gold held at arrival, not at the moment of the
                        // press.
                        GameManager.instance.SetFuelInteractionButton(true, "Refill", () =>
                        {
                            EventCounter.instance.Counter++;
                            PlayerData.Fuel = PlayerData.MaxFuel;
                            PlayerData.Gold -= refillValue;

                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.Refueled++;
                            }
                        }, PlayerData.Gold >= refillValue, true);
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("你不需要再加满");
                    }

                    break;

                case CarEvents.Repairing:
                    // Repair uses the same 80 percent threshold and button pattern as refuelling,
                    // applied to durability and repairValue.
                    if (PlayerData.Durability / PlayerData.MaxDurability < 0.8f)
                    {
                        GameManager.instance.SetRepairInteractionButton(true, "Repair", () =>
                        {
                            EventCounter.instance.Counter++;
                            PlayerData.Durability = PlayerData.MaxDurability;
                            PlayerData.Gold -= repairValue;

                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.Repaired++;
                            }
                        }, PlayerData.Gold >= repairValue, true);
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("你不需要修理");
                    }

                    break;

                case CarEvents.Garage:
                    GameManager.instance.popupInfo.Show("你现在不能买任何车");
                    break;
                case CarEvents.Shop:
                    // If a trailer of proper type is attached, make the food shop menu active
                    if (GameManager.instance.fieldsController.type.ToString().Contains("Container"))
                    {
                        // The feed shop opens only when the trailer's FeedCount is zero. A loaded
                        // trailer gets a popup instead, so feed cannot be bought twice before
                        // unloading.
                        if (FindObjectOfType<Pricep>().FeedCount == 0)
                        {
                            GameManager.instance.SetShop(true);
                        }
                        else
                        {
                            GameManager.instance.popupInfo.Show("拖车已满");
                        }
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("你没有拖车。");
                    }

                    break;

                case CarEvents.Train:
                    GameManager.instance.popupInfo.Show("现在不能使用此物体");
                    break;

                case CarEvents.Bakery:
                    GameManager.instance.popupInfo.Show("你现在不能做面包");
                    break;

                case CarEvents.Grainary:
                    GameManager.instance.popupInfo.Show("你现在不能存粮食了");
                    break;

                case CarEvents.CantBuyField:
                    GameManager.instance.popupInfo.Show("你现在不能买这块地");
                    break;

                case CarEvents.Forest:
                    AudioManager.instance.PlayBackgroundClip("forest", true);
                    break;

                case CarEvents.AreaForMixer:
                    // Only the Mixer implement type is checked on arrival here, and no cargo
                    // changes. The visit only counts an event and MixerToFieldDelivery.
                    if (GameManager.instance.fieldsController.type.ToString().Contains("Mixer"))
                    {
                        EventCounter.instance.Counter++;

                        if (GameManager.instance.taskController)
                        {
                            GameManager.instance.taskController.MixerToFieldDelivery++;
                        }
                    }

                    break;

                case CarEvents.FeederArea:
                    // If a trailer of proper type is attached, unload it to all the cow feeders
                    if (GameManager.instance.fieldsController.type.ToString().Contains("Container"))
                    {
                        if (FindObjectOfType<Pricep>().FeedCount == 0)
                        {
                            GameManager.instance.popupInfo.Show("拖车是空的");
                        }
                        else
                        {
                            // Unloading fills every CowFeeder in the scene to 100 at once and then
                            // calls UnloadPackage on the feed trailer; the milking station then
                            // starts milking them unless it is full or already filling. An empty
                            // trailer only triggers a popup.
                            var cowFeeders = FindObjectsOfType<CowFeeder>();
                            foreach (var cowFeeder in cowFeeders)
                            {
                                cowFeeder.FillingLevel = 100;
                            }

                            FindObjectOfType<Pricep>().UnloadPackage();
                            var milkStation = FindObjectOfType<MilkStation>();
                            if (!milkStation.full && !milkStation.filling)
                                StartCoroutine(milkStation.Uploading());
                        }
                    }

                    break;

                case CarEvents.MilkStaion:
                    var milktruck = FindObjectOfType<MilkTruck>();
                    var milktank = FindObjectOfType<MilkStation>();
                    Debug.Log("!!!!!!!!!!!!");
                    // Milk moves only when the entering collider itself carries a MilkTruck
                    // component. Other Player-tagged colliders still set _triggered, and the
                    // player must leave before trying again.
                    if (other.GetComponent<MilkTruck>() != null)
                    {
                        Debug.Log("&&&&&&&&&&&&");
                        // The checks run in order: a full truck is refused first, then a milking
                        // tank that is not full. The transfer happens only when the truck is not
                        // full and the tank is full.
                        if (milktruck.full)
                        {
                            GameManager.instance.popupInfo.Show("牛奶车已经满了");
                        }
                        else if (!milktank.full)
                        {
                            GameManager.instance.popupInfo.Show("挤奶机未注满到100%。");
                        }
                        else
                        {
                            // The transfer is all or nothing. The truck is set to full at level
                            // 100, the UI shows 100, and the tank drops to empty at level 0.
                            EventCounter.instance.Counter++;
                            milktruck.full = true;
                            milktruck.fillingLevel = 100;
                            GameManager.instance.containerMilkTruckText.text = 100.ToString();
                            milktank.full = false;
                            milktank.FillingLevel = 0;

                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.TakeMilk++;
                            }
                        }
                    }

                    break;
                case CarEvents.DairyFactory:
                    // A truck arriving full is emptied to level 0, and the player gets a fixed 250
                    // gold however the truck was filled.
                    if (other.GetComponent<MilkTruck>() != null)
                    {
                        if (!FindObjectOfType<MilkTruck>().full)
                        {
                            GameManager.instance.popupInfo.Show("牛奶车空了");
                        }
                        else
                        {
                            EventCounter.instance.Counter++;
                            FindObjectOfType<MilkTruck>().full = false;
                            FindObjectOfType<MilkTruck>().fillingLevel = 0;
                            GameManager.instance.containerMilkTruckText.text = 0.ToString();
                            PlayerData.Gold += 250;

                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.SoldMilk++;
                            }
                        }
                    }

                    break;
                case CarEvents.AreaForPigsUnload:
                    if (GameManager.instance.fieldsController.type.ToString().Contains("Tent"))
                    {
                        var pigsTent = FindObjectOfType<PigsPricep>();
                        // The task checks run before the pigs are loaded or unloaded, so they see
                        // the load on arrival. With exactly 4 pigs during PigBought, PigBought
                        // advances. With 0 pigs during SellPigs, SellPigs advances.
                        if (GameManager.instance.taskController && pigsTent.PigsCount == 4 &&
                            FindObjectOfType<TaskController>().currentTask.actionRequired == ItemType.PigBought)
                        {
                            Debug.Log("!!!!!!!!!!!!!!!!!!!!!");
                            GameManager.instance.taskController.PigBought++;
                        }

                        if (GameManager.instance.taskController && pigsTent.PigsCount == 0 &&
                            FindObjectOfType<TaskController>().currentTask.actionRequired == ItemType.SellPigs)
                        {
                            Debug.Log("!!!!!!!!!!!!!!!!!!!!!");
                            GameManager.instance.taskController.SellPigs++;
                        }

                        // The same area both unloads and loads. A tent carrying any pigs is
                        // unloaded, and an empty tent is loaded through UploadPigs.
                        if (pigsTent.PigsCount > 0)
                            pigsTent.UnloadPigs();
                        else
                        {
                            pigsTent.UploadPigs();
                        }
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("你没有拖车。");
                    }

                    break;
                case CarEvents.WaterTanksArea:
                    if (GameManager.instance.fieldsController.type.ToString().Contains("WaterPricep"))
                    {
                        // Water is poured only from a full trailer into tanks that are not already
                        // at 100. The trailer then drops to 0 and the tanks go to 100.
                        if (!FindObjectOfType<WaterPricep>().full)
                        {
                            GameManager.instance.popupInfo.Show("水箱空了");
                        }
                        else if (FindObjectOfType<WaterTanks>().FillingLevel == 100)
                        {
                            GameManager.instance.popupInfo.Show("水箱满了");
                        }
                        else
                        {
                            FindObjectOfType<WaterTanks>().FillingLevel = 100;
                            FindObjectOfType<WaterPricep>().FillingLevel = 0;

                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.WaterBought++;
                            }
                        }
                    }

                    break;
                case CarEvents.Dealer:
                    if (GameManager.instance.fieldsController.type.ToString().Contains("Tent"))
                    {
                        // At the dealer, a tent carrying pigs sells them at once, and an empty
                        // tent opens the dealer menu to buy pigs.
                        if (FindObjectOfType<PigsPricep>().PigsCount > 0)
                        {
                            GameManager.instance.dealer.SellPigs();
                        }
                        else
                        {
                            GameManager.instance.SetDealer(true);
                        }
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("你没有拖车。");
                    }

                    break;
                case CarEvents.WaterShop:
                    var waterTrailer = FindObjectOfType<WaterPricep>();
                    if (GameManager.instance.fieldsController.type.ToString().Contains("WaterPricep"))
                    {
                        // The water shop menu opens only for a water trailer that is not already
                        // full. Any other implement gets an error popup.
                        if (waterTrailer.full)
                            GameManager.instance.popupInfo.Show("水箱满了");
                        else
                        {
                            GameManager.instance.SetWaterShop(true);
                        }
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("错误的拖车");
                    }

                    break;
            }

            // This is set after every station case, including those that only show a popup, so
            // each visit is handled once until OnTriggerExit.
            _triggered = true;
        }
        else if (other.CompareTag(instrumentTag))
        {
            // For loading instruments to home store
            switch (carStat)
            {
                // Instrument objects skip the _triggered check, so each Instrument enter at the
                // Home station can open the home store again.
                case CarEvents.Home:
                    if (other.GetComponent<TraktorInstrument>().type.ToString()
                        .Contains("Container")) // get from instrument
                    {
                        // The home store opens only for a container implement whose ShopCargo
                        // holds bought seeds or fertilizer, and that ShopCargo is passed to
                        // SetHomeStore.
                        if (other.GetComponent<ShopCargo>().SeedsBought ||
                            other.GetComponent<ShopCargo>().FertilizerBought)
                        {
                            GameManager.instance.SetHomeStore(other.GetComponent<ShopCargo>());
                        }
                    }

                    break;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Hiding menu when player leaves
        if (other.tag == playerTag)
        {
            // The farm clip plays on every player exit, whatever station this is and whether or
            // not entry changed the music.
            AudioManager.instance.PlayBackgroundClip("farm", true);
            _triggered = false;
            switch (carStat)
            {
                // Set button inactive
                case CarEvents.Refilling:
                    // The button hides with empty text and no callback, so a refill cannot be
                    // pressed after the player has left.
                    GameManager.instance.SetFuelInteractionButton(false, string.Empty, null, true, false);
                    break;

                case CarEvents.Repairing:
                    GameManager.instance.SetRepairInteractionButton(false, string.Empty, null, true, false);
                    break;

                case CarEvents.Garage:
                    break;

                case CarEvents.Shop:
                    GameManager.instance.SetShop(false);
                    break;

                case CarEvents.Dealer:
                    GameManager.instance.SetDealer(false);
                    break;

                case CarEvents.WaterShop:
                    GameManager.instance.SetWaterShop(false);
                    break;
            }
        }
        else if (other.CompareTag(instrumentTag))
        {
        }
    }
}
