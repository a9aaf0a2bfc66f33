using System;
using UnityEngine;

[Serializable()]
public class SingleRoadIndex
{
    /// <summary>
    /// Key column for the road_N_index tables, which DataManager loads with "RowName".
    /// </summary>
    [CsvColumnAttribute]
    public string RowName { get; set; }

    [CsvColumnAttribute]
    public int ID1 { get; set; }

    [CsvColumnAttribute]
    public int ID2 { get; set; }

    [CsvColumnAttribute]
    public float PX { get; set; }

    [CsvColumnAttribute]
    public float PY { get; set; }

    [CsvColumnAttribute]
    public float PZ { get; set; }

    [CsvColumnAttribute]
    public string Others { get; set; }

    [CsvColumnAttribute]
    public float AX { get; set; }

    [CsvColumnAttribute]
    public float AY { get; set; }

    [CsvColumnAttribute]
    public float AZ { get; set; }

    /// <summary>
    /// -99 stays if the loader never sets SX. If none of the three scale setters runs, Scale
    /// returns (-99, -99, -99).
    /// </summary>
    private float _sx = -99;
    [CsvColumnAttribute]
    public float SX {
        get { return _sx; }
        set { _sx = value; }
    }

    private float _sy = -99;
    [CsvColumnAttribute]
    public float SY {
        get { return _sy; }
        set { _sy = value; }
    }

    private float _sz = -99;
    [CsvColumnAttribute]
    public float SZ {
        get { return _sz; }
        set { _sz = value; }
    }

    /// <summary>
    /// Builds a new Vector3 struct on each read. Changing the result does not change PX, PY or PZ.
    /// </summary>
    public Vector3 Pos {
        get {
            return new Vector3(PX, PY, PZ);
        }
    }

    public Vector3 Rot {
        get {
            return new Vector3(AX, AY, AZ);
        }
    }

    public Vector3 Scale {
        get {
            return new Vector3(SX, SY, SZ);
        }
    }

    /// <summary>
    /// Fields come out in the same order as the properties above. Floats use the default ToString,
    /// which follows the current culture.
    /// </summary>
    public string GetStr() {
        return RowName + "," + ID1 + "," + ID2 + "," + PX + "," + PY + "," + PZ + 
            "," + Others + "," + AX + "," + AY + "," + AZ + "," + SX + "," + SY +","+SZ;
    }
}

/// <summary>
/// 关卡资源索引，单行用法。
/// 步骤：(1)从csv表读数据加载到content中。(2)解析content获得ObjIndex的后续三个字段信息。
/// </summary>
[Serializable()]
public class SingleRoadIndexRD
{
    // 1003_nid,       物件类型:[0-怪物 1-金币链 6-宝箱...]
    // c_1,            id2(金币链里用)
    // -938.8101,      
    // 21.1099,        
    // -1743.842,      
    // 1919,           others (现用于：金币链类型[1-直线 2-曲线]
    // 21.1099,
    // 5.045123,
    // 21.1099

    /// <summary> 
    /// 等于数字则为个体,如"15"
    /// 字符串则为小类，如"c_1", <see cref="CoinListID"/>
    /// </summary>
    public int ID1;

    /// <summary> id2为金币链专有的</summary>
    public CoinListID ID2;

    /// <summary>位置</summary>
    public float PX;
    public float PY;
    public float PZ;

	// 金币链类型             [1-直线 2-曲线]
    public int Others;
}


/// <summary>
/// Same order and values (0–3) as AIEventType.
/// </summary>
public enum AIEventChineseType
{
    None,
    时间间隔触发,
    少于多少血触发,
    多久后触发,
}

public enum AIEventType
{
    None,
    AIEventInterval,
    AIEventHealth,
    AIEventTime,
}

/// <summary>
/// Backed by uint, so casting to int needs an explicit conversion.
/// </summary>
public enum ALWAYS_ICON : uint
{
    BACKARROW,
    MAINMENU,
    PAUSE,
}

