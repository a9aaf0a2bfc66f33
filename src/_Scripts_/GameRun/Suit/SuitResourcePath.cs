// One row of CSV/SuitResourcesPath: the texture of a hero's suit.
public class SuitResourcePath
{
    public string RoleTypeName { get; set; }
    public int SuitIndex { get; set; }
    public string TexPath { get; set; }
}
