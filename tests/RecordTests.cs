/*
 * Drives the record button through host commands. A first tap pauses the game behind a dialog.
 * Going on requests camera, then microphone permission, and saves that the face-cam prompt was
 * shown. Later taps start recording with a webcam texture on the face-cam image. The tests also
 * cover refusals, the slide-in, saving, watching and sharing the last recording, a button that
 * shrinks on runs not recorded, and stopping. StartRecording brings a fresh scene up to the point
 * where recording has begun.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RecordTests : Play
{
    /// <summary>
    /// These helpers read the static instances on every access rather than caching them, so each
    /// assertion sees the current object after Start has rebuilt the scene.
    /// </summary>
    static RecordController Record { get { return RecordController.Instance; } }
    static SaveGame.DataSaveDetail Save { get { return SaveGame._this.dataSaveDetail; } }
    static float ButtonSize { get { return Record._btRecord.GetComponent<RectTransform>().sizeDelta.x; } }

    void StartRecording()
    {
        // The first tap and going on grant permission. The second tap, made after the 40-frame
        // slide-in has finished, starts recording.
        Start("call RecordController OnButtonRecord", "call Dialog OnButtonGoOn", "frames 2",
            "call RecordController StartAppearRecord", "frames 40", "call RecordController OnButtonRecord", "frames 40");
    }

    [Fact]
    public void TheRecordButtonAsksOncePausedAndGoingOnGrantsCameraThenMicrophone()
    {
        Start("call RecordController OnButtonRecord");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Dialog.Instance.gameObject.activeSelf);
        Assert.Equal("Go on!", Dialog.Instance.TextButtonRight.text);

        string log = Run("call Dialog OnButtonGoOn", "frames 3");
        // Split yields one more piece than there are matches, so a count of 2 means both
        // permissions reported ready.
        Assert.Equal(2, log.Split("permission is ready").Length - 1);
        Assert.True(UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA) && UniAndroidPermission.IsPermitted(AndroidPermission.RECORD_AUDIO));
        Assert.False(Dialog.Instance.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("<_showPermissionFaceCame>true</_showPermissionFaceCame>", File.ReadAllText(Path.Combine(DataPath, "SaveGame.xml")));

        // This Start reuses the same data folder, so the saved flag is still set: the tap skips
        // the dialog and starts recording at once.
        Start("call RecordController StartAppearRecord", "frames 40", "call RecordController OnButtonRecord", "frames 40");
        Assert.False(Dialog.Instance.gameObject.activeSelf);
        Assert.True(Record._recording && Everyplay.IsRecording);
    }

    [Fact]
    public void ADenyingDeviceOrFaceCamResumesTheGameAndClosesTheDialog()
    {
        // These flags are static and outlive the test, so the finally block clears them before any
        // other test runs.
        UniAndroidPermission.deviceDenies = true;
        try
        {
            Start("call RecordController OnButtonRecord", "call Dialog OnButtonGoOn", "frames 3");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Dialog.Instance.gameObject.activeSelf);
            Assert.False(Save._showPermissionFaceCame);
            Assert.False(UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA));

            // Second round: the device grants permission but the face-cam refuses, and the game
            // must still resume.
            UniAndroidPermission.deviceDenies = false;
            Everyplay.faceCamDenies = true;
            Start("call RecordController OnButtonRecord", "call Dialog OnButtonGoOn", "frames 3");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Dialog.Instance.gameObject.activeSelf);
        }
        finally
        {
            UniAndroidPermission.deviceDenies = Everyplay.faceCamDenies = false;
        }
    }

    [Fact]
    public void WithPermissionRecordingStartsAndTheFaceCamFollowsTheDevice()
    {
        Start("call RecordController OnButtonRecord", "call Dialog OnButtonGoOn", "frames 2", "call RecordController StartAppearRecord", "frames 10");
        // Ten frames into the slide-in the panel is between its start and its rest position. After
        // 30 more it sits at 0 and the button is usable.
        Assert.InRange(Record._rectRecord.anchoredPosition.x, -299, -1);
        Run("frames 30");
        Assert.Equal(0, Record._rectRecord.anchoredPosition.x);
        Assert.True(Record._btRecord.interactable);

        Run("call RecordController OnButtonRecord", "frames 40");
        Assert.True(Record._recording && Everyplay.IsRecording);
        var webcam = Assert.IsType<WebCamTexture>(Record._faceCame.texture);
        Assert.True(webcam.isPlaying);
        // While recording, the button is 276 wide, compared to one decimal place.
        Assert.Equal(276, ButtonSize, 1);
        Assert.Equal(-90, Record._faceCame.rectTransform.eulerAngles.z);
        // The face-cam angle follows the device angle: 90 gives -90 and 270 gives -270. The angle
        // is put back to 90 after the frame, and the check still reads -270, so the rotation is
        // only updated on a frame.
        WebCamTexture.deviceRotationAngle = 270;
        Run("frames 1");
        WebCamTexture.deviceRotationAngle = 90;
        Assert.Equal(-270, Record._faceCame.rectTransform.eulerAngles.z);
    }

    [Fact]
    public void TheLastRecordingIsSavedToAFileWatchedAndShared()
    {
        StartRecording();
        Run("call RecordController LoadRecord", "frames 2");
        Assert.True(Record.HasVidesRecord());
        // The saved recording must sit directly in the test's data folder. Watching logs its path,
        // and sharing hands over that same path.
        string path = EveryplayLocalSave.SavedPath;
        Assert.Equal(DataPath, Path.GetDirectoryName(path));
        Assert.StartsWith("recording of frames", File.ReadAllText(path));
        Assert.Contains(path, Run("call RecordController WatchRecord"));
        Run("call RecordController ShareSocial", "frames 2");
        Assert.Equal(path, NativeShare.lastSharedPath);
    }

    [Fact]
    public void TheButtonShrinksForEachRunNotRecordedDownToItsFloor()
    {
        Start("call RecordController StartAppearRecord");
        // Each StartAppearRecord with no recording takes 12% of the 230 width: 202.4, then 174.8.
        // Seven calls would reach 230 × 0.16 = 36.8, but the size stops at 92, which is 230 × 0.4.
        Assert.Equal(230 * 0.88f, ButtonSize, 1);
        Run("call RecordController StartAppearRecord");
        Assert.Equal(230 * 0.76f, ButtonSize, 1);
        for (int i = 0; i < 5; i++) Run("call RecordController StartAppearRecord");
        Assert.Equal(92, ButtonSize, 1);
    }

    [Fact]
    public void TheFaceCamGoesOutAndAFullStopReleasesTheCamera()
    {
        StartRecording();
        var webcam = (WebCamTexture)Record._faceCame.texture;
        // Going out fades the button to alpha 0 but leaves the camera running. Only StopRecord
        // releases the camera, puts the icon back on the image and hides the panel.
        Run("call RecordController SetOutFaceCame false", "frames 50");
        Assert.Equal(0, Record._btRecord.GetComponent<CanvasGroup>().alpha);
        Assert.True(webcam.isPlaying);

        Run("call RecordController StopRecord", "frames 50");
        Assert.False(Everyplay.IsRecording);
        Assert.False(webcam.isPlaying);
        Assert.Same(Record._icon, Record._faceCame.texture);
        Assert.False(Record._rectRecord.gameObject.activeSelf);
    }
}
