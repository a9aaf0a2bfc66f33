/*
 * Holds one shop entry: its index, an IsCloth flag, a gift name, up to three gift contents each
 * paired with a count, a BuyOnce flag, a LanternNum and an icon name. Every property only reads or
 * writes its private field. ToString joins all twelve values with tabs, in declaration order.
 */
using UnityEngine;

public class LanternShop {

    private int _index;
    private bool _isCloth;
    private string _giftName;
    /// <summary>
    /// Each GiftContentN goes with the ContentNumN declared right after it. The three pairs are
    /// fixed fields, so an entry has room for three and no more.
    /// </summary>
    private ChipType _giftContent1;
    private int _contentNum1;
    private ChipType _giftContent2;
    private int _contentNum2;
    private ChipType _giftContent3;
    private int _contentNum3;
    private bool _buyOnce;
    private int _lanternNum;
    private string _iconName;

    /// <summary>
    /// 从0开始
    /// </summary>
    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }

    public bool IsCloth
    {
        get { return _isCloth; }
        set { _isCloth = value; }
    }

    public string GiftName
    {
        get { return _giftName; }
        set { _giftName = value; }
    }

    public ChipType GiftContent1
    {
        get { return _giftContent1; }
        set { _giftContent1 = value; }
    }

    public int ContentNum1
    {
        get { return _contentNum1; }
        set { _contentNum1 = value; }
    }

    public ChipType GiftContent2
    {
        get { return _giftContent2; }
        set { _giftContent2 = value; }
    }

    public int ContentNum2
    {
        get { return _contentNum2; }
        set { _contentNum2 = value; }
    }

    public ChipType GiftContent3
    {
        get { return _giftContent3; }
        set { _giftContent3 = value; }
    }

    public int ContentNum3
    {
        get { return _contentNum3; }
        set { _contentNum3 = value; }
    }

    public bool BuyOnce
    {
        get { return _buyOnce; }
        set { _buyOnce = value; }
    }

    public int LanternNum
    {
        get { return _lanternNum; }
        set { _lanternNum = value; }
    }

    public string IconName
    {
        get { return _iconName; }
        set { _iconName = value; }
    }

    /// <summary>
    /// A null GiftName or IconName leaves its column empty without removing the tab, so the line
    /// always has twelve columns.
    /// </summary>
    public override string ToString()
    {
        return Index + "\t" +
                IsCloth + "\t" +
                GiftName + "\t" +
                GiftContent1 + "\t" +
                ContentNum1 + "\t" +
                GiftContent2 + "\t" +
                ContentNum2 + "\t" +
                GiftContent3 + "\t" +
                ContentNum3 + "\t" +
                BuyOnce + "\t" +
                LanternNum + "\t" +
                IconName;
    }
}
