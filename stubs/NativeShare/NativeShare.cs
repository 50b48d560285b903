// Stand-in for the NativeShare plug-in (not its code): the device's share sheet is not here; a share is logged and
// kept.
using UnityEngine;

public static class NativeShare
{
    public static string lastSharedPath;

    public static void Share(string filePath, bool isImage, string subject, string text)
    {
        lastSharedPath = filePath;
        Debug.Log("NativeShare " + filePath + " " + subject);
    }
}
