/*
 * Holds static text and icon tables for the parent-child mode, keyed by game target or by a bool,
 * plus the rule text. The strings use NGUI color tags, where [rrggbb] starts a color and [-] ends
 * it, and RuleDesc breaks its lines with \r\n.
 */
using UnityEngine;
using System.Collections.Generic;

public class QinZiConfig
{

    /// <summary>
    /// GoalStr is the full goal sentence; FinishStr names the quantity that the goal counts.
    /// </summary>
    public struct GoalDesc
    {
        public string GoalStr;
        public string FinishStr;
        public GoalDesc(string _goal, string _finish)
        {
            GoalStr = _goal;
            FinishStr = _finish;
        }
    }

    public struct GoalDescUp
    {
        public string Desc1;
        public string Desc2;
        public GoalDescUp(string _desc1, string _desc2)
        {
            Desc1 = _desc1;
            Desc2 = _desc2;
        }
    }
    /// <summary>
    /// QinZiLogic picks a target by casting 1 through 5, so every target it can pick needs an entry
    /// here.
    /// </summary>
    public static IDictionary<QinZiGameTarget, GoalDesc> GoalDescMap = new Dictionary<QinZiGameTarget, GoalDesc>
    {
        {QinZiGameTarget.HIGHERSCORE,new GoalDesc("[26aa7f]在一局乐跑中获得更多的[-][e43600]分数[-][26aa7f]！[-]","分数")},
        {QinZiGameTarget.MORECOINS,new GoalDesc("[26aa7f]在一局乐跑中获得更多的[-][e43600]金币[-][26aa7f]！[-]","金币数量")},
        {QinZiGameTarget.MOREFRUIT,new GoalDesc("[26aa7f]在一局乐跑中吃到更多的[-][e43600]水果[-][26aa7f]！[-]","水果个数")},
        {QinZiGameTarget.MOREMONSTER,new GoalDesc("[26aa7f]在一局乐跑中击飞更多的[-][e43600]怪物[-][26aa7f]！[-]","击飞怪物个数")},
        {QinZiGameTarget.MORENUMBER,new GoalDesc("[26aa7f]在一局乐跑中拾取更多的[-][e43600]数字[-][26aa7f]！[-]","数字个数")}
    };
    public static IDictionary<QinZiGameTarget, string> GoalIconMap = new Dictionary<QinZiGameTarget, string>
    {
        {QinZiGameTarget.HIGHERSCORE,"ICON_Fraction"},
        {QinZiGameTarget.MORECOINS,"Icon_Gold"},
        {QinZiGameTarget.MOREFRUIT,"Icon_Fruit"},
        {QinZiGameTarget.MOREMONSTER,"Icon_Hen"},
        {QinZiGameTarget.MORENUMBER,"Icon_NO."}
        
    };
    /// <summary>
    /// The key is whether the child won: true reminds the parents to honour the child's reward, and
    /// false reminds the child to honour the parents'.
    /// </summary>
    public static IDictionary<bool, string> IsChildWinAbideMap = new Dictionary<bool, string>
    {
        {true,"爸爸妈妈也要按照约定完成孩子抽中的奖励内容！"},
        {false,"小盆友们一定要完成爸爸妈妈抽中的奖励内容哦！"},
    };

    /// <summary>
    /// Key true describes the child running while the parents choose the role; false describes the
    /// reverse.
    /// </summary>
    public static IDictionary<bool, GoalDescUp> WitchPlayDesMap = new Dictionary<bool, GoalDescUp>
    {
        {true,new GoalDescUp("宝贝进行乐跑！","爸爸妈妈帮宝贝选择一个角色")},
        {false,new GoalDescUp("爸爸或妈妈进行乐跑！","宝贝帮爸爸妈妈选择一个角色")},
        
    };

    public static string RuleDesc = "[137656]1.在这里，爸爸妈妈和宝贝能一起"
                                     + "     快乐地进行乐跑。\r\n2.根据提示，爸爸妈妈和宝贝各进"
                                     + "    行一局乐跑。\r\n3.根据成绩决定胜负（若成绩相同"
                                     + "    时，用时更短的获胜），获胜的"
                                     + "    人能转一次[-][eb5d00]奖励转盘[-][137656]。\r\n4.希"
                                     + "望爸爸妈妈和宝贝能够[-][eb5d00]遵守约"
                                     + "    定[-][137656]，一起完成奖励的内容。要努"
                                     + "    力赢过爸爸妈妈才行哦！[-]";
    
}
