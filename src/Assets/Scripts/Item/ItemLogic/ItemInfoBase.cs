// LV  = 道具等级
// UC  = 道具所需货币
// EV  = 道具效果
// CD  = 道具持续时间
// PP  = 道具购买价格
// SP  = 道具出售价格
namespace GameLogicNew.ItemLogic
{
    /// <summary>
    /// One level of one item as read from XML. Properties have private setters, so an entry cannot
    /// be changed after construction.
    /// </summary>
    public class ItemInfoBase
    {
        /// <summary>
        /// 通过等级,升级货币,产生效果值
        /// </summary>
        /// <param name="_level">Level.</param>
        /// <param name="_upgradeCurrency">Upgrade currency.</param>
        /// <param name="_effectValue">Effect value.</param>
        public ItemInfoBase(int _level, CurrencyTypeValuePair[] _upgradeCurrency, float _effectValue)
        {
            Level           = _level;
            UpgradeCurrency = _upgradeCurrency;
            EffectValue     = _effectValue;
        }

        /// <summary>
        /// 获取或设置级别
        /// </summary>
        /// <value>The level.</value>
        public int Level
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取升级货币
        /// </summary>
        /// <value>The upgrade currency.</value>
        public CurrencyTypeValuePair[] UpgradeCurrency
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取效果
        /// </summary>
        /// <value>The effect value.</value>
        public float EffectValue
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// ItemConfig only ever creates this subtype, and ItemClassManager casts to it to read
    /// PurchasePrice.
    /// </summary>
    public class ItemInfoAdvance : ItemInfoBase
    {
        public ItemInfoAdvance(int _level, CurrencyTypeValuePair[] _upgradeCurrency, float _effectValue, float _cd, CurrencyTypeValuePair[] _purchasePrice, CurrencyTypeValuePair[] _sellPrice)
            : base(_level, _upgradeCurrency, _effectValue)
        {
            // CD is 0 when the XML omits it.
            CD            = _cd;
            PurchasePrice = _purchasePrice;
            SellPrice     = _sellPrice;
        }

        /// <summary>
        /// 获取持续时间
        /// </summary>
        /// <value>The duration.</value>
        public float CD
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取购买价格
        /// </summary>
        /// <value>The cost.</value>
        public CurrencyTypeValuePair[] PurchasePrice
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取出售价格
        /// </summary>
        /// <value>The sell price.</value>
        public CurrencyTypeValuePair[] SellPrice
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Display text for one item type. A capital "X" in Desc is replaced by the effect value in
    /// ItemClassManager.GetItemDesc.
    /// </summary>
    public class ItemWord
    {
        public int CurItemType = 0;
        public string Name = "";
        public string Desc = "";
        public ItemWord(int _itemType, string _name = "", string _desc = "")
        {
            CurItemType = _itemType;
            Name        = _name;
            Desc        = _desc;
        }

        /// <summary>
        /// The type is resolved by field name through ItemType, so an unknown name throws.
        /// </summary>
        public ItemWord(string _itemTypeName, string _name = "", string _desc = "")
        {
            CurItemType = ItemType.GetTypeByName(_itemTypeName);
            Name = _name;
            Desc = _desc;
        }
    }
}
