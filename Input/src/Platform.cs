/// <summary>
/// What the device the game runs on offers.
/// </summary>
public static class Platform
{
    public static bool HasTouch
    {
        get { return UnityEngine.Input.touchSupported; }
    }

    /// <summary>
    /// Ouya hardware is known by its device model name, in any case.
    /// </summary>
    public static bool IsOuya
    {
        get { return UnityEngine.SystemInfo.deviceModel.ToUpperInvariant().Contains("OUYA"); }
    }
}
