using System;

namespace ch.zentafen.Flares
{
	// Every ghost is procedural: EasyFlares hands a LensGhost to its renderer as LensGhostProcedural.
	[Serializable]
	public abstract class LensGhost: LensFlareBase
	{
		/// <summary>
		/// Internal so that only this assembly can derive ghost types.
		/// </summary>
		internal LensGhost() {
		}
	}
}
