/*
 * Plain value structs that describe configured road sections: a multi-layer section holds a type
 * and its transform, and a bend section also holds camera and row settings that it reads from a
 * semicolon-separated string.
 */
using UnityEngine;

public struct MultiLayerRoadSection {
    public SectionType SecType;
    public Vector3 Pos;
    public Vector3 Rot;
    public Vector3 Scale;
    public MultiLayerRoadSection(SectionType _type, Vector3 _pos, Vector3 _rot, Vector3 _scale) {
        SecType = _type;
        Pos = _pos;
        Rot = _rot;
        Scale = _scale;
    }
}

public struct BendRoadSection {
    public BEND_TYPE BendType;
    public Vector3 Pos;
    public Vector3 Rot;
    public Vector3 Scale;
    /// <summary>
    /// 弯道点个数小于3个时用
    /// </summary>
    public float CriticalValue;
    /// <summary>
    /// 当前曲线图的行数规定
    /// </summary>
    public CURVE_TYPE CurveType;
    /// <summary>
    /// 当前曲线走玩后将要到达的行数
    /// </summary>
    public ROW_TYPE ThenRowType;

    public FOLLOW_TYPE CurFollowType;

    public BendRoadSection(BEND_TYPE _type, Vector3 _pos, Vector3 _rot, Vector3 _scale, string _others) {
        BendType = _type;
        Pos = _pos;
        Rot = _rot;
        Scale = _scale;
        CriticalValue = 2;
        CurveType = CURVE_TYPE.ALL;
        ThenRowType = ROW_TYPE.MIDDLE;
        CurFollowType = FOLLOW_TYPE.CONTROL;

        // The exact string "-1" keeps the defaults set above. Otherwise parts 0 to 2 are required
        // and part 3 is optional. For example, "1.5;2;0" gives CriticalValue 1.5, CurveType cast
        // from 2 and ThenRowType cast from 0, and CurFollowType stays CONTROL. Fewer than three
        // parts, or text that is not a number, throws.
        if (!_others.Equals("-1")) {
            string[] str = _others.Split(';');
            // InvariantCulture makes a dot the decimal separator on any device locale; the int
            // parses below use the current culture.
            CriticalValue = float.Parse(str[0], System.Globalization.CultureInfo.InvariantCulture);
            CurveType = (CURVE_TYPE)int.Parse(str[1]);
            ThenRowType = (ROW_TYPE)int.Parse(str[2]);
            if (str.Length >= 4) {
                CurFollowType = ExMethod.Convert2EnumType<FOLLOW_TYPE>(str[3]);
            }
        }

    }
}
