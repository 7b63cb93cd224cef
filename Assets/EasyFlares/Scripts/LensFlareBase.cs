/*
 * Holds the serialized settings that every flare element shares. These are visibility, solo and
 * occlusion flags, tint, intensity with an optional min/max limit, and rotation with its damping
 * and speed. They also include start and end scale with falloff modes, a radial mask, pre-scale,
 * distortion, offsets, textures and three falloff curves. The fields are internal, so code in the
 * same assembly, such as the renderers, reads them directly; the public properties expose only
 * part of them.
 */
using System;
using UnityEngine;

namespace ch.zentafen.Flares
{
	[Serializable]
	public abstract class LensFlareBase
	{
		[SerializeField]
		internal bool isVisible = true, isSolo, useOcclusion = true, rotateToCenter, limitIntensity, enableMask, invertMask;
		[SerializeField]
		internal Color tintColor = Color.white;
		[SerializeField]
		internal float intensity = 1f, minIntensity, maxIntensity = 1f, rotationDamp = 1f, rotationSpeed, rotation;
		[SerializeField]
		internal float startScale = 1f, endScale, maskSmooth, innerMaskRadius, outerMaskRadius = 1f, sampleScale = 1f;
		[SerializeField]
		internal Falloff scaleFalloff = Falloff.None, intensityFalloff = Falloff.None;
		[SerializeField]
		internal GradientMode gradientMode;
		/// <summary>
		/// Pre-scale defaults to half size; subclass constructors replace it, LensDirt with one and
		/// LensGhostProcedural with 0.1.
		/// </summary>
		[SerializeField]
		internal Vector2 preScale = new Vector2(0.5f, 0.5f), distortion = Vector2.one, offset, sampleOffset;
		[SerializeField]
		internal Texture elementTexture = Texture2D.whiteTexture, lensColorTexture;
		/// <summary>
		/// The horizontal and vertical curves stay at 1 from time 0 to 1, while the occlusion curve
		/// drops linearly from 1 to 0.
		/// </summary>
		[SerializeField]
		internal AnimationCurve falloffHorizontal = Flat(1f, 1f), falloffVertical = Flat(1f, 1f), falloffOcclusion = Flat(1f, 0f);

		/// <summary>
		/// Makes a two-key curve at times 0 and 1, so the curve is level only when start equals
		/// end.
		/// </summary>
		private static AnimationCurve Flat(float start, float end) {
			return new AnimationCurve(new Keyframe(0f, start), new Keyframe(1f, end));
		}

		public bool IsVisible { get { return isVisible; } set { isVisible = value; } }
		public bool UseOcclusion { get { return useOcclusion; } set { useOcclusion = value; } }
		public Color TintColor { get { return tintColor; } set { tintColor = value; } }
		public float Intensity { get { return intensity; } set { intensity = value; } }
		public float RotationDamp { get { return rotationDamp; } set { rotationDamp = value; } }
		public float Rotation { get { return rotation; } set { rotation = value; } }
		public float StartScale { get { return startScale; } set { startScale = value; } }
		public float EndScale { get { return endScale; } set { endScale = value; } }
		public Vector2 PreScale { get { return preScale; } set { preScale = value; } }
		public Vector2 Offset { get { return offset; } set { offset = value; } }
		public Texture ElementTexture { get { return elementTexture; } set { elementTexture = value; } }
		public AnimationCurve FalloffHorizontal { get { return falloffHorizontal; } set { falloffHorizontal = value; } }
		public AnimationCurve FalloffVertical { get { return falloffVertical; } set { falloffVertical = value; } }
	}
}