/// <summary>
/// Every member after NONE gets its atlas name from EnumDescAttribute. NONE has none.
/// </summary>
public enum ATLAS_TYPE {
    NONE,
    [EnumDescAttribute("MainPanelAtlas")]
    MAIN_ATLAS,
    [EnumDescAttribute("ItemAboutPanelAtlas")]
    ITEM_ATLAS,
    [EnumDescAttribute("TutorialAtlas")]
    TUTORIAL_ATLAS,
    [EnumDescAttribute("AddAtlas4")]
    ADD4_ATLAS,
    [EnumDescAttribute("AddAtlas3")]
    ADD3_ATLAS,
    [EnumDescAttribute("OtherPanel")]
    OTHER_ATLAS,
    [EnumDescAttribute("CharacterPanelAtlas")]
    CHARACTER_ATLAS,
    [EnumDescAttribute("AddAtlas2")]
    ADD2_ATLAS,
    [EnumDescAttribute("ADAtlas")]
    AD_ATLAS,
    [EnumDescAttribute("AddAtlas1")]
    ADD1_ATLAS,
    [EnumDescAttribute("Extra")]
    EXTRA_ATLAS,
    [EnumDescAttribute("TrueAwardAtlas")]
    TRUEAWARD_ATLAS,
    [EnumDescAttribute("TrueAwardAtlas2")]
    TRUEAWARD2_ATLAS,
    [EnumDescAttribute("ActivityAtlas")]
    ACTIVITY_ATLAS,
    [EnumDescAttribute("AddAtlas5")]
    ADD5_ATLAS,
    [EnumDescAttribute("AddAtlas6")]
    ADD6_ATLAS,
    [EnumDescAttribute("AddAtlas7")]
    ADD7_ATLAS,
    [EnumDescAttribute("BGAtlas1")]
    BG1_ATLAS,
    [EnumDescAttribute("BGAtlas2")]
    BG2_ATLAS,
    [EnumDescAttribute("IronManGiftAtlas")]
    IRONMANGIFT_ATLAS,
    [EnumDescAttribute("LevelMap1")]
    LEVEL1_ATLAS,
    [EnumDescAttribute("LevelMap2")]
    LEVEL2_ATLAS,
    [EnumDescAttribute("MudAtlas")]
    MUD_ATLAS,
    [EnumDescAttribute("MudOnlyAtlas")]
    MUDONLY_ATLAS,
    [EnumDescAttribute("CharacterPanel")] CHARACTER_PANEL,
    [EnumDescAttribute("CharacterPanel2")] CHARACTER_PANEL_2,
    [EnumDescAttribute("UITexture")] UI_TEXTURE,
    [EnumDescAttribute("Common")] COMMMON,
    [EnumDescAttribute("BigCloth")] BIG_CLOTH,
    [EnumDescAttribute("SmallCloth")] SMALL_CLOTH,
    [EnumDescAttribute("HolidayUI")] HOLIDAY_UI,
    [EnumDescAttribute("UI1")] UI_1,
    [EnumDescAttribute("RoleCards1")] ROLECARDS_1,
    [EnumDescAttribute("RoleCards2")] ROLECARDS_2
};

public enum ATTACHICON_TYPE
{
    MAIN,
    ATTACH,
    ALONE,
    PK_SLOT,
    PK_AWARD,
}

/// <summary>
/// Starts at 1, so the default value 0 matches no member.
/// </summary>
public enum AccelerateType
{
    Accelerate1 = 1,
    Accelerate2,
    Accelerate3,
    Accelerate4,
    Accelerate5,
    Accelerate6,
    Accelerate7,
    Accelerate8,
}

/// <summary>
/// Values 6–10 are unused. TYPE1 is 11, so TYPE10 is 20.
/// </summary>
public enum AccountType
{
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91=5,
    TYPE1 = 11,	//游客
    TYPE2,	//新浪微博
    TYPE3,	//QQ空间
    TYPE4,	//QQ微博
    TYPE5,	//网易通行证
    TYPE6,	//淘宝
    TYPE7,	//灼识
    TYPE8,	//16楼
    TYPE9,	//九城
    TYPE10,	//游戏网
}

public enum AnimType
{
    Rand = 0,   //随机动作
    Anim1,
    Anim2,
}

public enum AnimaStateType
{
    None = 0,
    AnimaStateJump,
    AnimaStateMove,
    AnimaStateSkill,
    AnimaStateDie,
    AnimaStateAppear,
    AnimaStateIdle,
    AnimaStateHurt,
}

/// <summary>
/// BEFORE is 1 and START is 2, so an unset field (0) is neither.
/// </summary>
public enum AnswerState
{
    BEFORE = 1,
    START,
};

