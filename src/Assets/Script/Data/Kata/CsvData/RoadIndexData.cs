using System;

[Serializable()]
public class RoadIndexData
{
    /// <summary>
    /// Key column. loadResource falls back to "Id" when no field name is given.
    /// </summary>
    [CsvColumnAttribute]
    public int Id { get; set; }

    [CsvColumnAttribute]
    public string IDName { get; set; }

    [CsvColumnAttribute]
    public string RoadType { get; set; }

    [CsvColumnAttribute]
    public string HardLevel { get; set; }

    [CsvColumnAttribute]
    public string ShapeType { get; set; }

    [CsvColumnAttribute]
    public string SectionType { get; set; }

    [CsvColumnAttribute]
    public int SectionNumber { get; set; }

    [CsvColumnAttribute]
    public int SectionScene { get; set; }

    [CsvColumnAttribute]
    public string RoadStuffList { get; set; }
    
    [CsvColumnAttribute]
    public float RoadHeight { get; set; }

    [CsvColumnAttribute]
    public string ComplexSectionType { get; set; }
}
