// Stand-in for Unity's services (not Unity's code): preferences in memory, JSON, scenes, the
// pointer, the screen, the network state, and plain stand-ins for the ads and analytics services.
using System.Collections.Generic;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in memory for the life of the process, so nothing outlives a run,
        /// while Unity's PlayerPrefs writes them to disk.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>Public fields, enums as numbers.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with these options also writes public properties and leaves out private
        /// fields marked SerializeField. Unity's JsonUtility skips properties and does write those
        /// private fields.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Input
    {
        private static bool down, up;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked here, so other buttons always read false, while Unity reports
        /// every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>A press or release lasts until the end of the next frame.</summary>
        internal static void Set(bool pressed, bool released, Vector3 position)
        {
            down = pressed;
            up = released;
            mousePosition = position;
        }

        internal static void EndFrame() => down = up = false;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static int activeIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };

        /// <summary>Destroys the scene and has the host's builder make it again.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            activeIndex = sceneBuildIndex;
            Host.Load(() => Host.SceneBuilder(sceneBuildIndex));
        }
    }
}

namespace UnityEngine.Monetization
{
    /// <summary>Stand-in for the ads service: ready once initialised, every ad watched to the end.</summary>
    public static class Monetization
    {
        private static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId) => initialized;
        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent();
    }

    public class PlacementContent
    {
    }

    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed,
    }

    public delegate void ShowAdFinishCallback(ShowResult result);

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdFinishCallback callback) => callback(ShowResult.Finished);
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
    }

    /// <summary>Stand-in for the analytics service: it keeps what was sent.</summary>
    public static class AnalyticsEvent
    {
        public static readonly List<(string name, IDictionary<string, object> data)> Sent = new List<(string, IDictionary<string, object>)>();

        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            Sent.Add((customEventName, eventData));
            return AnalyticsResult.Ok;
        }
    }

    public static class Analytics
    {
        public static AnalyticsResult FlushEvents() => AnalyticsResult.Ok;
    }
}
