/*
 * Holds one level's settings: identity and chapter, a major goal and two minor goals each with an
 * int parameter, and the starting road shape and speed values. It also holds a recommended gift,
 * tips, a finish distance, a reward cloth, start animations and a set of boss tuning values. Each
 * of the 25 private fields has a matching get/set property that reads or writes it with no checks.
 * ToString writes all 25 property values on one tab-separated line, in the order the fields are
 * declared.
 */
using UnityEngine;

public class LevelConfig{

    private int _levelID;
    private string _levelName;
    private int _chapterID;
    private string _desc;
    /// <summary>
    /// Goals come as type and parameter pairs: MajorGoal with MajorParam, MinorGoal1 with
    /// MinorParam1, and MinorGoal2 with MinorParam2. Each goal's number is kept in the int declared
    /// right after it, not inside the goal type.
    /// </summary>
    private LEVEL_GOAL_TYPE _majorGoal;
    private int _majorParam;
    private LEVEL_GOAL_TYPE _minorGoal1;
    private int _minorParam1;
    private LEVEL_GOAL_TYPE _minorGoal2;
    private int _minorParam2;
    private RoadShapeType _initSceneType;
    /// <summary>
    /// InitRate and AccSpeed are floats, and ToString prints them in the current culture's number
    /// format.
    /// </summary>
    private float _initRate;
    private float _accSpeed;
    private GIFT_TYPE _giftBag;
    private string _tips;
    private float _finishDis;
    /// <summary>
    /// ClothID uses ChipType, the same type as Cloth.ClothType and LanternShop's gift contents.
    /// </summary>
    private ChipType _clothID;

    /// <summary>
    /// 关卡开始时的摄像机动画
    /// </summary>
    private string _cameraStartAnim;

    /// <summary>
    /// LevelBossAI的等级
    /// </summary>
    private int _levelBossAIId;
    
    /// <summary>
    /// BOSS出现距离
    /// </summary>
    private int _levelBossAppearDis;
    
    /// <summary>
    /// BOSS血条
    /// </summary>
    private string _levelBossHealths;
    
    /// <summary>
    /// BOSS切换行间隔
    /// </summary>
    private string _levelBossChangeRowDuration;
    
    /// <summary>
    /// BOSS切换行概率
    /// </summary>
    private int _levelBossChangeRowRate;
    
    /// <summary>
    /// BOSS智商
    /// </summary>
    private int _levelBossIQ;
    
    /// <summary>
    /// PaperStartAnim is declared after the boss fields, so it is the last column in ToString,
    /// while CameraStartAnim comes before them.
    /// </summary>
    private string _paperStartAnim;

