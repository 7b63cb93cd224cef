/*
 * Extension setters that pass each value through RenderUtil.AutoConvert before storing it in a
 * MaterialPropertyBlock. Under the linear color space, values are gamma-encoded first.
 */
using UnityEngine;

namespace ch.zentafen.Flares.Render
{
	public static class MaterialPropertyBlockExt
	{
		public static void SetFloatAL(this MaterialPropertyBlock block, string name, float value) {
			block.SetFloat(name, RenderUtil.AutoConvert(value));
		}

		public static void SetColorAL(this MaterialPropertyBlock block, string name, Color value) {
			float r = RenderUtil.AutoConvert(value.r);
			float g = RenderUtil.AutoConvert(value.g);
			float b = RenderUtil.AutoConvert(value.b);
			// Only the RGB channels are converted; alpha is stored unchanged.
			block.SetColor(name, new Color(r, g, b, value.a));
		}

		/// <summary>
		/// Same conversion as the string overload, but keyed by a shader property id.
		/// </summary>
		public static void SetColorAL(this MaterialPropertyBlock block, int id, Color value) {
			float r = RenderUtil.AutoConvert(value.r);
			float g = RenderUtil.AutoConvert(value.g);
			float b = RenderUtil.AutoConvert(value.b);
			block.SetColor(id, new Color(r, g, b, value.a));
		}
	}
}
