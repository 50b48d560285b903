using UnityEngine;

/// <summary>
/// The play camera: after StartFollow it keeps its offset to the target every frame.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public static CameraControl _this;
    public Transform Target;
    [HideInInspector]
    public bool IsFollow;
    Vector3 _offset;

    void Awake()
    {
        _this = this;
    }

    public void StartFollow()
    {
        _offset = transform.position - Target.position;
        IsFollow = true;
    }

    void LateUpdate()
    {
        if (IsFollow)
            transform.position = Target.position + _offset;
    }
}
