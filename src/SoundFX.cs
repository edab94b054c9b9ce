/*
 * Base for components that play short sound effects by type. Subclasses subscribe to messages in
 * Init, which Start calls, and then call PlaySound. PlaySound looks up the clip for the type, adds
 * a fresh AudioSource routed to the mixer group, plays it, and uses a Timer to remove that source
 * after the clip's length. Enable(false) makes PlaySound return null without playing anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public abstract class SoundFX : MonoBehaviour
{
    //Serialized variables
    public List<SoundFXDefinition> soundDefinitions;
    [SerializeField] protected AudioMixerGroup audioMixerGroup;

    /// <summary>
    /// False by default, so sounds play until Enable(false) is called.
    /// </summary>
    private bool isDisabled;

    [Serializable]
    public class SoundFXDefinition
    {
        public Sound type;
        public AudioClip clip;
    }

    public enum Sound
    {
        PLAYER_MOVE,
        PLAYER_METAMORPH,
        SHAPE_JUMP,
        SHAPE_ULTI_CUBE,
        GET_COIN,
        WALL_INVERT,
        FAIL
    }

    void Start()
    {
        Init();
    }

    protected abstract void Init();

    protected AudioSource PlaySound(Sound sound)
    {
        if (isDisabled)
        {
            return null;
        }
        
        
        //Get clip
        SoundFXDefinition definition = soundDefinitions.Find(soundDefinition => soundDefinition.type == sound);

        //Create source
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        // Find returns null when no definition has this type, so each sound that is played needs
        // an entry in soundDefinitions.
        audioSource.clip = definition.clip;
        audioSource.outputAudioMixerGroup = audioMixerGroup;
        audioSource.Play();

        //Timer to destroy
        
        Timer timer = gameObject.AddComponent<Timer>();
        timer.Init(() =>
        {
            // Unity's null check is also true for a source that has already been destroyed.
            if (audioSource != null)
            {
                Destroy(audioSource);
            }
        }, audioSource.clip.length);

        // Null when sounds are disabled.
        return audioSource;
    }

    public void Enable(bool enable)
    {
        isDisabled = !enable;
    }
}
