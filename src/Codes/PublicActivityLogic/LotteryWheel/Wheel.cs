/*
 * Lottery wheel built from JSON: tt gives the ticket type, and each element of the as array
 * becomes a WheelAward.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class Wheel
{
    public TICKET_TYPE CurTicketType;
    public IList<WheelAward> AwardLst;
    public readonly int MaxLotteryCountDaily = 5;

    public Wheel(JsonData _json)
    {
        AwardLst = new List<WheelAward>();
        CurTicketType = ExMethod.Convert2EnumType<TICKET_TYPE>(_json["tt"].ToString());
        for (int i = 0; i < _json["as"].Count; ++i)
        {
            AwardLst.Add(new WheelAward(_json["as"][i]));
        }
    }

    public override string ToString()
    {
        string result = CurTicketType.ToString() + "\n";
        for (int i = 0; i < AwardLst.Count; ++i)
        {
            result += AwardLst[i].ToString();
        }

        return result;
    }

    /// <summary>
    /// Matches _index against AwardID, not list position, and returns the first match or null.
    /// </summary>
    public WheelAward GetAwardByIndex(int _index)
    {
        for (int i = 0; i < AwardLst.Count; ++i)
        {
            if (_index == AwardLst[i].AwardID)
            {
                return AwardLst[i];
            }
        }

        return null;
    }
}
