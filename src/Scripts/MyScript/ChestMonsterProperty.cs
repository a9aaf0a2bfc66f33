/// <summary>
/// Holds thirteen auto-properties for a chest monster entry: int Id, HP and FightMode, float
/// RunAwayDistance and RatePro, and eight string values kept as raw text. There is no parsing,
/// validation or copying here, so whatever format those strings follow is not checked by this
/// class.
/// </summary>
public class ChestMonsterProperty
{

    public int Id
    {
        get;
        set;
    }
    
    public string CMT
    {
        get;
        set;
    }
    
    public int HP
    {
        get;
        set;
    }
    
    public string DestType
    {
        get;
        set;
    }
    
    public string RewardType
    {
        get;
        set;
    }
    
    public string Distance
    {
        get;
        set;
    }
    
    public float RunAwayDistance
    {
        get;
        set;
    }
    
    public string StartRunAwayDropCoin
    {
        get;
        set;
    }
    
    public string RateTime
    {
        get;
        set;
    }
    
    public string Razz
    {
        get;
        set;
    }
    
    public float RatePro
    {
        get;
        set;
    }
    
    public string DeadReward
    {
        get;
        set;
    }
    
    public int FightMode
    {
        get;
        set;
    }
    
}
