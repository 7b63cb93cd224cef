/*
 * Piecewise conversions between linear and gamma values. AutoConvert applies linear-to-gamma only
 * when the project uses the linear color space.
 */
using UnityEngine;

namespace ch.zentafen.Flares.Render
{
	public static class RenderUtil
	{
		internal static float AutoConvert(float value) {
			bool isLinear = QualitySettings.activeColorSpace == ColorSpace.Linear;
			// In gamma color space the value passes through unchanged.
			return !isLinear ? value : LinearToGamma(value);
		}

		internal static float LinearToGamma(float c) {
			float a = 0.055f;
			float b = 0.0031308f;
			return c <= b ? c * 12.92f : (1f + a) * Mathf.Pow(c, 1f / 2.2f) - a;
		}

		internal static float GammaToLinear(float c) {
			float a = 0.055f;
			float b = 0.04045f;
			return c <= b ? c / 12.92f : Mathf.Pow((c + a) / (1f + a), 2.2f);
		}
	}
}
