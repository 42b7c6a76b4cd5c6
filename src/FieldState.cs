/// <summary>
/// Field states; none is value 0, the default, and eight more follow it.
/// </summary>
public enum FieldState
{
    none,
    ReadyToPlow,
    ReadyToSow,
    ReadyToWater,
    ReadyForFertilizer,
    PlantGrow,
    ReadyToCutting,
    PlantGrowingFinish,
    ReadyToTukMake
}
