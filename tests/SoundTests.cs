// The sound toggles and the mixer, silence while paused or offered more time, the music of
// the menu and of a run, ToggleControl and IFStatement.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class SoundTests : GameTest
{
    static float Mixer(string name)
    {
        // AudioMixer.GetFloat returns false for a name that is not exposed, so the assert catches
        // a wrong parameter name before the value is used.
        Assert.True(Scenes.Mixer.GetFloat(name, out float v));
        return v;
    }

    /// <summary>
    /// Array.Find gives null when no active toggle has that name.
    /// </summary>
    static Toggle SoundToggle() => System.Array.Find(Object.FindObjectsOfType<Toggle>(), t => t.name == "TglSound");

    [Fact]
    public void TheSoundTogglesMuteAndRestoreTheMixerAndKeepThePreference()
    {
        // Volume reads 0 when sound is on and -80 when off. Each GetInt default is the opposite of
        // the expected value, so a missing "Sound" key fails. The choice carries into the next
        // menu and into a run. Pause drops only SoundVolume, and Continue restores it.
        ToMenu();
        Assert.Equal(0f, Mixer("Volume"));
        Assert.True(Runner.Click("TglSound"));
        Assert.Equal(-80f, Mixer("Volume"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
        ToMenu();
        Assert.False(SoundToggle().isOn);
        Assert.Equal(-80f, Mixer("Volume"));
        StartMission(0, true);
        Assert.Equal(-80f, Mixer("Volume"));
        Assert.True(Runner.Click("BtnPause"));
        Assert.Equal(-80f, Mixer("SoundVolume"));
        Assert.False(SoundToggle().isOn);
        Assert.True(Runner.Click("TglSound"));
        Assert.True(SoundToggle().isOn);
        Assert.Equal(0f, Mixer("Volume"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound", 0));
        Assert.True(Runner.Click("BtnContinue"));
        Assert.Equal(0f, Mixer("SoundVolume"));
        Assert.Empty(Errors);
    }

    /// <summary>A second sound toggle in the menu's or the run's list, before the scene starts.</summary>
    static void SecondToggle(string scene)
    {
        // Runs on every scene load. It adds TglSound2 to whichever controller, menu or run, the
        // scene holds, and keeps the first entry of its list.
        Toggle second = Build.Toggle(GameObject.Find("Canvas").transform, "TglSound2", true);
        mainEventsStart menu = Object.FindObjectOfType<mainEventsStart>();
        gp run = Object.FindObjectOfType<gp>();
        if (menu != null) menu.SoundControls = new[] { menu.SoundControls[0], second };
        if (run != null) run.SoundControls = new[] { run.SoundControls[0], second };
    }

    [Fact]
    public void OneFlipOfTwoSoundTogglesSetsTheOtherAndTheMixerOnce()
    {
        Engine.SceneLoaded += SecondToggle;
        try
        {
            ToMenu();
            // One click on either toggle must set the other toggle, the mixer and the saved
            // preference.
            Assert.True(Runner.Click("TglSound2"));
            Assert.False(SoundToggle().isOn);
            Assert.Equal(-80f, Mixer("Volume"));
            StartMission(0, true);
            Assert.True(Runner.Click("BtnPause"));
            Assert.True(Runner.Click("TglSound"));
            Assert.True(System.Array.Find(Object.FindObjectsOfType<Toggle>(), t => t.name == "TglSound2").isOn);
            Assert.Equal(0f, Mixer("Volume"));
            Assert.Equal(1, PlayerPrefs.GetInt("Sound", 0));
        }
        finally
        {
            // Unsubscribed in finally so no other test loads scenes with the extra toggle.
            Engine.SceneLoaded -= SecondToggle;
        }
    }

    [Fact]
    public void TheAddTimeOfferSilencesTheSounds()
    {
        Build.Sealed(100).Save("Mission00");
        StartMission(1);
        Assert.Equal(GameType.GetCoin, gp.Instance.GT);
        // A zero clock brings up AddTime within 0.1 s, and SoundVolume must already be down to
        // -80.
        getTime.Instance.timeElapse = 0;
        Runner.Wait(0.1f);
        Assert.Equal("AddTime", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Equal(-80f, Mixer("SoundVolume"));
    }

    [Fact]
    public void TheMenuMusicFadesOutInARunAndBackInAtTheMenuWhileARunsMusicPlaysItsClipsInTurn()
    {
        ToMenu();
        AudioSource music = MusicBackground.instance.music;
        Assert.True(music.isPlaying && music.volume == 1f);
        Runner.Click("BtnStart");
        Runner.Wait(0.3f);
        Runner.Click("BtnPlay");
        Assert.True(WaitFor(() => gp.Instance != null, 2));
        // The run's clips are replaced by three 1 s clips and the current one is stopped, so play
        // starts over at Clip0. Clip1 must follow about a second later, while the menu music is
        // halfway through its fade (0.3 to 0.7).
        gp.Instance.music.MusicClips = Build.Clips("Clip", 3, 1f);
        gp.Instance.music.music.Stop();
        string Playing() { return gp.Instance.music.music.clip.name; }
        Runner.Wait(0.5f);
        Assert.Equal("Clip0", Playing());
        Runner.Wait(1f);
        Assert.Equal("Clip1", Playing());
        Assert.InRange(music.volume, 0.3f, 0.7f);
        gp.Instance.music.FadeOut(0.5f);
        Runner.Wait(1.6f);
        // After the 0.5 s FadeOut both sources are silent. Back at the menu the same AudioSource
        // instance plays again, at 0.4 to 0.6 partway through its fade-in.
        Assert.False(music.isPlaying || gp.Instance.music.music.isPlaying);
        gp.Instance.Home();
        Runner.Wait(0.3f);
        SceneAndWindowController.Instance.Back();
        Runner.Wait(1.1f);
        Assert.Same(music, MusicBackground.instance.music);
        Assert.True(music.isPlaying);
        Assert.InRange(music.volume, 0.4f, 0.6f);
    }

    [Fact]
    public void ToggleControlAndIFStatementRouteTheirEvents()
    {
        ToMenu();
        List<string> calls = new List<string>();
        UnityEvent Call(string name)
        {
            UnityEvent e = new UnityEvent();
            e.AddListener(() => calls.Add(name));
            return e;
        }
        Toggle toggle = Build.Toggle(Build.UI("Switch", null, false).transform, "Toggle", true);
        Build.Add<ToggleControl>(toggle.gameObject, t => { t.OnChecked = Call("on"); t.OnUnchecked = Call("off"); });
        IFStatement ifs = Build.Add<IFStatement>(toggle.gameObject, i => { i.TrueCalls = Call("T"); i.FalseCalls = Call("F"); });
        // Activating the parent with the toggle already on gives the first "on"; the two isOn
        // changes give "off" and "on". IFStatement's condition starts false, so Call gives "F".
        // OrConditionAndCall(true) sets it, and Or with false keeps it ("T", "T").
        // AndConditionAndCall(false) clears it, and And with true cannot restore it ("F", "F").
        // ConditionAndCall(true) gives "T".
        toggle.transform.parent.gameObject.SetActive(true);
        toggle.isOn = false;
        toggle.isOn = true;
        ifs.Call();
        ifs.OrConditionAndCall(true);
        ifs.OrConditionAndCall(false);
        ifs.AndConditionAndCall(false);
        ifs.AndConditionAndCall(true);
        ifs.ConditionAndCall(true);
        Assert.Equal(new[] { "on", "off", "on", "F", "T", "T", "F", "F", "T" }, calls);
    }
}
