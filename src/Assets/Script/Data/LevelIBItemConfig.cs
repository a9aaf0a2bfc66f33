/*
 * Holds one item's type, name, description, price and value behind plain get/set properties, each
 * with an XML comment describing its column. ToString prints the five values tab-separated, in
 * declaration order.
 */
using UnityEngine;

public class LevelIBItemConfig {

    private LEVEL_IB_ITEM _levelItemType;
    private string _itemName;
    private string _itemdesc;
    private int _itemPrice;
    private int _itemValue;

    /// <summary>
    /// 道具类型
    /// </summary>
    public LEVEL_IB_ITEM LevelItemType
    {
        get { return _levelItemType; }
        set { _levelItemType = value; }
    }

    /// <summary>
    /// 道具名称
    /// </summary>
    public string ItemName
    {
        get { return _itemName; }
        set { _itemName = value; }
    }

    /// <summary>
    /// 道具描述
    /// </summary>
    public string Itemdesc
    {
        get { return _itemdesc; }
        set { _itemdesc = value; }
    }

    /// <summary>
    /// 道具价格
    /// </summary>
    public int ItemPrice
    {
        get { return _itemPrice; }
        set { _itemPrice = value; }
    }

    /// <summary>
    /// 道具购买后的值或者增加的数量
    /// </summary>
    public int ItemValue
    {
        get { return _itemValue; }
        set { _itemValue = value; }
    }

    /// <summary>
    /// The output line has four tabs even when a string is null, because null concatenates as
    /// empty.
    /// </summary>
    public override string ToString()
    {
        return LevelItemType + "\t" +
                ItemName + "\t" +
                 Itemdesc + "\t" +
                ItemPrice + "\t" +
                ItemValue;
    }
}
