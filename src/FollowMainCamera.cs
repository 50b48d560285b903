using UnityEngine;

/// <summary>
/// Follow main camera.
/// </summary>
public class FollowMainCamera : MonoBehaviour
{
    public static FollowMainCamera _this;
    public Transform ObjectFollow;
    Transform MainCamera;           // The transform of the camera to follow.
    public float SpeedRotate = 1;
    Vector3 _offsetFromMain;        // Distance between cam and the object

    bool IsFollow;

    void Awake()
    {
        _this = this;
    }

    void Start()
    {
        // CameraController.Instance must already be set, which holds because Awake runs before any
        // Start.
        MainCamera = CameraController.Instance.transform;
        // The offset is captured once; later moves keep this object at the same distance from the
        // camera.
        _offsetFromMain = transform.position - MainCamera.position;
        IsFollow = true;
    }

    public void SetFollow(bool isFollow)
    {
        IsFollow = isFollow;
    }

    public void LateUpdate()
    {
        if (IsFollow)
        {
            ObjectFollow.localEulerAngles += Vector3.up * SpeedRotate * Time.deltaTime;
            transform.position = MainCamera.position + _offsetFromMain;
        }
    }
}