public enum AttackLevel {
    Level_None,
    Level_One,
    Level_Two,
    Level_Three,
}

/// <summary>
/// TYPE1 is 0, so TYPEn has the value n−1. For example, TYPE31 is 30.
/// </summary>
public enum BEND_TYPE
{
    TYPE1 = 0,
    TYPE2,
    TYPE3,
    TYPE4,
    TYPE5,
    TYPE6,
    TYPE7,
    TYPE8,
    TYPE9,
    TYPE10,
    TYPE11,
    TYPE12,
    TYPE13,
    TYPE14,
    TYPE15,
    TYPE16,
    TYPE17,
    TYPE18,
    TYPE19,
    TYPE20,
    TYPE21,
    TYPE22,
    TYPE23,
    TYPE24,
    TYPE25,
    TYPE26,
    TYPE27,
    TYPE28,
    TYPE29,
    TYPE30,
    TYPE31,
};

/// <summary>
/// Zero-based, so BOX_INDEX_n can index a four-slot array as n−1.
/// </summary>
public enum BOX_INDEX_TYPE
{
    BOX_INDEX_1 = 0,
    BOX_INDEX_2,
    BOX_INDEX_3,
    BOX_INDEX_4,
};

public enum BOX_STATE_TYPE
{
    LOCK = 0,
    TIMING,
    UNLOCK,
};

public enum BOX_TYPE
{
    [EnumDescAttribute("木头宝箱")]
    WOOD = 0,
    [EnumDescAttribute("白银宝箱")]            //免费的，碎片奖励1
    SILVER,
    [EnumDescAttribute("黄金宝箱")]            //每周打开1次，碎片奖励2
    GOLD,
    [EnumDescAttribute("钻石宝箱")]        //充值奖励碎片1次
    JEWEL,
    [EnumDescAttribute("免费宝箱")]
    FREE, 
    [EnumDescAttribute("星星宝箱")]        //星星数量不足开启，碎片奖励1
    STAR,
    [EnumDescAttribute("奖励宝箱")]        //领取奖励打开，碎片奖励3
    REWARD,
}

public enum BaoZhenType {
    None = 0,
    BaiduBear = 1,
    HelloKitty = 2,
    Candy = 3,
    Panda = 4,
    MAX,
}

/// <summary>
/// The blank line does not change numbering. TRIGGER_ENTER_SNOW is 3 and TRIGGER_ENTER_BEACH is 4.
/// </summary>
public enum BlockID {
    TRIGGER_ENTER_PORTAL,
    TRIGGER_ENTER_SEA,
    TRIGGER_ENTER_LAND,

    TRIGGER_ENTER_SNOW,
    TRIGGER_ENTER_BEACH,
}

public enum BossPropertyType
{
    HP = 1,         //boss的值
    RunAwayDistance,   // boss逃跑的点
    RunAwayTime,      //boss 逃跑总时间
}

public enum BossSkillType
{
    NONE = 0,
    HURT = 1,

    AVOID = 2,
}


public enum BossType
{
    Wolf = 1,
    Bald = 2,
    Snake = 3,
}

public enum BossWeaponType
{
    Bomb1 = 1,
    Bomb2 = 2,
    Bomb3 = 3,
    Bomb4 = 4,
    Bomb5 = 5,
}

/// <summary>
/// Normal is an alias of Old (both 0). ToString of 0 may give either name.
/// </summary>
public enum BounceArrowType {
    Old = 0,
    Normal = Old,
    RectBounce = 1,
}

public enum BounceEffectType {
    Normal = 0,
    Cloud = 1,
}

public enum BounceType
{
    Bounce1 = 1,
    Bounce2 = 2,
    Bounce3 = 3,
    Bounce4 = 4,
    Bounce5 = 5,
    Bounce6 = 6,
    Bounce7 = 7,
    Bounce8 = 8,
    Bounce9 = 9,
    Bounce10 = 10,
    Bounce11 = 11,
    Bounce12 = 12,
    Bounce13 = 13,
    Bounce14 = 14,
}

/// <summary>
/// A is 1, so each letter's value is its alphabet position. For example, Q is 17.
/// </summary>
public enum BoxType
{
    A=1,
    B, 
    C, 
    D, 
    E, 
    F, 
    G, 
    H, 
    I, 
    J, 
    K,
    L,
    M,
    N,
    O,
    P,
    Q,
}

