using UnityEngine;

/// <summary>
/// A Timer on real time, so it keeps counting while timeScale is 0.
/// </summary>
public class UnscaledTimer : Timer
{
    protected override float DeltaTime => Time.unscaledDeltaTime;
}
