/*
 * Base for JSON-loaded records; ID is the key ItemManager and ViewManager look up by.
 */
using LitJson;

public abstract class Item
{
    public int ID;

    public abstract void Init(JsonData _json);
}
