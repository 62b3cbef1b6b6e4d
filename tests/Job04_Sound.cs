// Job 4: the sound toggles and the mixer, silence while paused or offered more time, the music of
// the menu and of a run, ToggleControl and IFStatement.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job04_Sound : GameTest
{
    static float Mixer(string name)
    {
        Assert.True(Scenes.Mixer.GetFloat(name, out float v));
        return v;
    }

    static Toggle SoundToggle()
    {
        return System.Array.Find(Object.FindObjectsOfType<Toggle>(), t => t.name == "TglSound");
    }

    [Fact]
    public void TheSoundTogglesMuteAndRestoreTheMixerAndKeepThePreference()
    {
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

    [Fact]
    public void TheAddTimeOfferSilencesTheSounds()
    {
        Build.Sealed(100).Save("Mission00");
        StartMission(1);
        Assert.Equal(GameType.GetCoin, gp.Instance.GT);
        getTime.Instance.timeElapse = 0;
        Runner.Wait(0.1f);
        Assert.Equal("AddTime", SceneAndWindowController.Instance.ActiveWindow());
        Assert.Equal(-80f, Mixer("SoundVolume"));
    }

    [Fact]
    public void TheMenuMusicFadesOutInARunAndBackInAtTheMenu()
    {
        ToMenu();
        AudioSource music = MusicBackground.instance.music;
        Assert.True(music.isPlaying);
        Assert.Equal(1f, music.volume);
        Assert.True(Runner.Click("BtnStart"));
        Runner.Wait(0.3f);
        Assert.True(Runner.Click("BtnPlay"));
        Assert.True(WaitFor(() => gp.Instance != null, 2));
        Runner.Wait(1.5f);
        Assert.InRange(music.volume, 0.3f, 0.7f);
        Runner.Wait(2f);
        Assert.False(music.isPlaying);
        gp.Instance.Home();
        Runner.Wait(0.3f);
        SceneAndWindowController.Instance.Back();
        Assert.True(WaitFor(() => mainEventsStart.Instance != null, 1));
        Runner.Wait(1f);
        Assert.Same(music, MusicBackground.instance.music);
        Assert.True(music.isPlaying);
        Assert.InRange(music.volume, 0.4f, 0.6f);
    }

    [Fact]
    public void ARunsMusicPlaysItsClipsInTurnUntilItFadesOut()
    {
        ToMenu();
        GameObject go = new GameObject("RunMusic");
        AudioSource source = Build.Audio(go);
        MusicControl control = go.AddComponent<MusicControl>();
        control.MusicClips = Build.Clips("Clip", 2, 0.5f);
        List<string> played = new List<string>();
        for (int i = 0; i < 90; i++)
        {
            Runner.Wait(Runner.Frame);
            if (source.clip != null && (played.Count == 0 || played[played.Count - 1] != source.clip.name)) played.Add(source.clip.name);
        }
        Assert.Equal(new[] { "Clip0", "Clip1", "Clip0" }, played);
        control.FadeOut(0.5f);
        Runner.Wait(0.6f);
        Assert.False(source.isPlaying);
        Runner.Wait(1f);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void ToggleControlAndIFStatementRouteTheirEvents()
    {
        ToMenu();
        List<string> calls = new List<string>();
        GameObject go = Build.UI("Switch", null, false);
        Toggle toggle = go.AddComponent<Toggle>();
        toggle.isOn = true;
        ToggleControl tc = go.AddComponent<ToggleControl>();
        IFStatement ifs = go.AddComponent<IFStatement>();
        tc.OnChecked = new UnityEvent();
        tc.OnUnchecked = new UnityEvent();
        tc.OnChecked.AddListener(() => calls.Add("on"));
        tc.OnUnchecked.AddListener(() => calls.Add("off"));
        ifs.TrueCalls = new UnityEvent();
        ifs.FalseCalls = new UnityEvent();
        ifs.TrueCalls.AddListener(() => calls.Add("T"));
        ifs.FalseCalls.AddListener(() => calls.Add("F"));
        go.SetActive(true);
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
