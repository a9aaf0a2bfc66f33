/*
 * Builds the NPC rival for an NPC level from its LevelNPCConfig. InitNPC first calls Reset to
 * recycle any previous NPC. It then creates a PKCurNPC plus its AI, property and setting objects,
 * and places and activates the NPC GameObject. Finally it initialises that object's PKControl with
 * those objects and registers the NPC with PKLogic. Reset returns the GameObject to PKLogic's pool
 * and drops the reference.
 */
using UnityEngine;

public class LevelNPCLogic
{
    PKCurNPC curNPCObj;
    public PKCurNPC CurNPCObj { get { return curNPCObj; } }

    PKNPCType curNPCType;

    public NPCAI CurNPCAI
    {
        get;
        private set;
    }
    public NPCProperty CurNPCProperty
    {
        get;
        private set;
    }
    public NPCSetting CurNPCSetting
    {
        get;
        private set;
    }
    public PKControl CurNPCControl
    {
        get;
        private set;
    }

    /// <summary>
    /// 初始化NPC对象
    /// </summary>
    /// <param name="_npcConfig"></param>
    public void InitNPC(LevelNPCConfig _npcConfig)
    {
        //1据设计NPC信息，获取NPC预置物名称
        //2寻找NPC池子中的NPC，如果不存在则新创建一个，否则取出来
        Reset();//清理上一个

        curNPCType = (PKNPCType)_npcConfig.NpcType;
        // The spawn position is fixed for every NPC level.
        Vector3 _pos = new Vector3(-18, 15, -85.6f);
        int _level = 3;//暂时读取本局NPC为X3T开始
        int _combo = 3;//暂时设define：3个道具开始
        curNPCObj = new PKCurNPC(curNPCType, PKLogic.m_pIns.GetNPCRival(curNPCType), _level);

        CurNPCAI = new NPCAI(_combo, _npcConfig.SwitchCD, _npcConfig.SwitchPro, _npcConfig.AtkCD, _npcConfig.FarDis, _npcConfig.FollowCD);
        CurNPCProperty = new NPCProperty(_level, _npcConfig.NpcHP, _npcConfig.NpcAtk, _npcConfig.RunSpeed, _npcConfig.DeltaSpeed, _npcConfig.ItemLevel,
            _combo, new System.Collections.Generic.KeyValuePair<float, int>(0.1f, 31), new System.Collections.Generic.KeyValuePair<float, int>(0.1f, 81),
            new System.Collections.Generic.KeyValuePair<float, int>(0.1f, 81), new System.Collections.Generic.KeyValuePair<float, int>(0.1f, 61));
        curNPCObj.SetPropertyInfo(CurNPCProperty);

        CurNPCSetting = new NPCSetting(SkillType.ExCoin);
        curNPCObj.SetSettingInfo(CurNPCSetting);

        curNPCObj.NPC4ThisTurn.SetActive(true);
        curNPCObj.NPC4ThisTurn.transform.position = _pos;
        curNPCObj.NPC4ThisTurn.transform.rotation = Quaternion.identity;

        // The starting lane is taken from the sign of the spawn x. With x = -18 the NPC starts in
        // LEFT, and x = 0 would give MIDDLE.
        ROW_TYPE _row = ROW_TYPE.MIDDLE;
        if (_pos.x > 0)
        {
            _row = ROW_TYPE.RIGHT;
        }
        else if (_pos.x < 0)
        {
            _row = ROW_TYPE.LEFT;
        }
        // The NPC GameObject must carry a PKControl component; Init is called on it straight away.
        CurNPCControl = (PKControl)curNPCObj.NPC4ThisTurn.GetComponent(typeof(PKControl));
        CurNPCControl.Init(
            curNPCType,
            curNPCObj.CurSetting,
            curNPCObj.CurProperty,
            CurNPCAI, _row);

        CurNPCControl.InitDashInfo(_npcConfig.DistanceAndDashProMap, _npcConfig.DashTimeCount);

        // A HeroSuitManager component is also required on the NPC GameObject, to apply the
        // configured clothing.
        curNPCObj.NPC4ThisTurn.GetComponent<HeroSuitManager>().ChangeSuit(_npcConfig.NpcCloth, true, true);
        PKLogic.m_pIns.InitLevelNPC(curNPCType, curNPCObj);
    }

    LevelNPCLogic() { }

    /// <summary>
    /// 重设NPC对象
    /// </summary>
    public void Reset()
    {
        if (curNPCObj != null)
        {
            // CurNPCControl is assigned in InitNPC together with curNPCObj, so it is set whenever
            // this branch runs.
            CurNPCControl.Reset4Level();
            PKLogic.m_pIns.RecycleNPC(curNPCType, curNPCObj.NPC4ThisTurn);
            // Clearing the reference makes a second Reset do nothing.
            curNPCObj = null;
        }
    }
}
