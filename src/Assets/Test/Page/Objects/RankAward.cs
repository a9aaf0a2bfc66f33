/*
 * Holds the fixed reward for one rank tier: coins, gems, an optional list of item type and count
 * pairs, and an optional chip reward. Null arrays or chips mean that part is not given.
 */
using GameLogicNew.ItemLogic;

public class RankAward
{
    public int TypeNumber;

    public struct ItemInfo
    {
        public int DType;
        public int DCount;

        public ItemInfo(int _iType, int _iCount)
        {
            DType = _iType;
            DCount = _iCount;
        }
    }

    ///<summary>
    /// 排名奖励构造函数
    ///</sumary>
    public RankAward(int _coin, int _gem, ItemInfo[] _item, ChipInfo _chipInfo)
    {
        this.Coin = _coin;
        this.Gem = _gem;
        this.Item = _item;
        ChipObj = _chipInfo;
    }

    ///<summary>
    ///获得的金币数量
    ///</sumary>
    public int Coin { get; protected set; }
    ///<summary>
    ///获得的钻石数量
    ///</sumary>
    public int Gem { get; protected set; }
    ///<summary>
    ///获得的物品数量、类型
    ///</sumary>
    public ItemInfo[] Item { get; protected set; }
    ///<summary>
    ///获得的道具立绘碎片
    ///</sumary>
    public ChipInfo ChipObj { get; protected set; }
}
