/*
 * Builds the item tables from the XML/Items resource when constructed. For each Items/Item element
 * it collects one ItemInfoAdvance per IU child, keyed by its LV attribute. It resolves the
 * element's IT attribute to a numeric item type through ItemType.GetTypeByName. It stores both the
 * per-level table and an ItemWord holding the Name and Desc attributes under that type. Both maps
 * are filled once, and the text asset is released afterwards.
 */
using System.Collections.Generic;
using System.Xml;

public class ItemConfig
{
    // 道具信息集 <道具类型, <道具级别, 道具配置>>
    public IDictionary<int, IDictionary<int, GameLogicNew.ItemLogic.ItemInfoBase>> ItemConfigMap;
    // 道具文字说明集 <道具类型, 道具文字说明>
    public IDictionary<int, GameLogicNew.ItemLogic.ItemWord> ItemWordConfigMap;

    public ItemConfig()
    {
        init();
    }

    void init()
    {
        ItemConfigMap = new Dictionary<int, IDictionary<int, GameLogicNew.ItemLogic.ItemInfoBase>>();
        ItemWordConfigMap = new Dictionary<int, GameLogicNew.ItemLogic.ItemWord>();

        loadXmlInfo();
    }

    void loadXmlInfo()
    {
        UnityEngine.TextAsset text = (UnityEngine.TextAsset)UnityEngine.Resources.Load("XML/Items");

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml (text.text);

        XmlNodeList nodeList = xmlDoc.SelectNodes ("Items/Item");

        XmlNode itemNode = null;
        // Per-level tables are keyed by LV, so the current level from ItemTypeLevelMap indexes
        // straight into them.
        for (int i = 0; i < nodeList.Count; i++) {
            itemNode = nodeList[i];

            IDictionary<int, GameLogicNew.ItemLogic.ItemInfoBase> curItemInfoDic = new Dictionary<int, GameLogicNew.ItemLogic.ItemInfoBase>();

            // 每一级别道具信息
            XmlNodeList curItemInfoNodeList = itemNode.SelectNodes ("IU");

            XmlElement curItemInfoElement = null;
            for (int j = 0; j < curItemInfoNodeList.Count; j++) {
                curItemInfoElement = (XmlElement)curItemInfoNodeList [j];

                // Numbers are parsed with the invariant culture, so a value such as 1.5 reads the
                // same on devices whose locale uses a decimal comma; CD, PP and SP are passed
                // defaults, while LV, UC and EV are passed an empty string.
                GameLogicNew.ItemLogic.ItemInfoBase curItemInfoObj = new GameLogicNew.ItemLogic.ItemInfoAdvance (
                    int.Parse (curItemInfoElement.GetAttributeValue ("LV", string.Empty)),
                    curItemInfoElement.GetAttributeValue ("UC", string.Empty).Conver2CurrencyTypeValuePairArr (),
                    float.Parse (curItemInfoElement.GetAttributeValue ("EV", string.Empty), System.Globalization.CultureInfo.InvariantCulture),
                    float.Parse (curItemInfoElement.GetAttributeValue ("CD", "0"), System.Globalization.CultureInfo.InvariantCulture),
                    curItemInfoElement.GetAttributeValue ("PP", "GOLD:1000;GEM:20;").Conver2CurrencyTypeValuePairArr (),
                    curItemInfoElement.GetAttributeValue ("SP", "GOLD:1000;GEM:20;").Conver2CurrencyTypeValuePairArr ());

                // A repeated LV inside one Item makes Dictionary.Add throw; the same holds for a
                // repeated IT at the two Adds below.
                curItemInfoDic.Add (curItemInfoObj.Level, curItemInfoObj);
            }

            XmlElement curItemTypeInfo = (XmlElement)itemNode;

            // 道具信息
            string itemTypeName = curItemTypeInfo.GetAttributeValue ("IT", string.Empty);
            int itemType = GameLogicNew.ItemLogic.ItemType.GetTypeByName (itemTypeName);

            ItemConfigMap.Add (itemType, curItemInfoDic);

            // 道具文字信息
            GameLogicNew.ItemLogic.ItemWord curItemWord = new GameLogicNew.ItemLogic.ItemWord (
                itemType,
                curItemTypeInfo.GetAttributeValue ("Name", string.Empty),
                curItemTypeInfo.GetAttributeValue ("Desc", string.Empty));

            ItemWordConfigMap.Add (itemType, curItemWord);
        }

        // The parsed data now lives in the maps, so the TextAsset can be unloaded.
        UnityEngine.Resources.UnloadAsset(text);
    }
}
