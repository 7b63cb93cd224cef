// Stand-in for Nice Vibrations (More Mountains' haptics plug-in): logs each haptic.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { SoftImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Debug.Log("[NiceVibrations] Haptic " + type);
    }
}
