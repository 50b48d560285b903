/*
 * Keeps a one-dimensional position (_current) chasing a target (_target) inside [_min, _max], with
 * _limit of overscroll allowed. While dragging, the caller adds per-frame offsets and snaps
 * _current to _target, and state 1 freezes UpdateScroll. After release, End turns the last offset
 * into a fling whose speed decays each frame. Once _current lies outside [_min, _max], the
 * _collided flag switches UpdateScroll to a fixed-speed pull-back into the range.
 */
using UnityEngine;

public class ScrollController
{

    private float _max;
    private float _min;
    private float _speed;
    private float _speed_pined;
    private float _current;
    private float _target;
    private float _offset;
    private float _offsetMove;
    private float _sub_speed;
    public bool _collided = false;
    private float _mul_speed = 1; // use for end touch or dragging
    private float _limit = 0;
    /// <summary>
    /// This is -1 after Init. Callers use 0, 1 and 2, and only 1 changes behaviour, making
    /// UpdateScroll do nothing.
    /// </summary>
    private int _state = -1;
    private int _touchID;
#region public
    public bool CheckTouch(int touchID)
    {
        return _touchID == touchID;
    }

    public void ClearTouchScroll()
    {
        _touchID = -1;
    }

    public void Init(int min, int max, float limit, float speed, float mul = 1, bool is_max = true)
    {
        _limit = limit;
        _state = -1;
        _min = min;
        _max = max;
        _target = min;
        if(is_max)
            _current = max;
        else
            _current = min;
        _speed = speed;
        _speed_pined = _speed;
        _mul_speed = mul;
        _touchID = -1;
    }
    public void UpdateScroll()
    {
        if (_state == 1)
            return;

        // The fling slows by 10% per frame: a speed of 10 gives 9, then 8.1, then 7.29, and below
        // 0.3 Pause stops the motion.
        _sub_speed *= 0.9f;
        _offsetMove = 0;
        float speed = _sub_speed;
        if (_collided)
        {

            speed = _speed_pined;

            if (_current > _target)
            {
                _current -= speed;
                _offsetMove = -speed;
                if (_current < _target)
                {
                    _current = _target;
                    _collided = false;
                    _sub_speed = 0;
                }
            }
            else if (_current < _target)
            {
                _current += speed;
                _offsetMove = speed;
                if (_current > _target)
                {
                    _current = _target;
                    _collided = false;
                    _sub_speed = 0;
                }
            }
            // The target is clamped only after the step, so the first frame may still move toward
            // an out-of-range target; later frames head for the bound.
            ValidateRange();

            return;
        }

        if (speed < 0.3)
        {
            speed = 0;
            _offsetMove = 0;
            Pause();
        }

        if (_current > _target)
        {
            _current -= speed;
            _offsetMove = -speed;
            if (_current < _target)
            { // change target
                _current = _target;
                // On reaching the target mid-fling, the target is pushed 2 × speed further in the
                // last drag direction so the motion carries on; a speed of 3 adds 6.
                if (speed > 0.3)
                    _target += (2 * speed * (_offset > 0 ? 1 : -1));
            }
        }
        else if (_current < _target)
        {
            _current += speed;
            _offsetMove = speed;
            if (_current > _target)
            { // change target
                _current = _target;
                if (speed > 0.3)
                    _target += (2 * speed * (_offset > 0 ? 1 : -1));
            }
        }
        else
            ValidateRange();

        // At rest, the target was just clamped into range, so a _current left outside the range
        // sets _collided here and the pull-back starts next frame.
        ValidateRangeExt();
    }

    public void AddOffset(float offset)
    {
        _speed = _speed_pined;
        _offset = offset;
        _target += offset;
        _sub_speed = Mathf.Abs(offset);
        _offsetMove = 0;
    }
    public void SetTarget(float target)
    {
        _target = target;
    }
    public void ValidateRange()
    {
        if (_target > _max)
            _target = _max;
        else if (_target < _min)
            _target = _min;
    }
    public void ValidateRangeExt()
    {
        // The target may pass a bound by at most _limit, and _current is held at the clamped
        // target too: with max 10 and limit 2, a target of 15 becomes 12.
        if (_target > _max+_limit)
        {
            _target = _max+_limit;

            if (_current > _target)
                _current = _target;
        }
        else if (_target < _min-_limit)
        {
            _target = _min-_limit;

            if (_current < _target)
                _current = _target;
        }

        if (_current > _max)
        {
            _collided = true;
        }
        else if (_current < _min)
        {
            _collided = true;
        }
        else
        {
            _collided = false;
        }
    }

    public void Pause()
    {
        _target = _current;
        _offset = 0;
    }

    public void SetBeginScorll(int touchID)
    {
        _touchID = touchID;
        Set();
    }

    public void Set()
    {
        _target = _current;
        _offset = 0;
        _collided = false;
    }

    public void Resume()
    {
        ValidateRange();
    }
    public void End()
    {
        // A zero offset means the last drag frame did not move, so there is no fling.
        if (_offset == 0)
            return;
        float absOf = Mathf.Abs(_offset);
        // With a last offset of -4 and mul 1, the target moves 24 back and the fling starts at
        // speed 4.
        float absOfAdd = (_offset > 0 ? 1 : -1) * 6 * absOf;
        AddOffset(absOfAdd);
        _sub_speed = absOf * _mul_speed;
    }

    public void SetCurrent(float value)
    {
        _current = value;
        _target = _current;
        _offset = 0;
    }
    public float GetCurrent()
    {
        return _current;
    }

    public bool IsScrolling()
    {
        return (_current != _target);
    }

    public void ReduceOffset(float mul)
    {
        _sub_speed *= mul;
    }
    public void ForceToTarget()
    {
        _current = _target;
    }
    public float GetDistace(){
        return Mathf.Abs((_target-_current));
    }
    public void SetState(int state)
    {
        _state = state;
    }
#endregion
}
