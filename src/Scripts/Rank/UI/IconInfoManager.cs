/// <summary>
/// Singleton list of the selectable avatars, built in the private constructor from a fixed JSON
/// string of nine id and icon_name pairs, parsed with LitJson and loaded through ItemManager.Init;
/// adding an avatar means adding an entry to that string.
/// </summary>
public class IconInfoManager : ItemManager<IconInfo>
{
    public static IconInfoManager Instance { get { return Singleton<IconInfoManager>.Instance; } }
    private IconInfoManager()
    {
        string str = "{'icons':[" +
            "{'id':1,'icon_name':'Head_Dudu'}," +
            "{'id':2,'icon_name':'Head_Xiaoming'}," +
            "{'id':3,'icon_name':'Head_Dad'}," +
            "{'id':4,'icon_name':'Head_Mum'}," +
            "{'id':5,'icon_name':'Head_Son'}," +
            "{'id':6,'icon_name':'Head_Candy'}," +
            "{'id':7,'icon_name':'Head_Meixian'}," +
            "{'id':8,'icon_name':'Head_Tiemian'}," +
            "{'id':9,'icon_name':'Head_MumChristmas'}]}";

        LitJson.JsonData json = LitJson.JsonMapper.ToObject(str);

        Init(json["icons"]);
    }
}
