using UnityEngine;

/// <summary>
/// Countdown on game time. Set arms and enables it; it times out once that many seconds of
/// Time.time have passed while enabled. A timer never Set does not time out.
/// </summary>
public class Cp_Timer
{
    float endTime;
    bool isEnable;

    public void Set(float seconds)
    {
        endTime = Time.time + seconds;
        isEnable = true;
    }

    public bool IsTimeOut()
    {
        return isEnable && Time.time >= endTime - 0.0001f;
    }

    public void SetEnable(bool enable)
    {
        isEnable = enable;
    }

    public float GetTimeLeft()
    {
        return Mathf.Max(0f, endTime - Time.time);
    }
}
