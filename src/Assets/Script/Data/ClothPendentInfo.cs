/*
 * Holds a ChipType key plus twelve string slots numbered 1 to 12, each with a property that reads
 * or writes its private field and nothing else. ToString joins the key and all twelve slots with
 * tabs, in numeric order.
 */
using UnityEngine;

public class ClothPendentInfo {
    private ChipType _clothType;
    /// <summary>
    /// The twelve slots are separate fields rather than an array, so code that wants slot n must
    /// pick the matching PendentInfo property by name. Adding a thirteenth slot means a new field,
    /// a new property and a new ToString term.
    /// </summary>
    private string _pendentInfo1;
    private string _pendentInfo2;
    private string _pendentInfo3;
    private string _pendentInfo4;
    private string _pendentInfo5;
    private string _pendentInfo6;
    private string _pendentInfo7;
    private string _pendentInfo8;
    private string _pendentInfo9;
    private string _pendentInfo10;
    private string _pendentInfo11;
    private string _pendentInfo12;

    public ChipType ClothType
    {
        get { return _clothType; }
        set { _clothType = value; }
    }

    public string PendentInfo1
    {
        get { return _pendentInfo1; }
        set { _pendentInfo1 = value; }
    }

    public string PendentInfo2
    {
        get { return _pendentInfo2; }
        set { _pendentInfo2 = value; }
    }

    public string PendentInfo3
    {
        get { return _pendentInfo3; }
        set { _pendentInfo3 = value; }
    }

    public string PendentInfo4
    {
        get { return _pendentInfo4; }
        set { _pendentInfo4 = value; }
    }

    public string PendentInfo5
    {
        get { return _pendentInfo5; }
        set { _pendentInfo5 = value; }
    }

    public string PendentInfo6
    {
        get { return _pendentInfo6; }
        set { _pendentInfo6 = value; }
    }

    public string PendentInfo7
    {
        get { return _pendentInfo7; }
        set { _pendentInfo7 = value; }
    }

    public string PendentInfo8
    {
        get { return _pendentInfo8; }
        set { _pendentInfo8 = value; }
    }

    public string PendentInfo9
    {
        get { return _pendentInfo9; }
        set { _pendentInfo9 = value; }
    }

    public string PendentInfo10
    {
        get { return _pendentInfo10; }
        set { _pendentInfo10 = value; }
    }

    public string PendentInfo11
    {
        get { return _pendentInfo11; }
        set { _pendentInfo11 = value; }
    }

    public string PendentInfo12
    {
        get { return _pendentInfo12; }
        set { _pendentInfo12 = value; }
    }

    /// <summary>
    /// This gives thirteen values and twelve tabs. A null slot becomes an empty column because
    /// string concatenation treats null as empty, so the column count never changes.
    /// </summary>
    public override string ToString()
    {
        return ClothType + "\t" +
                PendentInfo1 + "\t" +
                PendentInfo2 + "\t" +
                PendentInfo3 + "\t" +
                PendentInfo4 + "\t" +
                PendentInfo5 + "\t" +
                PendentInfo6 + "\t" +
                PendentInfo7 + "\t" +
                PendentInfo8 + "\t" +
                PendentInfo9 + "\t" +
                PendentInfo10 + "\t" +
                PendentInfo11 + "\t" +
                PendentInfo12;
    }
}
