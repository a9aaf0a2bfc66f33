/// <summary>
/// Holds a role type name, suit index and texture path, all settable.
/// </summary>
public class SuitResourcePath
{
    public string RoleTypeName { get; set; }
    public int SuitIndex { get; set; }
    public string TexPath { get; set; }
}