public enum BuffType
{
    COIN_NUM = 1,
    SCORE_NUM = 2,
}

/// <summary>
/// Bit values that combine. For example, FIRST | THIRD is 5. No member is 0, so an empty set has no
/// name.
/// </summary>
[FlagsAttribute]
public enum CLOTH_INDEX_TYPE
{
    FIRST = 0x01,
    SECOND = 0x02,
    THIRD = 0x04,
    FOURTH = 0x08,
};

public enum CONTROL_CHANNEL
{
    CC_NONE = 0,
    CC_GAME_BASE = 1,
    CC_EGAME = 2,
    CC_WOSTORE = 3,
    CC_OPPO = 4,
    CC_Muzhiwan = 101, // mzw_unisdk
}

public enum CURRENCY_TYPE {
    GOLD = 0,
    GEM,
}

public enum CURVE_TYPE {
    LEFT_ONLY = 0,  //向左跳
    MIDDLE_ONLY,    //往前长跳
    RIGHT_ONLY,     //往右跳
    ALL,            //一到三跳
};

public enum CameraState {
    FOLLOW = 1, 
    SHAKE = 2,
    FIX = 3,
    SHAKE_FOLLOW = 4,
    START_ANIM = 5, 
    START_STAY = 6, 
    START_ANIM_END = 7,
    PRE_TITAN_FOLLOW = 8,
    SHAKE_FOLLOW_TITAN = 9,
};

public enum CharacterState
{
    Running = 1,
    Jumping = 2,
    Attacking = 3,
    Injuring = 4,
    Dead = 5,
};

//动物巫师状态机
public enum ChestMonsterState
{
    StartAppear = 1,
    ConstantRate = 2,
    SlowDownRate = 3,
    StartRunAway = 4,
    Dismiss = 5,
    Dead = 6,
}

//动物巫师的种类
public enum ChestMonsterType
{
    A = 1,
    B = 2,
    C = 3,
    D = 4,
    E = 5,
    F = 6,
    G = 7,
    H = 8,
    I = 9,
    J = 10,
    K = 11,
}

/// <summary>
/// Values are grouped in ranges: 1–2 currency, 100–105 and 200–202 items, 2000s hero chips, 3000s
/// tickets, 4000 Anima, 5000s clothes, 10000 and up prizes.
/// </summary>
public enum ChipType {
    None = 0,

    // other
    [EnumDescAttribute("金币")]
    Coin = 1,
    [EnumDescAttribute("棒棒糖")]
    Gem = 2,

    // CP
    [EnumDescAttribute("极限冲刺")]
    IBDash  = 100,
    [EnumDescAttribute("爱心鼓励")]
    IBMoreHP = 101,
    [EnumDescAttribute("梦想起航")]
    IBPlane = 102,
    [EnumDescAttribute("火箭推进器")]
    IPDash = 103,
    [EnumDescAttribute("恢复糖浆")]
    IPHealHP = 104,
    [EnumDescAttribute("防御护盾")]
    IPShield = 105,

    [EnumDescAttribute("额外血量")]
    IBExHP = 200,
    [EnumDescAttribute("分数加强")]
    IBExScore = 201,
    [EnumDescAttribute("金币加强")]
    IBExCoin = 202,

    // Hero
    [EnumDescAttribute("围裙妈妈碎片")]
    MotherChip = 2000,
    [EnumDescAttribute("小头爸爸碎片")]
    FatherChip = 2001,
    [EnumDescAttribute("小明碎片")]
    XiaoMingChip = 2002,
    [EnumDescAttribute("棉花糖碎片")]
    SugarChip = 2003,
    [EnumDescAttribute("美仙老师碎片")]
    MeiXianChip = 2004,
    [EnumDescAttribute("熊猫嘟嘟碎片")]
    PanadaChip = 2005,

    // 奖券
    [EnumDescAttribute("铜奖券")]
    Cu = 3000,
    [EnumDescAttribute("银奖券")]
    Ag = 3001,
    [EnumDescAttribute("金奖券")]
    Au = 3002,

    // Anima
    [EnumDescAttribute("冰淇淋")]
    Lantern = 4000,

