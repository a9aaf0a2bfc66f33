using UnityEngine;

/*****
 * SpecialEffect
 * 
 * every game object that has this script attached will initialize its particle renderer's sortingLayerName and sortingLayer
 *
 *****/
public class SpecialEffect : MonoBehaviour {

	private void Start() {
		// particleSystem is null when no ParticleSystem is attached, so such objects are left
		// alone.
		if (particleSystem != null) {
			particleSystem.renderer.sortingLayerName = "SpecialEffect";
			// Orders this renderer within the SpecialEffect sorting layer.
			particleSystem.renderer.sortingOrder = 3;
		}
	}

}
