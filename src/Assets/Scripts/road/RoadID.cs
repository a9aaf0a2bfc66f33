/// <summary>
/// The only member is RoadID_None, zero, which is the enum's default.
/// </summary>
public enum RoadID
{
    RoadID_None = 0,
}
