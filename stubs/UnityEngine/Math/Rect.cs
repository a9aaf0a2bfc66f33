// Stand-in for UnityEngine's Rect (engine value type): the members the game calls.
namespace UnityEngine
{
    public struct Rect
    {
        float m_X, m_Y, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }

        public float x { get { return m_X; } set { m_X = value; } }
        public float y { get { return m_Y; } set { m_Y = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public float xMin { get { return m_X; } set { float old = xMax; m_X = value; m_Width = old - m_X; } }
        public float yMin { get { return m_Y; } set { float old = yMax; m_Y = value; m_Height = old - m_Y; } }
        public float xMax { get { return m_X + m_Width; } set { m_Width = value - m_X; } }
        public float yMax { get { return m_Y + m_Height; } set { m_Height = value - m_Y; } }
        public Vector2 center { get { return new Vector2(m_X + m_Width / 2f, m_Y + m_Height / 2f); } }

        public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
        public bool Contains(Vector3 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }

        public override string ToString() { return "(x:" + Mathf.Format(m_X, "F2") + ", y:" + Mathf.Format(m_Y, "F2") + ", width:" + Mathf.Format(m_Width, "F2") + ", height:" + Mathf.Format(m_Height, "F2") + ")"; }
    }
}
