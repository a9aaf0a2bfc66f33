/*
 * A lazily created singleton holds a fixed table of coin-list definitions keyed by CoinListID. The
 * private constructor builds every entry once. Straight lists get only a number; curve lists also
 * get a twelve-slot list of heights through SetPosY. getCoinList looks an ID up and returns null
 * when it was never added. The table is never changed after construction, so every caller sees the
 * same shared CoinListInfo objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinListStaticData
{
    /// <summary>
    /// Runs only from GetSingleTon, on its first call.
    /// </summary>
    private CoinListStaticData()
    {
        //init
        m_CoinListMap = new Dictionary<CoinListID, CoinListInfo>();
        CoinListInfo coinList = null;

        //Straight
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_01, CoinListType.COINLIST_STRAIGHT, 1);
        // Dictionary.Add throws on a repeated key, so each CoinListID may be registered only once;
        // a duplicate would abort construction.
        m_CoinListMap.Add(coinList.m_ID, coinList);

        coinList = new CoinListInfo(CoinListID.COINLIST_ID_02, CoinListType.COINLIST_STRAIGHT, 2);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        coinList = new CoinListInfo(CoinListID.COINLIST_ID_03, CoinListType.COINLIST_STRAIGHT, 3);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        coinList = new CoinListInfo(CoinListID.COINLIST_ID_04, CoinListType.COINLIST_STRAIGHT, 4);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        coinList = new CoinListInfo(CoinListID.COINLIST_ID_05, CoinListType.COINLIST_STRAIGHT, 5);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // The straight counts step 1 to 5 and then jump to 8 and 10.
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_06, CoinListType.COINLIST_STRAIGHT, 8);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        coinList = new CoinListInfo(CoinListID.COINLIST_ID_07, CoinListType.COINLIST_STRAIGHT, 10);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        //Curve
        List<float> list01 = new List<float> { 0f, 1.17f, 1.8f, 2.2f, 1.8f, 0.6f, 0.26f, 0f, -2, -2, -2, -2 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_11, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list01);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        List<float> list02 = new List<float> { -2, 1.17f, 1.76f, 2.0f, 1.6f, 0.6f, 0.26f, -2, -2, -2, -2, -2 };
        // ID_10 is added after ID_11; insertion order does not matter because lookups are by key.
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_10, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list02);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        List<float> list03 = new List<float> { 0f, 2f, 3.2f, 4.1f, 2.3f, 0.5f, 0.2f, 0f, -2, -2, -2, -2 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_12, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list03);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // Follows list03's rise-and-fall shape but holds -2 in slot 3 instead of a height.
        List<float> list04 = new List<float> { 0f, 2f, 3.5f, -2f, 2.5f, 0.5f, 0.2f, 0f, -2, -2, -2, -2 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_13, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list04);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // Same values as list01 where list01 has heights, but slot 3 and the last four slots hold
        // -1000 instead of 2.2 and -2.
        List<float> list05 = new List<float> { 0f, 1.17f, 1.8f, -1000, 1.8f, 0.6f, 0.26f, 0f, -1000, -1000, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_14, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list05);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        List<float> list06 = new List<float> { -1000, 2.5f, 4.34f, 5.5f, 5.98f, 5.79f, 4.92f, 3.38f, 1.16f, -1000, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_15, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list06);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // Identical to list06 except slot 4, which holds -1000 instead of 5.98.
        List<float> list07 = new List<float> { -1000, 2.5f, 4.34f, 5.5f, -1000, 5.79f, 4.92f, 3.38f, 1.16f, -1000, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_18, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list07);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        List<float> list08 = new List<float> { -1000, 2.94f, 5.22f, 6.82f, 7.74f, 8.0f, 7.56f, 6.46f, 4.69f, 2.23f, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_16, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list08);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // Identical to list08 except slot 5, which holds -1000 instead of 8.0.
        List<float> list09 = new List<float> { -1000, 2.94f, 5.22f, 6.82f, 7.74f, -1000, 7.56f, 6.46f, 4.69f, 2.23f, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_17, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list09);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        List<float> list10 = new List<float> { -1000, 1.21f, 2.26f, 3.14f, 3.85f, 4.39f, 4.76f, 4.96f, 4.99f, 4.86f, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_19, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list10);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // This list and list13 hold the same values, so IDs 20 and 22 describe the same heights.
        List<float> list11 = new List<float> { 4.55f, 4.08f, 3.44f, 2.63f, 1.65f, -1000, -1000, -1000, -1000, -1000, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_20, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list11);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // Identical to list10 except slot 8, which holds -1000 instead of 4.99.
        List<float> list12 = new List<float> { -1000, 1.21f, 2.26f, 3.14f, 3.85f, 4.39f, 4.76f, 4.96f, -1000, 4.86f, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_21, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list12);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        List<float> list13 = new List<float> { 4.55f, 4.08f, 3.44f, 2.63f, 1.65f, -1000, -1000, -1000, -1000, -1000, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_22, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list13);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        List<float> list14 = new List<float> { -1000, 2.06f, 3.68f, 4.88f, 5.65f, 5.98f, 5.88f, 5.35f, 4.39f, 2.99f, 1.16f, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_23, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list14);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // Identical to list14 except slot 5, which holds -1000 instead of 5.98.
        List<float> list15 = new List<float> { -1000, 2.06f, 3.68f, 4.88f, 5.65f, -1000, 5.88f, 5.35f, 4.39f, 2.99f, 1.16f, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_24, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list15);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        // Only slots 1 and 2 carry heights; every other slot is -1000.
        List<float> list16 = new List<float> { -1000, 2.67f, 2.65f, -1000, -1000, -1000, -1000, -1000, -1000, -1000, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_25, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list16);
        m_CoinListMap.Add(coinList.m_ID, coinList);

        List<float> list17 = new List<float> { -1000, 0.95f, 1.59f, 1.94f, 2f, 1.73f, 1.17f, 0.32f, -1000, -1000, -1000, -1000 };
        coinList = new CoinListInfo(CoinListID.COINLIST_ID_26, CoinListType.COINLIST_CURVE, list01.Count);
        coinList.SetPosY(list17);
        m_CoinListMap.Add(coinList.m_ID, coinList);
    }

    private Dictionary<CoinListID, CoinListInfo> m_CoinListMap;
    private static CoinListStaticData m_pInstance = null;
    public static CoinListStaticData GetSingleTon()
    {
        // Created on first request; later calls return the same instance.
        if (m_pInstance == null)
        {
            m_pInstance = new CoinListStaticData();
        }
        return m_pInstance;
    }

    public CoinListInfo getCoinList(CoinListID id)
    {
        // ContainsKey guards the indexer, which would throw on a missing key; callers must handle
        // the null returned for any ID not added above.
        if (m_CoinListMap.ContainsKey(id))
        {
            return m_CoinListMap[id];
        }

        return null;
    }
}
