using System;
using System.Collections;
using UnityEngine;

public static class InternetChecker
{
    /// <summary>
    /// Answers one frame later whether the device can reach the network.
    /// </summary>
    public static IEnumerator CheckInternetConnection(Action<bool> action)
    {
        yield return null;
        action(Application.internetReachability != NetworkReachability.NotReachable);
    }
}
