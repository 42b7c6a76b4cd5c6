// The game scene, built in code: Fields. The wheat field with its cell and bale prefabs, the tractor's
// implements that the plug button joins to it (scythe, baler, grain trailer: a PricepContainer with its
// CargoContainer), the harvester's reel and filler, and the grain sell point.
using System.Linq;
using UnityEngine;
using static SceneKit;

public static partial class GameScene
{
    static void BuildFields()
    {
        // the tractor's hitch and the collider the implements' zones look for
        Obj("TrailerConnectionPoint", tractor.view.transform, new Vector3(0f, 0.5f, -3f));
        Obj("HeadTracktor", tractor.view.transform, new Vector3(0f, 1f, 2f), typeof(BoxCollider));

        // a young crop cell: wheat at height 0 (growing), cut grass off; its clone is also the cut-grass pickup
        GameObject cell = Prefab("Cell", typeof(BoxCollider));
        cell.GetComponent<BoxCollider>().isTrigger = true;
        cell.GetComponent<BoxCollider>().size = new Vector3(2f, 1f, 2f);
        var fieldCell = cell.AddComponent<FieldCell>();
        fieldCell.wheatGrass = Obj("Wheat", cell.transform);
        fieldCell.wheatGrass.transform.localScale = new Vector3(1f, 0f, 1f);
        fieldCell.cutGrass = Obj("CutGrass", cell.transform);
        fieldCell.cutGrass.SetActive(false);
        gm.cutGrass = cell;

        var field = Add<Field>("WheatField", null, new Vector3(150f, 0f, 150f));
        var box = field.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(20f, 2f, 20f);
        field.cellPrefab = cell;
        field.tukPrefab = gm.hay;
        field.rawSprite = new Sprite { name = "raw" };
        Obj("FieldSprite", field.transform, Vector3.up, typeof(SpriteRenderer));

        // the implements, parked behind the tractor
        GameObject scythe = Trailed("Scythe", TraktorInstrumentType.Scythe, new Vector3(0f, 0f, -8f));
        scythe.tag = "Instrument";
        scythe.AddComponent<Harvester>().ass = Obj("Ass", scythe.transform, new Vector3(0f, 0f, -3f)).transform;  // where the cut grass falls
        GameObject baler = Trailed("TukMaker", TraktorInstrumentType.TukMaker, new Vector3(-15f, 0f, -8f));
        baler.tag = "Instrument";
        baler.AddComponent<TukMaker>().ass = Obj("Ass", baler.transform, new Vector3(0f, 0f, -3f)).transform;
        GameObject containerTrailer = Trailed("GrainTrailer", TraktorInstrumentType.PricepContainer, new Vector3(15f, 0f, -8f));
        containerTrailer.tag = "Container";
        var cargo = containerTrailer.AddComponent<CargoContainer>();
        cargo.type = TraktorInstrumentType.PricepContainer;
        SetField(cargo, "lowerLevel", Obj("LowerLevel", containerTrailer.transform, new Vector3(0f, 0.5f, 0f)).transform);
        SetField(cargo, "upperLevel", Obj("UpperLevel", containerTrailer.transform, new Vector3(0f, 2f, 0f)).transform);
        SetField(cargo, "currentLevel", Obj("CargoLevel", containerTrailer.transform, new Vector3(0f, 0.5f, 0f)).transform);

        // the harvester: its reel instrument and the tube that fills a container
        GameObject reel = Obj("HarvesterInstrument", harvester.view.transform, new Vector3(0f, 1f, 4f), typeof(BoxCollider), typeof(Animator), typeof(TraktorInstrument));
        reel.tag = "Instrument";
        reel.GetComponent<BoxCollider>().isTrigger = true;
        reel.GetComponent<TraktorInstrument>().type = TraktorInstrumentType.Harvester;
        Obj("AnitSpaceCollider", reel.transform, Vector3.zero, typeof(BoxCollider));
        AddInstrument(reel.transform);
        var filler = Obj("FillTube", harvester.view.transform, new Vector3(4f, 3f, 0f), typeof(BoxCollider), typeof(ParticleSystem)).AddComponent<ContainerFillerInstrument>();
        filler.GetComponent<BoxCollider>().isTrigger = true;
        filler.particles = filler.GetComponent<ParticleSystem>();

        fieldsController.gameObject.AddComponent<VehicleAnimations>();
        var sellPoint = Obj("CargoSellPoint", null, new Vector3(0f, 0f, -60f), typeof(BoxCollider)).AddComponent<CargoSellPoint>();
        sellPoint.GetComponent<BoxCollider>().isTrigger = true;
    }

    /// <summary>A trailed implement the plug button can join to the tractor: body with its joint, the
    /// anti-space collider, the zone that notices the tractor with its highlight, and its entry in
    /// fieldsController.instrumentTransforms.</summary>
    static GameObject Trailed(string name, TraktorInstrumentType type, Vector3 position)
    {
        GameObject go = Obj(name, null, position, typeof(BoxCollider), typeof(Rigidbody), typeof(ConfigurableJoint), typeof(Animator));
        go.GetComponent<Rigidbody>().isKinematic = true;
        go.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0f, 0.5f, -3f);
        go.AddComponent<TraktorInstrument>().type = type;
        Obj("AnitSpaceCollider", go.transform, Vector3.zero, typeof(BoxCollider));
        var zone = Obj("Zone", go.transform, new Vector3(0f, 0f, 4f), typeof(BoxCollider)).AddComponent<TrailerZoneChecker>();
        zone.GetComponent<BoxCollider>().isTrigger = true;
        Obj("HighlightTrailer", zone.transform, Vector3.up * 3f);
        zone.trailerSprite = Obj("Sprite", zone.transform, Vector3.up * 3f, typeof(SpriteRenderer));
        AddInstrument(go.transform);
        return go;
    }

    static void AddInstrument(Transform instrument)
    {
        fieldsController.instrumentTransforms = fieldsController.instrumentTransforms.Concat(new[] { instrument }).ToArray();
    }
}
