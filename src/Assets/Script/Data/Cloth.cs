/*
 * Plain data holder for one clothing entry. It has twelve private fields, each exposed through a
 * get/set property that only reads or writes its backing field, with no checks. Property types are
 * limited to string, int, ChipType, CURRENCY_TYPE and PANEL_NAME. ToString writes all twelve
 * property values on one line, separated by tabs, in declaration order.
 */
using UnityEngine;

public class Cloth {

    /// <summary>
    /// Backing fields appear in the same order as their properties and as the values in ToString.
    /// </summary>
    private ChipType _clothType;
    private string _clothName;
    private string _clothDesc;
    private string _clothStart;
    private string _roleTypeName;
    private int _suitIndex;
    private string _getCondition;
    private CURRENCY_TYPE _priceType;
    private int _priceValue;
    private PANEL_NAME _intoPanel;
    private int _levelID;
    private int _ticketType;



    public ChipType ClothType
    {
        get { return _clothType; }
        set { _clothType = value; }
    }

    public string ClothName
    {
        get { return _clothName; }
        set { _clothName = value; }
    }

    public string ClothDesc
    {
        get { return _clothDesc; }
        set { _clothDesc = value; }
    }

    public string ClothStart
    {
        get { return _clothStart; }
        set { _clothStart = value; }
    }

    public string RoleTypeName
    {
        get { return _roleTypeName; }
        set { _roleTypeName = value; }
    }

    public int SuitIndex
    {
        get { return _suitIndex; }
        set { _suitIndex = value; }
    }

    public string GetCondition
    {
        get { return _getCondition; }
        set { _getCondition = value; }
    }

    public CURRENCY_TYPE PriceType
    {
        get { return _priceType; }
        set { _priceType = value; }
    }

    public int PriceValue
    {
        get { return _priceValue; }
        set { _priceValue = value; }
    }

    public PANEL_NAME IntoPanel
    {
        get { return _intoPanel; }
        set { _intoPanel = value; }
    }

    public int LevelID
    {
        get { return _levelID; }
        set { _levelID = value; }
    }

    public int TicketType
    {
        get { return _ticketType; }
        set { _ticketType = value; }
    }


    /// <summary>
    /// A null string property adds nothing between its tabs, so the line still has exactly eleven
    /// tabs and splits back into twelve columns.
    /// </summary>
    public override string ToString()
    {
        return ClothType + "\t" +
                ClothName + "\t" +
                ClothDesc + "\t" +
                ClothStart + "\t" +
                RoleTypeName + "\t" +
                SuitIndex + "\t" +
                GetCondition + "\t" +
                PriceType + "\t" +
                PriceValue + "\t" +
                IntoPanel + "\t" +
                LevelID + "\t" +
                TicketType;
    }
}
