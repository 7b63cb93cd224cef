// Stand-in for Unity's render pipeline core and URP: a post-processing Volume, its profile and Bloom.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile = new VolumeProfile();
    }

    public class VolumeProfile
    {
        readonly List<VolumeComponent> components = new List<VolumeComponent>();

        // Host side: puts an effect into the profile.
        public T Add<T>() where T : VolumeComponent, new()
        {
            // A second effect of the same type is added without complaint, while Unity's
            // VolumeProfile.Add throws when the profile already holds one.
            var c = new T();
            components.Add(c);
            return c;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (var c in components)
                if (c is T t) { component = t; return true; }
            component = null;
            return false;
        }
    }

    public class VolumeComponent { }

    public class MinFloatParameter
    {
        readonly float min;
        float v;
        public MinFloatParameter(float value, float min) { this.min = min; v = value; }
        public float value { get => v; set => v = System.Math.Max(min, value); }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Bloom : VolumeComponent
    {
        public readonly MinFloatParameter intensity = new MinFloatParameter(0f, 0f);
    }
}
