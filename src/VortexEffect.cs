/*
 * Works like the twirl effect: each frame goes with its angle, center and radius to the shared
 * distortion routine.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Vortex")]
public class VortexEffect : ImageEffectBase
{
    /// <summary>
    /// The default radius is 0.4 on each axis, against 0.3 in the twirl effect.
    /// </summary>
    public Vector2 radius = new Vector2(0.4f, 0.4f);
    public float angle = 50.0f;
    public Vector2 center = new Vector2(0.5f, 0.5f);
    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }
}
