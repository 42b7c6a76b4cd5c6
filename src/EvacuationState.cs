/// <summary>
/// Three states, Decoupled to CargoAttached; Decoupled is value 0, the default.
/// </summary>
public enum EvacuationState
{
    Decoupled,
    Coupled,
    CargoAttached
}
