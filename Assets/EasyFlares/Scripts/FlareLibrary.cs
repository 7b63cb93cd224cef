/*
 * Lazily creates one shared library that caches a Material per shader name. GetPooledMaterial
 * builds the material from Shader.Find on the first request, or again if the cached one has been
 * destroyed, and otherwise returns the same shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ch.zentafen.Flares
{
	public class FlareLibrary
	{
		private static FlareLibrary instance;
		private Dictionary<string, Material> materials = new Dictionary<string, Material>();

		public static FlareLibrary Instance {
			get {
				if (instance == null)
					instance = new FlareLibrary();
				return instance;
			}
		}

		public Material GetPooledMaterial(IFlareRenderer renderer, bool forceSM20) {
			Material material;
			if (!materials.TryGetValue(renderer.ShaderName, out material) || material == null) {
				material = new Material(Shader.Find(renderer.ShaderName));
				materials[renderer.ShaderName] = material;
			}
			return material;
		}
	}
}