    /// <summary>
    /// Three blocks of eight follow the same character order: _B is 5000–5007, _A is 5008–5015 and
    /// _S is 5016–5023.
    /// </summary>
    [EnumDescAttribute("大头儿子的新年装")]
    SonCloth_B = 5000,
    [EnumDescAttribute("围裙妈妈的圣诞装")]
    MotherCloth_B = 5001,
    [EnumDescAttribute("小明的舞狮装")]
    XiaoMingCloth_B = 5002,
    [EnumDescAttribute("棉花糖的新年装")]
    SuagrCloth_B = 5003,
    [EnumDescAttribute("熊猫嘟嘟的美羊装")]
    PandaCloth_B = 5004,
    [EnumDescAttribute("小头爸爸的李小龙装")]
    BHFatherCloth_B = 5005,
    [EnumDescAttribute("美仙老师的女巫装")]
    MeiXianCloth_B = 5006,
    [EnumDescAttribute("铁面侠的蜘蛛侠装")]
    IronFaceManCloth_B = 5007,

    [EnumDescAttribute("大头儿子的猪猪装")]
    SonCloth_A = 5008,
    [EnumDescAttribute("围裙妈妈的旗袍")]
    MotherCloth_A = 5009,
    [EnumDescAttribute("小明的飞行装")]
    XiaoMingCloth_A = 5010,
    [EnumDescAttribute("棉花糖的小公主装")]
    SuagrCloth_A = 5011,
    [EnumDescAttribute("熊猫嘟嘟的皮卡丘装")]
    PandaCloth_A = 5012,
    [EnumDescAttribute("小头爸爸的忍者装")]
    BHFatherCloth_A = 5013,
    [EnumDescAttribute("美仙老师的草裙装")]
    MeiXianCloth_A = 5014,
    [EnumDescAttribute("铁面侠的雷神装")]
    IronFaceManCloth_A = 5015,

    [EnumDescAttribute("大头儿子的宇航服")]
    SonCloth_S = 5016,
    [EnumDescAttribute("围裙妈妈的女王装")]
    MotherCloth_S = 5017,
    [EnumDescAttribute("小明的柯南装")]
    XiaoMingCloth_S = 5018,
    [EnumDescAttribute("棉花糖的小花仙装")]
    SuagrCloth_S = 5019,
    [EnumDescAttribute("熊猫嘟嘟的机器猫装")]
    PandaCloth_S = 5020,
    [EnumDescAttribute("小头爸爸的超人装")]
    BHFatherCloth_S = 5021,
    [EnumDescAttribute("美仙老师的初音装")]
    MeiXianCloth_S = 5022,
    [EnumDescAttribute("铁面侠的奥特曼装")]
    IronFaceManCloth_S = 5023,

    [EnumDescAttribute("PS4")]
    PS4 = 10000,
    [EnumDescAttribute("iPhone6s")]
    iPhone6s,
    [EnumDescAttribute("XBoxOne")]
    XBoxOne,
    [EnumDescAttribute("大白玩偶")]
    Baymax,
    [EnumDescAttribute("大头儿子一家三口玩偶")]
    Family,
    [EnumDescAttribute("儿童滑板车")]
    Scooter,
    [EnumDescAttribute("飞航时代FH128玩具枪")]
    PlayGun,
    [EnumDescAttribute("萌书包")]
    CuteBag,
    [EnumDescAttribute("魔法少女的神秘礼物")]
    MagicGift,
    [EnumDescAttribute("战斗陀螺")]
    Auditoys,
    [EnumDescAttribute("大头儿子图书")]
    Book,
    [EnumDescAttribute("赛尔号飞船")]
    Deformationtoys,
    [EnumDescAttribute("迪士尼文具套装")]
    Disney,
    [EnumDescAttribute("生肖玩偶一套")]
    Doraemon,
    [EnumDescAttribute("大头儿子DVD")]
    DVD,
    [EnumDescAttribute("电动冲锋枪")]
    Gun,
    [EnumDescAttribute("手工DIY小屋")]
    Hut,
    [EnumDescAttribute("轮滑")]
    IceSkate,
    [EnumDescAttribute("变形金刚文具盒")]
    PencilBox,
    [EnumDescAttribute("卡通抱枕")]
    Pillow,
    [EnumDescAttribute("儿童文具套装")]
    SchoolSuit,
    [EnumDescAttribute("滑板")]
    Skate,
    [EnumDescAttribute("学习助手")]
    Wenjutaozhuang,
    [EnumDescAttribute("大头儿子积木")]
    Jimu,
    [EnumDescAttribute("大头儿子拼图")]
    Pintu,
    [EnumDescAttribute("汽车积木玩具")]
    Qichejimu,
    [EnumDescAttribute("明星定制抱枕")]
    Baozheng,
    [EnumDescAttribute("TF时尚手表")]
    TF,
    [EnumDescAttribute("儿童智能手表")]
    Shoubiao,
    [EnumDescAttribute("变形遥控赛车")]
    Saiche,
    [EnumDescAttribute("遥控机器人")]
    Jiqiren,
    [EnumDescAttribute("遥控飞机")]
    Feiji,
    [EnumDescAttribute("桌面收纳盒")]
    Hezi,
}

