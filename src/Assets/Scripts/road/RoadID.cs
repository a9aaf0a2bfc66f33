// Road id: the Id column of RoadData/all_road_id_index (roads 3000 and above are the sky roads).
public enum RoadID
{
    RoadID_None = 0,
}
