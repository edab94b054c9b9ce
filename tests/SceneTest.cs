using System;
using System.Collections.Generic;
using UnibusEvent;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with no saved preferences, time running.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Host.Clear();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
    }

    public void Dispose() => Host.Clear();

    protected static T Asset<T>() where T : ScriptableObject, new() => ScriptableObject.CreateInstance<T>();

    /// <summary>Every value dispatched on the tag from now on.</summary>
    protected static List<T> Listen<T>(string tag)
    {
        var heard = new List<T>();
        new GameObject("Probe", typeof(Probe)).GetComponent<Probe>().BindUntilDisable<T>(tag, heard.Add);
        return heard;
    }

    private class Probe : MonoBehaviour
    {
    }
}
