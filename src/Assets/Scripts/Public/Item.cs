// Base of the items the server sends as JSON lists (mails, rank rows, activities, icons): an id, filled from JSON.
using LitJson;

public abstract class Item
{
    public int ID;

    public abstract void Init(JsonData _json);
}
