using UnityEngine;

/*****
 * ParticleScaler
 *
 * a script to resize particle systems during runtime in Unity
 *
 *****/

[ExecuteInEditMode]
public class ParticleScaler_cloth : MonoBehaviour {

    /*****
     * public data members
     *****/

    /// <summary>
    /// should this gameobject be scaled too
    /// if false then only the particle system properties will be scaled
    /// </summary>
    [HideInInspector]
    public bool alsoScaleGameobject = false;

    /// <summary>
    /// uniform scale of the effect, not to be used with alsoScaleGameobject
    /// </summary>
    [HideInInspector]
    public float particleScale = 1.0f;

    /*****
     * private data members
     *****/

    /// <summary>
    /// the previous scale of the particles 
    /// </summary>
    private float prevScale = 1.0f;

    /*****
     * methods
     *****/

    /// <summary>
    /// constantly check for the scale variables to change so we can update the particles
    /// </summary>
    private void Update() {
        // The positive check keeps prevScale from ever becoming zero or negative, which makes the
        // division below always defined.
        if (prevScale != particleScale
            && particleScale > 0.0f)
        {
            if (alsoScaleGameobject)
                transform.localScale = new Vector3(particleScale, particleScale, particleScale);

            // The factor is relative to the last applied scale because the particle values already
            // carry it. Going from 2 to 3 multiplies them by 1.5.
            float factor = particleScale / prevScale;
            ScaleShurikenSystems(factor);
            prevScale = particleScale;
        }
    }

    private void ScaleShurikenSystems(float scaleFactor) {
        // This includes this object and its active children only; systems under inactive children
        // are not rescaled.
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem system in systems) {
            system.startSpeed *= scaleFactor;
            system.startSize *= scaleFactor;
            system.gravityModifier *= scaleFactor;
            system.startRotation *= scaleFactor;
        }
    }

}
