/*
 * Opens the device's front-facing camera at a requested 128x128 and feeds it into
 * RecordController's _faceCame image. It flips and rotates that image to match the camera's
 * reported mirroring and rotation. It does nothing if no front camera exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebcameController : MonoBehaviour
{
	public static WebcameController Instance;
	private bool camAvailable;
	private WebCamTexture _webcamTexture;

	private void Awake()
	{
		Instance = this;
	}
	void Start()
	{
		camAvailable = false;
		WebCamDevice[] devices = WebCamTexture.devices;
		if (devices.Length == 0)
		{
			return;
		}
		// If several devices are front-facing, the last one in the list is kept.
		for (int i = 0; i < devices.Length; i++)
		{
			if (devices[i].isFrontFacing)
			{
				_webcamTexture = new WebCamTexture(devices[i].name, 128, 128);
			}
		}
		if (_webcamTexture != null)
		{
			camAvailable = true;
		}
	}
	public void StartWebcam()
	{
		if (camAvailable && !_webcamTexture.isPlaying)
		{
			_webcamTexture.Play();
			RecordController.Instance._faceCame.texture = _webcamTexture;
			// The 180-degree turn holds only until the next UpdateWebcame call replaces the
			// rotation.
			RecordController.Instance._faceCame.transform.eulerAngles = new Vector3(0, 0, 180);
		}
	}

	public void UpdateWebcame()
	{
		if (!camAvailable)
		{
			return;
		}
		float scaleY = _webcamTexture.videoVerticallyMirrored ? -1 : 1;
		RecordController.Instance._faceCame.rectTransform.localScale = new Vector3(1f, scaleY, 1f);
		// Negated to undo the camera's rotation; a reported 90 gives -90.
		int rotationAngle = -_webcamTexture.videoRotationAngle;
		RecordController.Instance._faceCame.rectTransform.eulerAngles = new Vector3(0f, 0f, rotationAngle);
	}
	public void StopWebcam()
	{
		if (camAvailable && _webcamTexture.isPlaying)
		{
			_webcamTexture.Stop();
			RecordController.Instance._faceCame.texture = RecordController.Instance._icon;
		}
	}
}
