// Stand-in for Unity's Standard Assets image effects (ImageEffectBase, ImageEffects), written from the three
// effects' calls: the effect's material comes from its shader, and RenderDistortion sets the material's values and blits.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material effectMaterial;

	protected virtual void Start()
	{
		// 対応しないシェーダーなら無効
		if (shader == null || !shader.isSupported) enabled = false;
	}

	protected Material material
	{
		get
		{
			if (effectMaterial == null) effectMaterial = new Material(shader);
			return effectMaterial;
		}
	}
}

public static class ImageEffects
{
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetFloat("_Angle", angle * Mathf.PI / 180f);
		material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		Graphics.Blit(source, destination, material);
	}
}
