/*
 * A ScriptableObject that holds a list of flare elements. Whenever Unity validates it, for example
 * after an inspector edit, it raises OnChanged and passes itself, so listeners can react.
 */
using System.Collections.Generic;
using ch.zentafen.Flares;
using UnityEngine;

namespace ch.zentafen.Flares.Persistence
{
	internal delegate void OnFlareStyleChanged(FlareStyle style);

	public class FlareStyle: ScriptableObject
	{
		public List<LensFlareBase> FlareElements = new List<LensFlareBase>();
		public bool Force_SM_2_0;

		internal event OnFlareStyleChanged OnChanged;

		public bool HasSoloFlares {
			// True when any non-null element has isSolo set; null entries in the list are skipped.
			get { return FlareElements.Exists(e => e != null && e.isSolo); }
		}

		public void OnEnable() {
			// Recreates the list if it is null, so HasSoloFlares can call Exists without a null
			// check.
			if (FlareElements == null)
				FlareElements = new List<LensFlareBase>();
		}

		// Called by Unity when the style is edited in the inspector.
		private void OnValidate() {
			if (OnChanged != null)
				OnChanged(this);
		}
	}
}
