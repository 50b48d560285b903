// Stand-in for the Everyplay recording service (not its code): no video is captured. A recording is the span of
// frames between StartRecording and StopRecording; the face cam's permission is granted when asked, unless a
// test sets faceCamDenies.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class Everyplay
{
    public delegate void FaceCamPermissionDelegate(bool granted);
    public static event FaceCamPermissionDelegate FaceCamRecordingPermission;

    static bool _faceCamPermission;
    public static bool faceCamDenies;
    public static bool IsRecording { get; private set; }
    public static bool FaceCamPreviewVisible { get; private set; }
    static int _startFrame, _stopFrame;

    static Everyplay() { Engine.Resetting += () => { _faceCamPermission = IsRecording = false; FaceCamRecordingPermission = null; }; }

    public static void FaceCamSetPreviewVisible(bool visible) { FaceCamPreviewVisible = visible; }
    public static bool FaceCamIsRecordingPermissionGranted() { return _faceCamPermission; }
    public static void FaceCamRequestRecordingPermission()
    {
        _faceCamPermission = !faceCamDenies;
        if (FaceCamRecordingPermission != null) FaceCamRecordingPermission(_faceCamPermission);
    }

    public static void StartRecording() { IsRecording = true; _startFrame = _stopFrame = Time.frameCount; Debug.Log("Everyplay recording"); }
    public static void StopRecording() { IsRecording = false; _stopFrame = Time.frameCount; }
    public static void PlayLastRecording() { Debug.Log("Everyplay plays the last recording " + EveryplayLocalSave.SavedPath); }

    internal static string LastRecording
    {
        get { return string.Format("recording of frames {0} to {1}", _startFrame, IsRecording ? Time.frameCount : _stopFrame); }
    }
}

/// <summary>Writes the last recording to a file: "{0}" in the path becomes a number.</summary>
public static class EveryplayLocalSave
{
    public static bool IsBusy { get; private set; }
    public static string SavedPath { get; private set; }

    static EveryplayLocalSave() { Engine.Resetting += () => { IsBusy = false; SavedPath = null; }; }

    public static IEnumerator SaveToAsync(string pathFormat)
    {
        IsBusy = true;
        yield return null;
        string path = string.Format(pathFormat, DateTime.Now.Ticks);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, Everyplay.LastRecording);
        SavedPath = path;
        IsBusy = false;
    }
}
