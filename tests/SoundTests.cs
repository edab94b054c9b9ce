/*
 * Checks MusicController switching between a basic clip and a ride clip around ultimates and
 * fails, and SoundFX playing coin sounds. Playing asserts the clip, the sample position and that
 * the source is playing, so every switch must carry the playback position over to the new clip.
 */
using System.Collections.Generic;
using StandIn;
using UnibusEvent;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using Music = MusicController.MusicType;

public class SoundTests : SceneTest
{
    [Fact]
    public void MusicRidesDuringUltimatesAtTheSameMomentAndPausesOnFail()
    {
        AudioClip basic = new AudioClip(), ride = new AudioClip();
        AudioSource source = null;
        var scene = Play.Scene(Shape.CUBE, s =>
        {
            var music = new GameObject("Music", typeof(AudioSource), typeof(MusicController));
            source = music.GetComponent<AudioSource>();
            music.GetComponent<MusicController>().musicDefinitions = new List<MusicController.MusicDefinition>
            {
                new MusicController.MusicDefinition { type = Music.Basic, clip = basic },
                new MusicController.MusicDefinition { type = Music.WithRide, clip = ride },
            };
        });
        // The player is a cube, facing a sphere wall that the ultimate's rock breaks and a
        // light-speed wall that fails the player.
        var row = Play.Row(scene.wallPrefabs[Shape.SPHERE], scene.wallLightSpeedPrefab);
        void Playing(AudioClip clip, int at)
        {
            Assert.Same(clip, source.clip);
            Assert.Equal(at, source.timeSamples);
            Assert.True(source.isPlaying);
        }
        Playing(basic, 0);

        source.timeSamples = 300;
        // The ride clip starts only after EndJump releases the queued ultimate, at the sample
        // position 300 that was set on the basic clip.
        Play.Ultimate();
        Play.EndJump(scene);
        Playing(ride, 300);
        source.timeSamples = 500;
        // Breaking the wall ends the ultimate, and the basic clip resumes at the ride clip's
        // position, 500.
        scene.Touch(row[0]);
        Playing(basic, 500);

        Host.Run(0.5f);
        // Half a second later the jump is over, so the ultimate starts and the ride clip plays at
        // once.
        Play.Ultimate();
        Playing(ride, 500);
        scene.Touch(row[1]);
        // A fail pauses the ride clip without swapping it out, and continuing resumes it at the
        // same position.
        Assert.Same(ride, source.clip);
        Assert.False(source.isPlaying);
        scene.continueMenu.GetComponent<ContinueController>().ContinueAfterAd();
        Playing(ride, 500);
    }

    [Fact]
    public void SoundFXPlaysEachClipOnItsOwnSourceUntilItEndsUnlessDisabled()
    {
        var clip = new AudioClip { length = 0.5f };
        var group = new AudioMixerGroup();
        SoundFX fx = null;
        Host.Load(() =>
        {
            fx = new GameObject("Sound", typeof(SoundFXCoinController)).GetComponent<SoundFX>();
            fx.soundDefinitions = new List<SoundFX.SoundFXDefinition> { new SoundFX.SoundFXDefinition { type = SoundFX.Sound.GET_COIN, clip = clip } };
            Host.Set(fx, "audioMixerGroup", group);
        });
        Host.Frame();
        AudioSource[] Sources() => fx.GetComponentsInChildren<AudioSource>();
        void Coin() => Unibus.Dispatch(ShapeController.Identifier + ShapeController.Event.GET_COIN, 1);

        Coin();
        Host.Run(0.25f);
        Coin();
        // Each coin event gets its own source while clips overlap; with a 0.5 s clip, the first
        // source goes at 0.5 s and the second at 0.75 s.
        Assert.Equal(2, Sources().Length);
        Assert.All(Sources(), s => Assert.True(s.isPlaying && s.clip == clip && s.outputAudioMixerGroup == group));
        Host.Run(0.25f);
        Assert.Single(Sources());
        Host.Run(0.25f);
        Assert.Empty(Sources());

        // While disabled, the controller creates no source for a coin, and enabling it again
        // restores playback.
        fx.Enable(false);
        Coin();
        Assert.Empty(Sources());
        fx.Enable(true);
        Coin();
        Assert.Single(Sources());
    }
}