    /// <summary>
    /// 序号
    /// </summary>
    public int LevelID
    {
        get { return _levelID; }
        set { _levelID = value; }
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string LevelName
    {
        get { return _levelName; }
        set { _levelName = value; }
    }

    public int ChapterID
    {
        get { return _chapterID; }
        set { _chapterID = value; }
    }

    public string Desc
    {
        get { return _desc; }
        set { _desc = value; }
    }

    /// <summary>
    /// 大目标
    /// </summary>
    public LEVEL_GOAL_TYPE MajorGoal
    {
        get { return _majorGoal; }
        set { _majorGoal = value; }
    }

    /// <summary>
    /// 大目标参数
    /// </summary>
    public int MajorParam
    {
        get { return _majorParam; }
        set { _majorParam = value; }
    }

    /// <summary>
    /// 小目标一
    /// </summary>
    public LEVEL_GOAL_TYPE MinorGoal1
    {
        get { return _minorGoal1; }
        set { _minorGoal1 = value; }
    }

    /// <summary>
    /// 小目标一参数
    /// </summary>
    public int MinorParam1
    {
        get { return _minorParam1; }
        set { _minorParam1 = value; }
    }

    /// <summary>
    /// 小目标二
    /// </summary>
    public LEVEL_GOAL_TYPE MinorGoal2
    {
        get { return _minorGoal2; }
        set { _minorGoal2 = value; }
    }

    /// <summary>
    /// 小目标二参数
    /// </summary>
    public int MinorParam2
    {
        get { return _minorParam2; }
        set { _minorParam2 = value; }
    }

    /// <summary>
    /// 初始场景类型
    /// </summary>
    public RoadShapeType InitSceneType
    {
        get { return _initSceneType; }
        set { _initSceneType = value; }
    }

    /// <summary>
    /// 人物起始位置每毫秒移动的速度
    /// </summary>
    public float InitRate
    {
        get { return _initRate; }
        set { _initRate = value; }
    }

    /// <summary>
    /// 加速度
    /// </summary>
    public float AccSpeed
    {
        get { return _accSpeed; }
        set { _accSpeed = value; }
    }

    /// <summary>
    /// 推荐使用道具
    /// </summary>
    public GIFT_TYPE GiftBag
    {
        get { return _giftBag; }
        set { _giftBag = value; }
    }

    /// <summary>
    /// 提示信息
    /// </summary>
    public string Tips
    {
        get { return _tips; }
        set { _tips = value; }
    }

    /// <summary>
    /// 结束行为
    /// </summary>
    public float FinishDis
    {
        get { return _finishDis; }
        set { _finishDis = value; }
    }

    /// <summary>
    /// 奖励服饰
    /// </summary>
    public ChipType ClothID
    {
        get { return _clothID; }
        set { _clothID = value; }
    }

    public string CameraStartAnim
    {
        get { return _cameraStartAnim; }
        set { _cameraStartAnim = value; }
    }

    public int LevelBossAIId
    {
        get { return _levelBossAIId; }
        set { _levelBossAIId = value; }
    }
    
    /// <summary>
    /// BOSS出现距离
    /// </summary>
    public int LevelBossAppearDis
    {
        get { return _levelBossAppearDis; }
        set { _levelBossAppearDis = value; }
    }
    
    /// <summary>
    /// BOSS血条
    /// </summary>
    public string LevelBossHealths
    {
        // LevelBossHealths and LevelBossChangeRowDuration are kept as raw text, unlike the int
        // boss values around them. Nothing in this class parses or checks their content.
        get { return _levelBossHealths; }
        set { _levelBossHealths = value; }
    }
    
    /// <summary>
    /// BOSS切换行间隔
    /// </summary>
    public string LevelBossChangeRowDuration
    {
        get { return _levelBossChangeRowDuration; }
        set { _levelBossChangeRowDuration = value; }
    }
    
    /// <summary>
    /// BOSS切换行概率
    /// </summary>
    public int LevelBossChangeRowRate
    {
        // LevelBossChangeRowRate and LevelBossIQ are plain ints, with no range check in their
        // setters.
        get { return _levelBossChangeRowRate; }
        set { _levelBossChangeRowRate = value; }
    }
    
    /// <summary>
    /// BOSS智商
    /// </summary>
    public int LevelBossIQ
    {
        get { return _levelBossIQ; }
        set { _levelBossIQ = value; }
    }
    
    public string PaperStartAnim
    {
        get { return _paperStartAnim; }
        set { _paperStartAnim = value; }
    }

    /// <summary>
    /// A null string such as Desc or Tips adds an empty column. The line therefore always has 24
    /// tabs and 25 columns, matching the declaration order for anyone splitting it back.
    /// </summary>
    public override string ToString()
    {
        return LevelID + "\t" +
                LevelName + "\t" +
                ChapterID + "\t" +
                Desc + "\t" +
                MajorGoal + "\t" +
                MajorParam + "\t" +
                MinorGoal1 + "\t" +
                MinorParam1 + "\t" +
                MinorGoal2 + "\t" +
                MinorParam2 + "\t" +
                InitSceneType + "\t" +
                InitRate + "\t" +
                AccSpeed + "\t" +
                GiftBag + "\t" +
                Tips + "\t" +
                FinishDis + "\t" +
                ClothID + "\t" +
                CameraStartAnim + "\t" +
                LevelBossAIId + "\t" +
                LevelBossAppearDis + "\t" +
                LevelBossHealths + "\t" +
                LevelBossChangeRowDuration + "\t" +
                LevelBossChangeRowRate + "\t" +
                LevelBossIQ + "\t" +
                PaperStartAnim;
    }
}
