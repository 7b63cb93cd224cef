/*
 * Glow flare element that adds nothing to the shared base settings.
 */
using System;

namespace ch.zentafen.Flares
{
	[Serializable]
	public class LensGlow: LensFlareBase
	{
	}
}
