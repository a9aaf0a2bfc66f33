// Stand-in for UnityEngine's Rect (engine value type): the members the game calls.
namespace UnityEngine
{
    public struct Rect
    {
        float m_X, m_Y, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }

        public override string ToString() { return "(x:" + Mathf.Format(m_X, "F2") + ", y:" + Mathf.Format(m_Y, "F2") + ", width:" + Mathf.Format(m_Width, "F2") + ", height:" + Mathf.Format(m_Height, "F2") + ")"; }
    }
}
