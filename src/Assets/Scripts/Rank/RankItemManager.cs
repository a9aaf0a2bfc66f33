/*
 * Holds a season's rank list, filled from JSON by ItemManager. FillSeasonID then stamps the season
 * onto every loaded item, and the views compare that stamp with the current season to choose which
 * award table applies.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class RankItemManager : ItemManager<RankItem>
{
    public int SeasonID;
    public RankItemManager()
    {
    }

    public override void Init(JsonData _json, Action<IList<RankItem>> _callback = null)
    {
        base.Init(_json, _callback);
    }

    /// <summary>
    /// 外部初始化列表中的元素
    /// </summary>
    /// <param name="_seasonID"></param>
    public void FillSeasonID(int _seasonID)
    {
        SeasonID = _seasonID;
        // Only items already in ItemLst get the ID, so this must run after Init.
        for (int i = 0; i < ItemLst.Count; i++)
        {
            ItemLst[i].CurSeasonID = SeasonID;
        }
    }
}
