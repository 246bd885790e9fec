/*
 * Turns frame time into second, minute and hour events, and an idle event after ten ticks without
 * a touch. UpdateTimer adds unscaled time, so changing timeScale does not slow the ticks. OnIdle
 * is itself a second-tick subscriber, added in Start, and Update resets the idle count on a touch
 * before the timer runs.
 */
using UnityEngine;

/// <summary>
/// Timer manager.
/// </summary>
public class TimerManager : Singleton<TimerManager>
{
    float _time = 0.0f;
    int _seconds;
    int _minutes;
    int _idleTime;

    public CommonDelegate.DelegateVoid_Void OnTimerBySecond;
    public CommonDelegate.DelegateVoid_Void OnTimerByMinute;
    public CommonDelegate.DelegateVoid_Void OnTimerByHour;

    public CommonDelegate.DelegateVoid_Void OnIdle10Seconds;

    void Start()
    {
        OnTimerBySecond += OnIdle;
    }

    protected void OnDestroy()
    {
        OnTimerBySecond = null;
        OnTimerByMinute = null;
        OnTimerByHour = null;
        OnIdle10Seconds = null;
    }

    void Update()
    {
        UpdateIdleTime();
        UpdateTimer();
    }

    private void UpdateTimer()
    {
        _time += Time.unscaledDeltaTime;

        // Fires once for each frame that crosses a second, even when the frame spans several: a
        // frame of 2.5 seconds raises one second event, adds 2 to _seconds and keeps 0.5.
        if (_time > 1.0f)
        {
            int floor = Mathf.FloorToInt(_time);
            _time = _time - floor;

            #region Timer By Second
            if (OnTimerBySecond != null)
            {
                OnTimerBySecond();
            }
            #endregion

            _seconds += floor;

            #region Timer By Minute
            // The minute event fires once _seconds reaches 60, and the extra is carried into the
            // next minute.
            if (_seconds >= 60)
            {
                _seconds -= 60;
                if (OnTimerByMinute != null)
                {
                    OnTimerByMinute();
                }

                _minutes++;
                if (_minutes >= 60)
                {
                    _minutes -= 60;
                    if (OnTimerByHour != null)
                    {
                        OnTimerByHour();
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// A touch on the screen resets the idle count.
    /// </summary>
    void UpdateIdleTime()
    {
        if (Input.touchCount > 0)
        {
            _idleTime = 0;
        }
    }

    private void OnIdle()
    {
        ++_idleTime;
        // Counts second ticks rather than seconds, and a touch zeroes the count first in each
        // frame.
        if (_idleTime == 10)
        {
            _idleTime = 0;
            if (OnIdle10Seconds != null)
            {
                OnIdle10Seconds();
            }
        }
    }
}
