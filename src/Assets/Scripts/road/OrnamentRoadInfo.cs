/*
 * Two value types carry placement data: an ornament's position, ID and Y rotation, and a road
 * block's ID, depth, Y rotation and section shape, which defaults to WALL.
 */
using UnityEngine;

public struct OrnamentPos
{
    public Vector3 m_Pos;
    public OrnamentID m_ID;
    public float m_YRotate;
    public OrnamentPos(Vector3 pos, OrnamentID id, float rotate)
    {
        m_Pos = pos;
        m_ID = id;
        m_YRotate = rotate;
    }
}

public struct RoadBlock
{
    public BlockID m_ID;
    public SectionShapeType m_Shape;
    public float m_Depth;
    public float m_YRotate;
    public RoadBlock(BlockID id, float depth, float rotate,  SectionShapeType shape = SectionShapeType.WALL)
    {
        m_ID = id;
        m_Depth = depth;
        m_YRotate = rotate;
        m_Shape = shape; 
    }

	public BlockID GetBlockID()
	{
		return m_ID;
	}
}
