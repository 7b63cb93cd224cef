using System;
using UnityEngine;

namespace ch.zentafen.Flares
{
	[Serializable]
	public class LensGhostProcedural: LensGhost
	{
		[SerializeField]
		internal int edges = 6;
		// Place on the flare axis: 0 at the emitter, 1 at the screen centre, 2 mirrored.
		[SerializeField]
		internal float axisPosition = 1.5f;

		public LensGhostProcedural() {
			// Ghosts default to 0.1 per axis instead of the base 0.5.
			preScale = new Vector2(0.1f, 0.1f);
		}
	}
}
