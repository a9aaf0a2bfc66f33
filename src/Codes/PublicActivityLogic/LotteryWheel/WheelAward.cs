/*
 * One wheel award parsed from JSON; id, num and type must be integer strings, type 1 marks an
 * entity award, and the angle comes from WheelAwardTools by ID.
 */
using LitJson;

public class WheelAward
{
    public int AwardID;
    public string AwardName;
    public string AwardContent;
    private bool isEntity;
    public int AwardCount;

    public WheelAward(JsonData _json)
    {
        AwardID = int.Parse(_json["id"].ToString());
        AwardName = _json["name"].ToString();
        AwardContent = _json["content"].ToString();
        IsEntity = int.Parse(_json["type"].ToString()) == 1;
        AwardCount = int.Parse(_json["num"].ToString());
        Angle4Pos = WheelAwardTools.GetAngle(AwardID);
    }

    public bool IsEntity
    {
        get { return isEntity; }
        private set { isEntity = value; }
    }

    public float Angle4Pos { get; private set; }
    public float Radian 
    { 
        get 
        {
            // Degrees to radians: AwardID 0 has angle 75, giving about 1.309.
            return Angle4Pos / 180f * (float)System.Math.PI; 
        } 
    }
    public bool IsMultiAward
    {
        // True when the content splits on ';' into more than one part, as in "a;b".
        get { return AwardContent.Split(';').Length > 1; }
    }

    public override string ToString()
    {
        return AwardID + "\t" + AwardName + "\t" + AwardContent + "\t" + IsEntity + "\t" + AwardCount + "\t" + Angle4Pos + "\t" + Radian;
    }

}
