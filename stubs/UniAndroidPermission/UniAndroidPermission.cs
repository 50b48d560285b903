// Stand-in for the UniAndroidPermission plug-in and the device behind it (not its code): a request is granted
// unless the device setting denies it (DEVICE_DENIES_PERMISSIONS=1, or deviceDenies), which reports status "0".
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission { CAMERA, RECORD_AUDIO }

public static class UniAndroidPermission
{
    public static bool deviceDenies = Environment.GetEnvironmentVariable("DEVICE_DENIES_PERMISSIONS") == "1";
    static readonly HashSet<AndroidPermission> _granted = new HashSet<AndroidPermission>();

    static UniAndroidPermission() { Engine.Resetting += () => _granted.Clear(); }

    public static bool IsPermitted(AndroidPermission permission) { return _granted.Contains(permission); }

    public static void RequestPremission(AndroidPermission permission, Action onAllow, Action<string> onDeny)
    {
        if (deviceDenies) { onDeny("0"); return; }
        _granted.Add(permission);
        onAllow();
    }
}
