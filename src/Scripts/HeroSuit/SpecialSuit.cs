/*
 * Exposes one Renderer field for a special suit object.
 */
using UnityEngine;

public class SpecialSuit : MonoBehaviour
{
	public Renderer SuitRender;
}
