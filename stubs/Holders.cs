// Stand-in for Unity's plain component and asset types (not Unity's code): they hold what src/
// sets and reads, and nothing is animated, simulated, rendered or played.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>The state last played.</summary>
        public string playedState;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => playedState = stateName;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic = true;
        public bool useGravity;
        public Vector3 force;

        /// <summary>
        /// This only adds the vector to the force field, while Unity applies the force in the
        /// physics step and moves the body.
        /// </summary>
        public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        public Material material
        {
            // This gives back the shared material itself and creates one when none is set, while
            // Unity's getter gives a copy owned by this renderer alone.
            get => sharedMaterial ?? (sharedMaterial = new Material());
            set => sharedMaterial = value;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public int timeSamples;
        public AudioMixerGroup outputAudioMixerGroup;
        /// <summary>
        /// Stays true until Pause or Stop, while Unity clears it once the clip ends on its own.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            timeSamples = 0;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is stored and true is returned, while Unity returns false for a name that
            // is not an exposed parameter of the mixer.
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray()) listener(arg0);
        }
    }
}
