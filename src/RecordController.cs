/*
 * Shows a slide-in record panel, starts and stops Everyplay recording, and shows the front camera
 * in the record button while a recording runs. StartAppearRecord slides the panel in.
 * OnButtonRecord then either pauses time and opens a permission dialog, whose acceptance runs
 * PlayGrantPermission, or calls StartDisappearRecord(true). StartDisappearRecord(true) sets
 * _recording, brings in the face cam and starts Everyplay. _recording gates the face cam
 * transitions and the per-frame webcam correction in Update. StopRecord stops Everyplay and hides
 * the panel. Coroutines run on HudController.Instance, and the webcam itself is driven through
 * WebcameController.Instance.
 */
using DG.Tweening;
using Pine.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class RecordController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; WebcameController and other scripts reach this component through it.
	/// </summary>
	public static RecordController Instance;
	public RectTransform _rectRecord;
	public Button _btRecord;
	public RawImage _faceCame;
	[HideInInspector]
	public bool _recording;
	public Texture _icon;
	/////////////////EveryPlay
	private bool faceCamPermissionGranted = false;
	/// <summary>
	/// Set before asking Everyplay for face cam permission; PlayGrantPermission polls until
	/// CheckForRecordingPermission clears it.
	/// </summary>
	private bool startFaceCamWhenPermissionGranted = false;
	[HideInInspector]
	public bool _isUseReplayKit = false;
	/// <summary>
	/// Set when PlayAppearRecord shows the button; the next non-revive InFaceCame uses it once to
	/// choose the enlarge path, then clears it.
	/// </summary>
	private bool _hasButton = false;

	public bool testStartRecord;
	/// <summary>
	/// Step of PlayGrantPermission: 1 checks the camera, 2 checks the microphone, 10 waits on a
	/// request callback, 0 means both are held, 100 means refused.
	/// </summary>
	private int _permissionState;

	private void Awake()
	{
		Instance = this;
	}
	private void Start()
	{
		_recording = false;
		// Unsubscribed in OnDestroy so the static event does not keep calling a destroyed object.
		Everyplay.FaceCamRecordingPermission += CheckForRecordingPermission;
		Everyplay.FaceCamSetPreviewVisible(false);
		ChangeReplayKit();
	}
	public void ChangeReplayKit()
	{
		// Always false here, so LoadRecord and PlayGrantPermission take their Everyplay paths.
		_isUseReplayKit = false;
		UnityEngine.Debug.Log("<==##==> _isUseReplayKit : " + _isUseReplayKit);
	}
	public bool HasVidesRecord()
	{
		// A video counts only once the local save has finished and left a path.
		if (!EveryplayLocalSave.IsBusy && EveryplayLocalSave.SavedPath != null)
		{
			return true;
		}
		return false;
	}
	private void OnDestroy()
	{
		Everyplay.FaceCamRecordingPermission -= CheckForRecordingPermission;
	}
	public void DiscardVides()
	{
		_recording = false;
	}

	/// <summary>
	/// Recording resets the counter to 5, and each call made while not recording lowers it by one,
	/// down to 0. The button then scales from 0.4 at a count of 0 up to 1.0 at 5, unless bigSize
	/// forces 1.2.
	/// </summary>
	public void ChangeSizeButton(bool bigSize = false)
	{
		if (_recording)
		{
			SaveGame._this.dataSaveDetail._numDontReplay = 5;
		}
		else
		{
			SaveGame._this.dataSaveDetail._numDontReplay--;
			if (SaveGame._this.dataSaveDetail._numDontReplay < 0)
			{
				SaveGame._this.dataSaveDetail._numDontReplay = 0;
			}
		}
		// For example, a count of 3 gives 0.4 + 0.6 * 0.6 = 0.76, so the button is 174.8 units
		// square; bigSize makes it 276.
		float sizeX = 0.4f + 0.6f * (SaveGame._this.dataSaveDetail._numDontReplay / 5f);
		if (bigSize)
		{
			sizeX = 1.2f;
		}
		_btRecord.GetComponent<RectTransform>().sizeDelta = new Vector2(230 * sizeX, 230 * sizeX);
		// Resetting rotation and scale undoes the orientation that UpdateWebcame applies while
		// recording.
		_faceCame.rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
		_faceCame.rectTransform.localScale = new Vector3(1f, 1f, 1f);
	}

	private void CheckForRecordingPermission(bool granted)
	{
		faceCamPermissionGranted = granted;
		if (startFaceCamWhenPermissionGranted)
		{
			startFaceCamWhenPermissionGranted = false;
		}
	}
	public void StartAppearRecord()
	{
		_recording = false;
		PlayAppearRecord();
	}
	public void StartDisappearRecord(bool isRecord)
	{
		PlayDisappearRecord(isRecord);
	}
	private void PlayAppearRecord()
	{
		// Reread each time the panel appears, so OnButtonRecord decides with the current grant.
		faceCamPermissionGranted = Everyplay.FaceCamIsRecordingPermissionGranted();
		UnityEngine.Debug.Log("<==##==> faceCamPermissionGranted: " + faceCamPermissionGranted);

		_btRecord.gameObject.SetActive(true);
		_btRecord.GetComponent<CanvasGroup>().alpha = 1;
		// The button image starts fully transparent; InFaceCame turns it opaque white once the
		// camera is live.
		Color c = Color.white;
		c.a = 0f;
		_btRecord.image.color = c;

		_faceCame.texture = _icon;
		_hasButton = true;
		ChangeSizeButton();

		_rectRecord.gameObject.SetActive(true);
		// Input stays off until the slide-in tween completes, and its OnComplete turns it back on.
		_rectRecord.GetComponent<CanvasGroup>().interactable = false;
		_rectRecord.GetComponent<CanvasGroup>().alpha = 0f;

		Vector2 v = _rectRecord.anchoredPosition;
		int targetX = 0;
		// On IphoneX the panel sits at y 20 and slides to x 50 instead of 0; it always starts from
		// x -300.
		if (DeviceSpecific.IphoneX())
		{
			v.y = 20;
			targetX = 50;
		}
		v.x = -300;
		_rectRecord.anchoredPosition = v;

		_rectRecord.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).SetEase(Ease.OutBack);
		_rectRecord.DOAnchorPosX(targetX, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
		 {
			 _rectRecord.GetComponent<CanvasGroup>().interactable = true;
			 _btRecord.interactable = true;
		 });
	}
	private void PlayDisappearRecord(bool isRecord)
	{
		_rectRecord.GetComponent<CanvasGroup>().interactable = false;
		testStartRecord = false;

		// With false, the panel slides from x 30 back to -300 and is deactivated. With true,
		// recording starts.
		_recording = isRecord;
		if (!_recording)
		{
			_rectRecord.GetComponent<CanvasGroup>().alpha = 1f;
			Vector2 v = new Vector2(30f, _rectRecord.anchoredPosition.y);
			if (DeviceSpecific.IphoneX())
			{
				v.y = 20;
			}
			_rectRecord.anchoredPosition = v;
			_rectRecord.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).SetEase(Ease.OutBack);
			_rectRecord.DOAnchorPosX(-300, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
			{
				_rectRecord.gameObject.SetActive(false);
			});
		}
		else
		{
			_rectRecord.GetComponent<CanvasGroup>().interactable = false;
			UnityEngine.Debug.Log("<==##==> Start Record:");
			// _recording is already true here, so the gate in SetInFaceCame passes.
			SetInFaceCame(false);
			// A throw from analytics or from starting Everyplay is only logged. testStartRecord
			// stays false if analytics throws first.
			try
			{
				Firebase_Analytics.Analytics_Video_Recorded();
				testStartRecord = true;
				Everyplay.StartRecording();
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.Log("<==##==> Exception: " + ex);
			}
		}
	}
	public void SetInFaceCame(bool revive)
	{
		if (_recording)
		{
			InFaceCame(revive);
		}
	}
	public void SetOutFaceCame(bool stop)
	{
		if (_recording)
		{
			OutFaceCame(stop);
		}
	}
	private void InFaceCame(bool revive)
	{
		if (!_btRecord.gameObject.activeSelf)
		{
			_btRecord.gameObject.SetActive(true);
		}
		// The revive path restarts the camera and fades in without resizing or recolouring.
		if (revive)
		{
			WebcameController.Instance.StartWebcam();
			_btRecord.GetComponent<CanvasGroup>().DOFade(1f, 0.75f);
		}
		else
		{

			UnityEngine.Debug.Log("<==##==> InFaceCame: " + _hasButton);
			if (_hasButton)
			{
				// The button fades out, then turns opaque white with the live camera and large
				// size, and fades back in.
				_btRecord.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).OnComplete(() =>
				{
					Color c = Color.white;
					_btRecord.image.color = c;
					WebcameController.Instance.StartWebcam();
					ChangeSizeButton(true);
					_btRecord.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
				});
			}
			else
			{
				_btRecord.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).OnComplete(() =>
				{
					_hasButton = false;
				});
			}
			// Cleared at once rather than in the tweens, so a second call before they finish takes
			// the plain fade-in branch.
			_hasButton = false;
		}
	}
	private void OutFaceCame(bool stop)
	{
		UnityEngine.Debug.Log("<==##==> OutFaceCame: ");

		// The fade always runs. Only stop also halts the camera, restores the icon and deactivates
		// the button and panel; otherwise the button stays active but invisible.
		_btRecord.GetComponent<CanvasGroup>().DOFade(0f, 0.75f).OnComplete(() =>
		{
			if (stop)
			{
				WebcameController.Instance.StopWebcam();
				_faceCame.texture = _icon;
				_btRecord.gameObject.SetActive(false);
				_rectRecord.gameObject.SetActive(false);
			}
		});
	}
	public void StopRecord()
	{
		UnityEngine.Debug.Log("<==##==> Stop Record:");
		Everyplay.StopRecording();
		SetOutFaceCame(true);
	}
	public void GrantPermission()
	{
		HudController.Instance.StartCoroutine(PlayGrantPermission());
	}
	IEnumerator PlayGrantPermission()
	{
		_permissionState = 1;
		// Each pass yields one frame. State 10 spins until a request callback moves it to 2, 0 or
		// 100.
		while (_permissionState != 0 && _permissionState != 100)
		{
			switch (_permissionState)
			{
				case 1:
					_permissionState = 10;
					if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA))
					{
						_permissionState = 2;
					}
					else
					{
						UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA, () => {
							_permissionState = 2;
							UnityEngine.Debug.Log("<>==## permission is ready");
						}, (status) => {
							// A refusal whose status is "1" marks the dialog as shown, so
							// OnButtonRecord will not open it again.
							if (status.ToLower().Equals("1"))
							{
								SaveGame._this.dataSaveDetail._showPermissionFaceCame = true;
							}
							_permissionState = 100;
						});
					}
					break;
				case 2:
					_permissionState = 10;
					if (UniAndroidPermission.IsPermitted(AndroidPermission.RECORD_AUDIO))
					{
						_permissionState = 0;
					}
					else
					{
						UniAndroidPermission.RequestPremission(AndroidPermission.RECORD_AUDIO, () => {
							_permissionState = 0;
							UnityEngine.Debug.Log("<>==## permission is ready");
						}, (status) => {
							if (status.ToLower().Equals("1"))
							{
								SaveGame._this.dataSaveDetail._showPermissionFaceCame = true;
							}
							_permissionState = 100;
						});
					}
					break;
			}
			yield return null;
		}
		// On success the dialog closes as accepted and its flag is set. On refusal, time paused by
		// OnButtonRecord resumes and the dialog closes as declined.
		if (_permissionState == 0)
		{
			if (!_isUseReplayKit)
			{
				UnityEngine.Debug.Log("<==##==> Gant permission:");
				if (!faceCamPermissionGranted)
				{
					startFaceCamWhenPermissionGranted = true;
					Everyplay.FaceCamRequestRecordingPermission();
				}
				// This waits for the CheckForRecordingPermission callback, which clears the flag
				// whether the face cam was granted or denied.
				while (startFaceCamWhenPermissionGranted)
				{
					yield return new WaitForSecondsRealtime(0.1f);
				}
			}
			Dialog.Instance.CloseDialog(true);
			SaveGame._this.dataSaveDetail._showPermissionFaceCame = true;
			SaveGame._this.DataSave();
		}
		else
		{
			Time.timeScale = 1f;
			Dialog.Instance.CloseDialog(false);
		}
		// Saved in both outcomes.
		SaveGame._this.DataSave();
	}
	private IEnumerator EveryplayLocalSaveAsync()
	{
		// Start saving last recording to video file
		yield return EveryplayLocalSave.SaveToAsync(Path.Combine(Application.persistentDataPath, "SD_Record_{0}.mp4"));
		if (EveryplayLocalSave.SavedPath != null)
		{
			UnityEngine.Debug.Log("<==##==> Video saved to " + EveryplayLocalSave.SavedPath);
		}
		else
		{
			UnityEngine.Debug.LogWarning("<==##==> Could not save the video; check logs!");
		}
	}
	public void WatchRecord()
	{
		Everyplay.PlayLastRecording();
	}
	public void LoadRecord()
	{
		// Saving happens only during an Everyplay recording; otherwise nothing is written.
		if (_recording && !_isUseReplayKit)
		{
			HudController.Instance.StartCoroutine(EveryplayLocalSaveAsync());
		}
	}
	public void OnButtonRecord()
	{
		// The dialog opens only if face cam permission is missing and the dialog was never marked
		// shown; time stays paused meanwhile.
		if (!faceCamPermissionGranted && !SaveGame._this.dataSaveDetail._showPermissionFaceCame)
		{
			Time.timeScale = 0f;
			DialogInterface.BoxConfig boxConfig = new DialogInterface.BoxConfig(650, 380, 28, 25, new Color(0, 0, 0, StaticFunction.GetValueColor(50)));
			HudController.Instance.InitDialog(Dialog.TypeDialog.Camera_permission, "AWESOME!", "This feature will require your permission to access camera roll and microphone.", boxConfig, null, true, true, "Cancel", "Go on!");
		}
		else
		{
			// Without Android camera permission this branch does nothing.
			if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA))
			{
				StartDisappearRecord(true);
			}
		}
	}
	private void Update()
	{
		if (_recording)
		{
			// The camera orientation is corrected every frame, but only while recording.
			WebcameController.Instance.UpdateWebcame();
		}
	}

	public void ShareSocial()
	{
		HudController.Instance.StartCoroutine(ShareVideo());
	}
	IEnumerator ShareVideo()
	{
		yield return new WaitForEndOfFrame();
		// Waits a frame end, then until any local save finishes, so the shared path is final.
		while (EveryplayLocalSave.IsBusy)
		{
			yield return null;
		}

		NativeShare.Share(EveryplayLocalSave.SavedPath, false, "nativeshare.test", null);
	}
	public void ShareSocial(string subject, string text)
	{
		HudController.Instance.StartCoroutine(ShareVideo(subject, text));
	}
	IEnumerator ShareVideo(string subject, string text)
	{
		yield return new WaitForEndOfFrame();
		// Same wait as the parameterless overload, but passes the caller's subject and text.
		while (EveryplayLocalSave.IsBusy)
		{
			yield return null;
		}
		NativeShare.Share(EveryplayLocalSave.SavedPath, false, subject, text);
	}
}
