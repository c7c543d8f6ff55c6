// Stand-in for Nice Vibrations (no Unity here): a haptic device that does nothing.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) { }
    }
}
