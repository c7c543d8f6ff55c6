/// <summary>
/// Holds compile-time string constants for iOS ad position codes, one for each ad format and
/// orientation: full-screen video, reward video, their express variants, native banner, native
/// express and splash.
/// </summary>
public static class IosAdPositionId_MY
{
    public const string FULL_SCREEN_VIDEO_HORIZONTAL_CODE = "YOUR_FULL_SCREEN_VIDEO_HORIZONTAL_CODE";

    public const string FULL_SCREEN_VIDEO_VERTICAL_CODE = "YOUR_FULL_SCREEN_VIDEO_VERTICAL_CODE";

    public const string EXPRESS_FULL_SCREEN_VIDEO_H_CODE = "YOUR_EXPRESS_FULL_SCREEN_VIDEO_H_CODE";

    public const string EXPRESS_FULL_SCREEN_VIDEO_V_CODE = "YOUR_EXPRESS_FULL_SCREEN_VIDEO_V_CODE";

    public const string REWARD_VIDEO_HORIZONTAL_CODE = "YOUR_REWARD_VIDEO_HORIZONTAL_CODE";

    public const string REWARD_VIDEO_VERTICAL_CODE = "YOUR_REWARD_VIDEO_VERTICAL_CODE";

    public const string EXPRESS_REWARD_VIDEO_H_CODE = "YOUR_EXPRESS_REWARD_VIDEO_H_CODE";

    public const string EXPRESS_REWARD_VIDEO_V_CODE = "YOUR_EXPRESS_REWARD_VIDEO_V_CODE";

    public const string NATIVE_BANNER_CODE = "YOUR_NATIVE_BANNER_CODE";

    public const string NATIVE_EXPRESS_CODE = "YOUR_NATIVE_EXPRESS_CODE";

    public const string SPLASH_CODE = "YOUR_SPLASH_CODE";

    /// <summary>
    /// Because these are const, callers get the values copied in at compile time, so changing one
    /// means recompiling every assembly that uses it.
    /// </summary>
    public const string SPLASH_DEFAULT_CODE = "YOUR_SPLASH_DEFAULT_CODE";
}
