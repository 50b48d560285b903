// Stand-in for the UniAndroidPermission plug-in and the device behind it (not its code): a request is granted
// unless the device setting denies it (DEVICE_DENIES_PERMISSIONS=1, or deviceDenies), which reports status "0".
// Like a phone, the device keeps what it granted between starts, in a file beside the save.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public enum AndroidPermission { CAMERA, RECORD_AUDIO }

public static class UniAndroidPermission
{
    public static bool deviceDenies = Environment.GetEnvironmentVariable("DEVICE_DENIES_PERMISSIONS") == "1";

    static string GrantsPath { get { return Path.Combine(Application.persistentDataPath, "DevicePermissions.txt"); } }

    public static bool IsPermitted(AndroidPermission permission)
    {
        return File.Exists(GrantsPath) && File.ReadAllLines(GrantsPath).Contains(permission.ToString());
    }

    public static void RequestPremission(AndroidPermission permission, Action onAllow, Action<string> onDeny)
    {
        if (deviceDenies) { onDeny("0"); return; }
        if (!IsPermitted(permission))
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllLines(GrantsPath, new[] { permission.ToString() });
        }
        onAllow();
    }
}
