/// <summary>
/// Vehicle kinds; GameScene indexes carsGUI by their values, 0 to 3.
/// </summary>
public enum CarType
{
    Traktor,
    Harvester,
    JCB,
    Fuse
}
