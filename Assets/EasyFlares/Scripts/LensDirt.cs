/*
 * Lens dirt flare element: its pre-scale defaults to one instead of the base's half, and it stores
 * a dynamic flag.
 */
using System;
using UnityEngine;

namespace ch.zentafen.Flares
{
	[Serializable]
	public class LensDirt: LensFlareBase
	{
		[SerializeField]
		internal bool isDynamic = true;

		public LensDirt() {
			preScale = Vector2.one;
		}

		public bool IsDynamic { get { return isDynamic; } set { isDynamic = value; } }
	}
}
