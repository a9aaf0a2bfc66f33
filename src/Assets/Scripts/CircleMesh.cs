/*
 * Draws a ring arc between radius 5 and 6 that grows at 90 degrees per second and starts over at
 * 360. Start adds a MeshFilter and a MeshRenderer, gives the renderer mat and creates one Mesh.
 * Every Update rebuilds that mesh's vertex, colour, UV and index arrays for the current angle. The
 * arc is built in 5-degree columns. pauseTime switches Time.timeScale between 1 and 0, and
 * OnApplicationFocus logs the focus flag.
 */
using UnityEngine;

public class CircleMesh : MonoBehaviour {
    public Material mat;

    private MeshFilter _circleMeshFilter;
    private MeshRenderer _circleMeshRenderer;
    private Mesh _circleMesh;
    private Vector3[] _circleVertices;
    private Vector2[] _circleUV;
    private Color[] _circleColor;
    private int[] _circleIndex;


    private static int SLICE_ANGLE = 5;
    private float _angle;

    // Use this for initialization
    void Start () {
        _circleMeshFilter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
        _circleMeshRenderer = (MeshRenderer)gameObject.AddComponent(typeof(MeshRenderer));
        (gameObject.renderer as MeshRenderer).material = mat;

        _circleMesh = new Mesh();
    }
	
	// Update is called once per frame
	void Update () {
        _angle += Time.deltaTime * 90.0f;
        _angle = _angle % 360.0f;
        // Column count = whole degrees / 5 + 1. For example, an angle of 47.3 becomes 47, then 9,
        // then 10 columns at 0..45 degrees. That gives 20 vertices and 9 quads, so 54 indices.
        int num = (int)_angle;
        num /= SLICE_ANGLE;
        num += 1;

        _circleVertices = new Vector3[num * 2];
        _circleUV = new Vector2[num * 2];
        _circleColor = new Color[num * 2];

        _circleIndex = new int[(num - 1) * 2 * 3];

        for (int i = 0; i < num; i++)
        {
            float radians = i * SLICE_ANGLE * Mathf.Deg2Rad;

            float x1 = 5.0f * Mathf.Cos(radians);
            float x2 = 6.0f * Mathf.Cos(radians);
            float y1 = 5.0f * Mathf.Sin(radians);
            float y2 = 6.0f * Mathf.Sin(radians);

            // The even slot holds the outer point (radius 6) and the odd slot the inner point
            // (radius 5). So quad i uses vertices 2i to 2i+3.
            _circleVertices[i * 2] = new Vector3(x2, y2, 0);
            _circleVertices[i * 2 + 1] = new Vector3(x1, y1, 0);

            _circleColor[i * 2] = Color.white;
            _circleColor[i * 2 + 1] = Color.white;

            // U runs from 1 at the first column down to 0 at the last. V is 1 on the outer edge
            // and 0 on the inner edge.
            float delta = 1.0f / (num - 1);
            _circleUV[i * 2] = new Vector2(1.0f - i * delta, 1.0f);
            _circleUV[i * 2 + 1] = new Vector2(1.0f - i * delta, 0);
        }

        for (int i = 0; i < num - 1; i++)
        {
            // Each quad is split into two triangles: (outer i, inner i, outer i+1) and (outer i+1,
            // inner i, inner i+1).
            _circleIndex[6 * i + 0] = (i * 2 + 0);
            _circleIndex[6 * i + 1] = (i * 2 + 1);
            _circleIndex[6 * i + 2] = (i * 2 + 2);

            _circleIndex[6 * i + 3] = (i * 2 + 2);
            _circleIndex[6 * i + 4] = (i * 2 + 1);
            _circleIndex[6 * i + 5] = (i * 2 + 3);
        }

        // Clear removes the old triangles first. Without it, a smaller vertex array after the wrap
        // at 360 would be checked against indices from the previous, larger arc.
        _circleMesh.Clear();
        _circleMesh.vertices = _circleVertices;
        _circleMesh.colors = _circleColor;
        _circleMesh.uv = _circleUV;
        _circleMesh.triangles = _circleIndex;

        _circleMeshFilter.mesh = _circleMesh;
    }

    private void pauseTime()
    {
        // Compares within ±0.001 rather than testing for equality. A scale near 1 becomes 0 and a
        // scale near 0 becomes 1; any other scale is left unchanged.
        if (Time.timeScale <= 1.001f && Time.timeScale > 0.999f)
        {
            Time.timeScale = 0;
            return;
        }
        if (Time.timeScale < 0.001f && Time.timeScale > -0.001f)
        {
            Time.timeScale = 1;
            return;
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        Debug.LogWarning("&YYYYYY   " + focus);
    }
}
