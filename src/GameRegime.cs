public enum GameRegime
{
    Free,
    Missions,
    Career = Missions,
    Campaign = Missions
}
