/*
 * Hands each rendered frame, together with its angle, center and radius settings, to the shared
 * distortion routine, also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Twirl")]
public class TwirlEffect : ImageEffectBase {
    public Vector2 radius = new Vector2(0.3f, 0.3f);
    public float angle = 50.0f;
    public Vector2 center = new Vector2(0.5f, 0.5f);
    void OnRenderImage (RenderTexture source, RenderTexture destination) {
        ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
    }
}
