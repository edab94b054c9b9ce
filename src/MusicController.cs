/*
 * Plays the background music and reacts to game events: the basic track at start, the ride track
 * during any ultimate, back to basic when it ends, paused on player failure and resumed on
 * continue. Swapping tracks keeps the current sample position, so the new clip continues from the
 * same point. playerFailed links the failure and continue handlers to the end-of-ultimate handler.
 */
using System;
using System.Collections.Generic;
using UnibusEvent;
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public enum MusicType
    {
        Basic,
        WithRide
    }

    [Serializable]
    public class MusicDefinition
    {
        public MusicType type;
        public AudioClip clip;
    }

    private AudioSource audioSource;
    public List<MusicDefinition> musicDefinitions;
    private bool playerFailed;

    private AudioSource CurrentAudioSource
    {
        get
        {
            // It is fetched on first use if the field is still empty.
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }
            return audioSource;
        }
    }

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();

        playerFailed = false;
        PlayMusic(MusicType.Basic);

        this.BindUntilDisable<Shape>(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, shape =>
        {
            PlayMusic(MusicType.WithRide, true);
        });

        this.BindUntilDisable<ShapeEndUltimateEvent>(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, shapeEndUltimateEvent =>
        {

            // An ultimate that ends between FAIL and CONTINUE must not restart the paused music.
            if (!playerFailed)
            {
                PlayMusic(MusicType.Basic, true);
            }
        });

        this.BindUntilDisable<int>(PlayerController.Identifier + PlayerController.Event.FAIL, (_) =>
        {
            playerFailed = true;
            PauseMusic();
        });

        this.BindUntilDisable<int>(ContinueController.Identifier + ContinueController.Event.CONTINUE, (_) =>
        {
            playerFailed = false;
            ResumeMusic();
        });
    }

    private void PlayMusic(MusicType musicType, bool atSameMoment = false)
    {
        var musicDefinition = musicDefinitions.Find(definition => definition.type == musicType);

        // The position is read before the clip is replaced, since it belongs to the old clip;
        // without atSameMoment, playback starts from the beginning.
        var timeSamples = atSameMoment ? CurrentAudioSource.timeSamples : 0;
        CurrentAudioSource.clip = musicDefinition.clip;
        CurrentAudioSource.timeSamples = timeSamples;
        CurrentAudioSource.Play();
    }

    public void PauseMusic()
    {
        CurrentAudioSource.Pause();
    }

    public void ResumeMusic()
    {
        CurrentAudioSource.Play();
    }

    private void StopMusic()
    {
        CurrentAudioSource.Stop();
    }
}