/// <summary>
/// Values 8 and 9 are skipped, so Enum.IsDefined is false for them. COINLIST_ID_10 restarts the
/// count at 10.
/// </summary>
public enum CoinListID{
    COINLIST_ID_01 =1,
	COINLIST_ID_02,
	COINLIST_ID_03,
	COINLIST_ID_04,
	COINLIST_ID_05,
	COINLIST_ID_06,
	COINLIST_ID_07,
	COINLIST_ID_10 = 10,
    COINLIST_ID_11,
    COINLIST_ID_12,
    COINLIST_ID_13,
    COINLIST_ID_14,
    COINLIST_ID_15,
    COINLIST_ID_16,
    COINLIST_ID_17,
    COINLIST_ID_18,
    COINLIST_ID_19,
    COINLIST_ID_20,
    COINLIST_ID_21,
    COINLIST_ID_22,
	COINLIST_ID_23,
	COINLIST_ID_24,
	COINLIST_ID_25,
	COINLIST_ID_26,
}

public enum CoinListLevel{
    COIN_ONE = 1,
	COIN_TWO,
	COIN_THREE,
	COIN_FOUR,
	COIN_FIVE,
	COIN_SIX,
}

public interface CoinListPosInfoBase{
    int m_Type{get;set;}
    CoinListInfo m_Info{get;set;}
}

/// <summary>
/// Starts at 1, so the default 0 is neither type.
/// </summary>
public enum CoinListType{
    COINLIST_STRAIGHT = 1,	    //直线或8
	COINLIST_CURVE,		        //正弦或曲线
};

public enum CoinState
{
    Coin_Wait = 1,
    Coin_Sorb = 2,
};

public enum ConfigBossType
{
    A = 1,
    B = 2,
    C = 3,
    D = 4,
    BOSS_GIMMICK = 5,
};

public enum DAILY_BOX_STATE
{
    TIMING = 0,
    COLLECT_ACCEPT1 = 1,
    COLLECT_ACCEPT2 = 2,
};

public enum DB_ENV
{
    PRD,
    DEV
};


/// <summary>
/// FAR_AWAY is 0, so a field that was never set reads as FAR_AWAY.
/// </summary>
public enum DEATH_APPEAR_STATUS
{
    FAR_AWAY = 0,

    NEED_APPEAR,
    APPEARING,

    RUNNING_AWAY,
}

public enum DEATH_TYPE
{
    BURN = 0,
    MONSTER,
    BLOCK,
};

public enum DRIVE_TYPE
{
    NONE = 0,
    ONCE,
    TIMES,
};

public enum DecelerateType
{
    Decelerate1 = 1,
    Decelerate2,
    Decelerate3,
    Decelerate4,
    Decelerate5,
}

public enum DetailRewardType {
    None,
    BigBigBigCoin,
    BigBigCoin,
    BigCoin,
    Coin,
    BigBigBigGem,
    BigBigGem,
    BigGem,
    Gem,
    CPDash,
    CPMagnet,
    CPHealHP,
    CPPlane,
    Lottery,
}

/// <summary>
/// Same values as CoinState.
/// </summary>
public enum DropCoinState
{
    Coin_Wait = 1,
    Coin_Sorb = 2,
};

public enum DropGemState
{
    Gem_Wait = 1,
    Gem_Sorb = 2,
};

public enum DropItemState
{
    Item_Wait = 1,
    Item_Sorb = 2,
}
