/*
 * Typed ItemManager for ActivityItem. Init hands the JSON and callback to the base unchanged.
 */
using System.Collections.Generic;
using LitJson;

public class ActivityItemManager : ItemManager<ActivityItem>
{
    private ActivityItemManager()
    {
    }

    public override void Init(JsonData _json, System.Action<IList<ActivityItem>> _callback = null)
    {
        base.Init(_json, _callback);
    }
}
