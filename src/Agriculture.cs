/// <summary>
/// Crop kinds; Wheat, value 0, is the only one and the default.
/// </summary>
public enum Agriculture
{
    Wheat
}
