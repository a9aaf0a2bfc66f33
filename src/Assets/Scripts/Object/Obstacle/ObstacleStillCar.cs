/// <summary>
/// ObstacleFlowerBed subclass that adds no members of its own.
/// </summary>
public class ObstacleStillCar : ObstacleFlowerBed
    {
}
