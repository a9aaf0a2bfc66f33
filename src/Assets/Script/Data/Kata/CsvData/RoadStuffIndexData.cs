using System;

[Serializable()]
public class RoadStuffIndexData
{
    /// <summary>
    /// Key column that RoadStuffIndex reads through loadResource's default "Id".
    /// </summary>
    [CsvColumnAttribute]
    public int Id { get; set; }

    // 障碍物类型(S_445,我是注释)
    [CsvColumnAttribute]
    public string roadStuff { get; set; }
}
[Serializable()]
public class RoadStuffIndexRD
{
    public int Id;                            // 障碍物id
    public string roadStuff;             // 障碍物类型(S_445)  类型在前，个数在后
    public int roadStuffCount;
}
