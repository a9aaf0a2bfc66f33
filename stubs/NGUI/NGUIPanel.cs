// Stand-in for NGUI's UIPanel, named NGUIPanel by the game (NGUI replacement): holds its clip region (size and offset).
using UnityEngine;

public class NGUIPanel : MonoBehaviour
{
	public Vector2 clipSize;        // 0: no clipping, the panel covers the screen
	public Vector2 clipOffset;

	public float width { get { return clipSize.x > 0f ? clipSize.x : Screen.width; } }
	public float height { get { return clipSize.y > 0f ? clipSize.y : Screen.height; } }
}
