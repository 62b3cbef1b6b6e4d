/*
 * Tests that the game's animation and movement helpers run on time: the menu camera moving to the
 * rides screen and back, one animation state played on its curve, colour and text fades with
 * animation events, movers, lights and counters during a run, and the boss shooter throwing a key
 * and then obstacles. Each test boots a scene or starts a mission, builds objects with the Build
 * helpers, lets time pass with Runner.Wait and checks positions, colours and counts at chosen
 * moments. Each test ends by asserting that Errors is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Helpers that no scene holds are added to new objects after the boot, as a scene would hold them.
public class AnimationTests : GameTest
{
    /// <summary>
    /// Counts OnEnable calls, so a test can see how often its object was switched back on; the
    /// DemoReactivator check expects 1 and later 3.
    /// </summary>
    public class EnableCounter : MonoBehaviour
    {
        public int Count;
        void OnEnable() { Count++; }
    }

    [Fact]
    public void TheMenuCameraMovesToTheRidesAndTheRidesUiFadesAway()
    {
        ToMenu();
        Transform cam = Camera.main.transform;
        // The panel is taken from the Canvas children rather than found by name, so the reference
        // still holds while the panel is switched off after the click.
        GameObject rides = GameObject.Find("Canvas").transform.Cast<Transform>().First(t => t.name == "UIRides").gameObject;
        Assert.True(Runner.Click("BtnRides"));
        Runner.Wait(0.25f);
        // At 0.25 s the camera should be part way, x between 8 and 12, on its way to x 20, and the
        // rides panel already hidden; by 0.6 s it has arrived at (20, 0, -10).
        Assert.InRange(cam.position.x, 8f, 12f);
        Assert.False(rides.activeSelf);
        Runner.Wait(0.35f);
        Assert.Equal(new Vector3(20, 0, -10), cam.position);
        Runner.Wait(0.5f);
        Assert.True(Runner.Click("BtnHideRides"));
        // After the hide click the panel is shown again while its image fades, with alpha strictly
        // between 0 and 1 at 0.2 s; 0.5 s later it is off and the camera is back at (0, 2, -10).
        Runner.Wait(0.2f);
        Assert.True(rides.activeSelf);
        Assert.InRange(rides.GetComponentInChildren<Image>().color.a, 0.01f, 0.99f);
        Runner.Wait(0.5f);
        Assert.False(rides.activeSelf);
        Assert.Equal(new Vector3(0, 2, -10), cam.position);
        Assert.Empty(Errors);
    }

    /// <summary>
    /// Each row gives reverse, loop, the start delay, the done action (0 none, 1 disable, 2
    /// destroy), the expected final x and whether OnComplete fires: reversed the object ends back
    /// at 0, and looping never completes.
    /// </summary>
    [Theory]
    [InlineData(false, false, 0f, 0, 10f, true)]
    [InlineData(true, false, 0f, 0, 0f, true)]
    [InlineData(false, true, 0f, 0, 10f, false)]
    [InlineData(false, false, 0.5f, 0, 10f, true)]
    [InlineData(false, false, 0f, 1, 10f, true)]
    [InlineData(false, false, 0f, 2, 10f, true)]
    public void AStatePlaysOnItsCurve(bool reverse, bool loop, float delay, int whenDone, float end, bool completes)
    {
        Runner.Boot("Main");
        GameObject go = Build.Obj("Animated");
        AAAnimation.StatesInfo s = Build.State("Go", new Vector3(10, 0, 0), 1f, true);
        s.Scale = new Vector3(2, 2, 2);
        s.Reverse = reverse;
        s.Loop = loop;
        s.DelayToStart = delay;
        s.DisableWhenDone = whenDone == 1;
        s.DestroyWhenDone = whenDone == 2;
        int started = 0, done = 0;
        s.WhenStart.AddListener(() => started++);
        Build.Anim(go, 0, s).OnComplete += i => done++;
        Runner.Wait(0.1f);
        // After 0.1 s WhenStart has fired unless a start delay holds it back; Min caps the count
        // at 1 for the comparison.
        Assert.Equal(delay > 0 ? 0f : 1f, Mathf.Min(started, 1));
        // At the delay plus 0.5 s the one-second state is about half way: x between 4 and 6 of 10,
        // and scale between 1.4 and 1.6 on its way to 2.
        Runner.Wait(delay + 0.4f);
        Assert.InRange(go.transform.position.x, 4f, 6f);
        Assert.InRange(go.transform.localScale.x, 1.4f, 1.6f);
        Assert.Equal(1, started);
        // This brings the time to the delay plus 1.2 s, past the end of the one-second state.
        Runner.Wait(0.7f);
        Assert.Equal(completes, done > 0);
        if (whenDone == 2)
        {
            // A destroyed object compares equal to null through the engine's overloaded ==
            // operator.
            Assert.True(go == null);
            return;
        }
        Assert.Equal(whenDone != 1, go.activeSelf);
        Assert.Equal(end, go.transform.position.x, 3);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ColoursFadesAndAnimationEventsFollowTheirClocks()
    {
        Runner.Boot("Main");
        GameObject ui = Build.UI("Fades", GameObject.Find("Canvas").transform);
        Image image = Build.Image(ui.transform, "Tinted");
        AAAnimateColor tint = Build.Add<AAAnimateColor>(image.gameObject, c =>
        {
            // A linear curve from black to white, so at 0.5 s of the one-second fade the red
            // channel should be near 0.5.
            c.curve = AnimationCurve.Linear(0, 0, 1, 1);
            c.startColor = Color.black;
            c.endColor = Color.white;
        });
        tint.SetActive(true);
        Text outText = Build.Text(Build.UI("Out", ui.transform).transform, "FadingOut", "x");
        FadeOut fadeOut = Build.Add<FadeOut>(outText.transform.parent.gameObject, f => f.FadeDuartion = 1);
        Text inText = Build.Text(Build.UI("In", ui.transform).transform, "FadingIn", "y");
        FadeIn fadeIn = Build.Add<FadeIn>(inText.transform.parent.gameObject, f =>
        {
            // The fade-in waits 0.5 s and then takes 0.5 s, so its alpha is still 0 at 0.5 s and
            // near 1 at 1.1 s.
            f.DelayTime = f.FadeDuartion = 0.5f;
            f.FadeOut = true;
        });
        string finished = "";
        fadeOut.OnFadeFinish += t => finished += "out:" + t + " ";
        fadeIn.OnFadeFinish += t => finished += "in:" + t + " ";
        Runner.Wait(0.5f);
        Assert.InRange(image.color.r, 0.4f, 0.6f);
        Assert.InRange(outText.color.a, 0.4f, 0.6f);
        Assert.Equal(0f, inText.color.a);
        Runner.Wait(0.6f);
        Assert.Equal(Color.white, image.color);
        Assert.InRange(inText.color.a, 0.9f, 1f);
        // Both fades have finished by 1.1 s; the names are sorted so the order in which they
        // report does not matter.
        Assert.Equal(new[] { "in:FadeIn", "out:FadeOut" }, finished.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).OrderBy(x => x));
        fadeIn.StartFadeOut();
        Runner.Wait(1.6f);
        Assert.True(inText.color.a <= 0);
        // After StartFadeOut the fade-in component reports its finish as FadeOut.
        Assert.EndsWith("in:FadeOut ", finished);
        // Turned off and on, it fades in and out again; with the game paused (time scale 0) too.
        fadeIn.gameObject.SetActive(false);
        fadeIn.gameObject.SetActive(true);
        Runner.Wait(0.6f);
        Assert.InRange(inText.color.a, 0.9f, 1f);
        Runner.Wait(1.6f);
        Assert.True(inText.color.a <= 0);
        Time.timeScale = 0;
        fadeIn.gameObject.SetActive(false);
        fadeIn.gameObject.SetActive(true);
        Runner.Wait(0.6f);
        Assert.InRange(inText.color.a, 0.9f, 1f);
        Time.timeScale = 1;
        // Switching the tint off is expected to put the image straight back to its start colour,
        // black.
        tint.SetActive(false);
        Assert.Equal(Color.black, image.color);

        // Two events are named hit and one miss, so Execute("hit") runs both hit listeners and
        // then reports the name once, giving hithit!hit.
        AnimationEvents events = Build.Add<AnimationEvents>(ui, a => a.Events = new[] { "hit", "miss", "hit" }
            .Select(n => new EventAnimationEvents { Name = n, Events = new UnityEngine.Events.UnityEvent() }).ToList());
        events.Events.ForEach(e => e.Events.AddListener(() => finished += e.Name));
        events.OnExecuteAnimationEvent += p => finished += "!" + p;
        finished = "";
        events.Execute("hit");
        Assert.Equal("hithit!hit", finished);
        Assert.Empty(Errors);
    }

    [Fact]
    public void MoversLightsAndCountersRunInARun()
    {
        StartMission(0);
        EnvironmentGenerator eg = EnvironmentGenerator.Instance;
        Move move = Build.Add<Move>(Build.Obj("Move"), m => m.Speed = 2);
        Move mirror = Build.Add<Move>(Build.Obj("Mirror"), m => m.MirrorMove = true);
        MoveObject left = Build.Add<MoveObject>(Build.Obj("Left", null, 3));
        MoveObjectForward back = Build.Add<MoveObjectForward>(Build.Obj("Back", null, 0, 0, 1), m => m.BypassPause = true);
        back.transform.rotation = Quaternion.Euler(0, 180, 0);
        CameraMove cam = Build.Add<CameraMove>(Build.Obj("CameraMove", null, 1), c =>
        {
            c.txtSpeed = Build.Text(null, "CamSpeed");
            c.txtMeter = Build.Text(null, "CamMeter");
        });
        Light light = Build.Add<Light>(Build.Obj("Flash"));
        Build.Add<LightIntensityAnimation>(light.gameObject, l => { l.Delay = 0.5f; l.Speed = 2; });
        Build.Add<FPSCartoon>(Build.Obj("FPS"));
        GameObject blink = Build.Obj("Blink");
        EnableCounter enabled = Build.Add<EnableCounter>(blink);
        Build.Add<DemoReactivator>(blink, d => d.TimeDelayToReactivate = 0.5f);
        // While paused, Left is expected to stay at x 3, but Back, which bypasses the pause and
        // faces backwards after its 180 degree turn, still moves below z 1.
        eg.Pause = true;
        Runner.Wait(0.1f);
        Assert.Equal(3f, left.transform.position.x);
        Assert.True(back.transform.position.z < 1);
        eg.Pause = false;
        Runner.Wait(0.4f);
        // At speed 2, z 1 is 0.5 s of motion, all the time waited so far, the paused 0.1 s
        // included; Left and Back are expected to be destroyed by now.
        Assert.Equal(1f, move.transform.position.z, 1);
        Assert.Equal(-0.5f, mirror.transform.position.z, 1);
        Assert.True(left == null);
        Assert.True(back == null);
        // The light keeps intensity 1 through its 0.5 s delay and is between 0.1 and 0.9 once it
        // has animated.
        Assert.Equal(1f, light.intensity);
        Assert.Equal(1, enabled.Count);
        Runner.Wait(0.6f);
        Assert.InRange(light.intensity, 0.1f, 0.9f);
        Assert.Equal(3, enabled.Count);
        // After 1.1 s the camera has gone from x 1 to 6.5, and its meter text reads the 5.5
        // covered.
        Assert.Equal(6.5f, cam.transform.position.x, 1);
        Assert.InRange(float.Parse(cam.txtMeter.text), 5.4f, 5.6f);
        cam.SpeedUp();
        Assert.Equal("6", cam.txtSpeed.text);
        // The FPS label is expected to read 60 or 61.
        Assert.Matches("^FPS: 6[01]$", GUI.LastLabel);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheBossShooterThrowsTheKeyThenObstaclesEachPeriodUntilThePause()
    {
        Build.Sealed(100).Save("Mission00");
        Build.Sealed(100).Save("Mission01");
        StartMission(2);
        GameObject key = Build.Obj("BossKey", Prefabs.Root.transform);
        Build.Add<Rigidbody>(key);
        Build.Anim(key, -1, Build.State("Low", Vector3.zero, 0.5f), Build.State("High", Vector3.zero, 0.5f));
        GameObject boss = Build.Obj("Shooter", null, 30);
        // Three launch points hang 2 to the left of the boss, the second also raised 3; the -90
        // degree turn about y points their forward along -x, which matches the negative x
        // velocities asserted below.
        GameObject[] at = { Build.Obj("L1", boss.transform, -2), Build.Obj("L2", boss.transform, -2, 3), Build.Obj("LK", boss.transform, -2) };
        foreach (GameObject l in at) l.transform.rotation = Quaternion.Euler(0, -90, 0);
        BossShooterDozd dozd = Prefabs.Boss.GetComponent<BossShooterDozd>();
        BossShooter shooter = Build.Add<BossShooter>(boss, b =>
        {
            b.ObsLoc1 = b.ObsLoc2 = dozd.ObsLoc1;
            b.Key = b.Item = key;
            b.Location1 = at[0];
            b.Location2 = at[1];
            b.LocationKey = at[2];
            b.Preiod = 0.5f;
            b.createKey = b.Active = true;
        });
        // Thrown objects are clones found by the name suffix (Clone) among the active rigidbodies.
        Rigidbody[] Thrown(string name) { return Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == name + "(Clone)").ToArray(); }
        Assert.True(WaitFor(() => Thrown("BossKey").Length == 1, 1));
        Runner.Wait(0.45f);
        Assert.InRange(Thrown("BossKey")[0].velocity.x, -8.5f, -7.5f);
        Assert.True(WaitFor(() => Thrown("Thrown").Length == 1, 1));
        Runner.Wait(0.45f);
        Assert.True(Thrown("Thrown")[0].velocity.x <= -7.9f);
        // After the pause the shooter turns itself off, and even 0.6 s, more than one 0.5 s
        // period, adds no second key or obstacle.
        EnvironmentGenerator.Instance.Pause = true;
        Runner.Wait(0.6f);
        Assert.False(shooter.Active);
        Assert.Single(Thrown("BossKey"));
        Assert.Single(Thrown("Thrown"));
        Assert.Empty(Errors);
    }
}
