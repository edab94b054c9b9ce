/*
 * Checks what persists in PlayerPrefs across a cleared and reloaded scene. This covers the coins,
 * best score and skins saved by the game-over controller, and the music, tutorial and plain bool
 * settings that preference components load and save. PlayerPrefs are wiped only when a test
 * starts, so Host.Clear between phases discards every object but keeps the saved values.
 */
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using static ContinueTests;

public class ProgressTests : SceneTest
{
    [Fact]
    public void CoinsBestScoreAndSkinSurviveARestart()
    {
        var s = new GameScene();
        GameOverPlayerDataController over = null;
        var round = Asset<IntVariable>();
        Host.Load(() =>
        {
            s.Build();
            over = new GameObject("Over", typeof(GameOverPlayerDataController)).GetComponent<GameOverPlayerDataController>();
            Set(over, ("changedNbCoins", s.changedNbCoins), ("isNewBestScore", Asset<BoolVariable>()), ("nbCoins", s.nbCoins),
                ("nbCoinsInGame", round), ("scoreInGame", s.score), ("bestScore", s.bestScore));
        });
        Host.Frame();
        var u = s.unlockedSkins;
        // A fresh save has cube and sphere skin 0 unlocked, pyramid, star and cube skin 1 locked,
        // and cube skin 0 selected.
        Assert.Equal((false, false, true, true, true, 0), (u.IsLocked(Shape.SPHERE, 0), u.IsLocked(Shape.CUBE, 0), u.IsLocked(Shape.PYRAMID),
            u.IsLocked(Shape.STAR), u.IsLocked(Shape.CUBE, 1), u.GetSelectedIndex(Shape.CUBE)));
        u.Unlock(Shape.CUBE, 1);
        u.Select(Shape.CUBE, 1);
        s.unlockedASkin.Raise();
        round.Value = 30;
        s.score.Value = 42;
        // Save runs after 30 coins for this round and a score of 42 are set; after the reload,
        // total coins read 30 and the best score reads 42.
        over.Save();

        Host.Clear();
        s = new GameScene();
        Host.Load(s.Build);
        Host.Frame();
        Assert.Equal((30, 42, false, 1), (s.nbCoins.Value, s.bestScore.Value, s.unlockedSkins.IsLocked(Shape.CUBE, 1), s.unlockedSkins.GetSelectedIndex(Shape.CUBE)));
    }

    BoolVariable music, tutorial, flag;
    GameEvent tm, tt, tb;
    AudioMixer mixer = new AudioMixer();
    MuteController mute;

    /// <summary>
    /// Fresh assets are created on every launch, so any value seen after the second launch can only
    /// have come from PlayerPrefs.
    /// </summary>
    void Launch()
    {
        (music, tutorial, flag, tm, tt, tb) = (Asset<BoolVariable>(), Asset<BoolVariable>(), Asset<BoolVariable>(), Asset<GameEvent>(), Asset<GameEvent>(), Asset<GameEvent>());
        Host.Clear();
        Host.Load(() =>
        {
            var o = new GameObject("Prefs", typeof(PlayerPreferencesMusic), typeof(PlayerPreferencesTutorial), typeof(PlayerPreferencesBool), typeof(MuteController));
            Set(o.GetComponent<PlayerPreferencesMusic>(), ("trigger", tm), ("data", music), ("key", "m"));
            Set(o.GetComponent<PlayerPreferencesTutorial>(), ("trigger", tt), ("data", tutorial), ("key", "t"));
            // Only this component has a default, true, and the first launch writes it to key "b"
            // as 1.
            Set(o.GetComponent<PlayerPreferencesBool>(), ("trigger", tb), ("data", flag), ("key", "b"), ("defaultValue", true));
            Set(mute = o.GetComponent<MuteController>(), ("isVolumeActive", music), ("audioMixerGroup", new AudioMixerGroup { audioMixer = mixer }));
        });
        Host.Frame();
    }

    float Volume()
    {
        // ChangeVolume pushes the music flag onto the mixer's MasterVolume, which is read back as
        // 0 while music is on and -80 while it is off.
        mute.ChangeVolume();
        mixer.GetFloat("MasterVolume", out float v);
        return v;
    }

    [Fact]
    public void SettingsAreSavedAndMuteFollowsMusic()
    {
        Launch();
        Assert.Equal((true, false, true, 1, 0f), (music.Value, tutorial.Value, flag.Value, PlayerPrefs.GetInt("b"), Volume()));
        tm.Raise();
        Assert.Equal(-80, Volume());
        tt.Raise();
        // Raising the tutorial trigger twice still leaves it true, so it sets the flag rather than
        // toggling it as the music trigger does.
        tt.Raise();
        flag.Value = false;
        // The bool trigger saves the value the asset currently holds, false.
        tb.Raise();
        Assert.True(tutorial.Value);

        Launch();
        Assert.Equal((false, true, false), (music.Value, tutorial.Value, flag.Value));
        // The music trigger toggles the loaded false back to true.
        tm.Raise();
        Assert.True(music.Value);

        flag.Value = true;
        // A bool preference without a trigger still loads the saved false from "b", overwriting
        // the true set just before.
        Host.Load(() => Set(new GameObject("No trigger", typeof(PlayerPreferencesBool)).GetComponent<PlayerPreferencesBool>(), ("data", flag), ("key", "b")));
        Host.Frame();
        Assert.False(flag.Value);
    }
}
