/*
 * Turns a left-mouse drag into horizontal camera motion through a ScrollController, which adds a
 * fling after release and pulls the camera back after an overscroll. GameManagement calls
 * UpdateCameraController, which reads the button and then lets WorlMapManager stream worlds,
 * before LateUpdateCameraController, which feeds the drag delta to the scroller and places the
 * camera. A release without horizontal drag counts as a tap, and a tap on a LevelNumber-tagged
 * object loads the play scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CameraController : MonoBehaviour
{
    public static CameraController Instance;
    #region Debug
    public Text textDebug;
    #endregion
    #region External
    [HideInInspector]
    public Transform _transform;
    ScrollController _scrollBar;
    public float _minScroll;
    public float _maxScroll;
    public float _speedScroll;
    public float _limitScroll;
    public float _acleScroll;
    public bool targetMax;
    #endregion

    #region Internal
    float _scrollValue;
    float _offsetDragX;
    float _touchDragX;
    TouchState _touchState;
    DirectionScroll _directionScroll;

    public enum DirectionScroll
    {
        SCROLL_NONE = 0,
        SCROLL_LEFT,
        SCROLL_RIGHT,
    };
    enum TouchState
    {
        TOUCH_NONE = 0,
        TOUCH_DOWN,
        TOUCH_DRAG,
        TOUCH_UP,
    };
    #endregion
    #region Unity LifeCircle
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _transform = transform;
        _scrollBar = new ScrollController();
        // Min and max are truncated to int here, so an inspector value of 2.7 becomes 2; targetMax
        // chooses whether the scroller starts at max or at min.
        _scrollBar.Init((int)_minScroll, (int)_maxScroll, _limitScroll, _speedScroll, _acleScroll, targetMax);
        // State 1 makes UpdateScroll return at once, so the scroller stays idle until the first
        // press sets state 0.
        _scrollBar.SetState(1);
        _scrollValue = 0;
    }

    public DirectionScroll GetDirectionMove()
    {
        return _directionScroll;
    }

    void UpdateTouchMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (_touchState == TouchState.TOUCH_NONE || _touchState == TouchState.TOUCH_UP)
            {
                _touchState = TouchState.TOUCH_DRAG;
                _directionScroll = DirectionScroll.SCROLL_NONE;
                _offsetDragX = 0;
                _touchDragX = Input.mousePosition.x;
                _scrollBar.SetState(0);
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (_touchState == TouchState.TOUCH_DRAG)
            {
                _touchState = TouchState.TOUCH_UP;
                // When the camera is already past a bound, the fling is skipped so that the
                // scroller's pull-back is not overridden.
                if (!_scrollBar._collided)
                    _scrollBar.End();
                _scrollBar.SetState(2);
                _scrollBar.ClearTouchScroll();
                // _offsetDragX holds only the last frame's delta. A direction still at NONE means
                // no drag frame moved horizontally, so the release counts as a tap.
                if (Mathf.Abs(_offsetDragX) <= 5 && _directionScroll == DirectionScroll.SCROLL_NONE)
                {
                    RaycastHit hit = new RaycastHit();
                    bool hit_succeeded = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
                    if (hit_succeeded)
                    {
                        Debug.Log("Hit " + hit.transform.gameObject.name);
                        if(hit.transform.gameObject.tag == "LevelNumber")
                        {
                            Debug.Log("It's working!");
                            SceneManager.LoadSceneAsync("ScenePlayLevel", LoadSceneMode.Single);
                        }
                    }
                }
                // UpdateWorldMap only acts on LEFT or RIGHT, so world streaming pauses during the
                // fling after release.
                _directionScroll = DirectionScroll.SCROLL_NONE;
            }
        }
    }

    public void UpdateCameraController()
    {
        UpdateTouchMouse();
        if (WorlMapManager.Instance)
            WorlMapManager.Instance.UpdateWorldMap();
    }

    public void LateUpdateCameraController()
    {
        // The value is read before this frame's scroll step, so the camera shows the previous step
        // and a drag delta appears one frame later.
        _scrollValue = _scrollBar.GetCurrent();
        _scrollBar.UpdateScroll();
        Vector3 newPos = new Vector3(_scrollValue, _transform.position.y, _transform.position.z);
        _transform.position = newPos;
        if (_touchState == TouchState.TOUCH_DRAG)
        {
            // Screen pixels are applied 1:1 as world units. A mouse moving from x 400 to x 412
            // adds 12 to the target, ForceToTarget snaps to it, and the direction becomes RIGHT.
            _offsetDragX = Input.mousePosition.x - _touchDragX;
            _touchDragX = Input.mousePosition.x;
            _scrollBar.AddOffset(_offsetDragX);
            _scrollBar.ValidateRangeExt();
            _scrollBar.ForceToTarget();
            _scrollBar.SetState(1);

            if (_offsetDragX < 0)
                _directionScroll = DirectionScroll.SCROLL_LEFT;
            else if (_offsetDragX > 0)
                _directionScroll = DirectionScroll.SCROLL_RIGHT;
        }
        textDebug.text = _directionScroll.ToString();
    }
    public void SetPostTarget(float x)
    {
        _scrollBar.SetCurrent(x);
    }
    #endregion
}
