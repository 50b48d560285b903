using UnityEngine;

/// <summary>
/// Layout checks for particular devices.
/// </summary>
public class DeviceSpecific
{
    /// <summary>
    /// The iPhone X family has a tall screen of about 19.5 by 9.
    /// </summary>
    public static bool IphoneX()
    {
        return (float)Screen.height / Screen.width > 2.1f;
    }
}
