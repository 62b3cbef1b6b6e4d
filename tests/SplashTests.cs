// The splash fades in after its delay, then the menu loads while the progress bar rises.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SplashTests : GameTest
{
    /// <summary>
    /// First throws when no component of type T carries the name, so a renamed object fails at
    /// lookup instead of at a later assertion.
    /// </summary>
    static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);

    [Fact]
    public void TheSplashFadesInThenTheMenuLoadsAsTheBarRises()
    {
        Runner.Boot();
        Text title = Find<Text>("Title");
        RawImage image = Find<RawImage>("SplashImage");
        Scrollbar bar = Object.FindObjectOfType<Scrollbar>();
        Runner.Wait(0.4f);
        // After the first wait of 0.4 the title is still fully transparent, so the fade has not
        // begun yet.
        Assert.Equal(0f, title.color.a);
        Assert.Contains(image.texture.name, new[] { "Splash0", "Splash1", "Splash2" });
        Runner.Wait(0.6f);
        Assert.InRange(title.color.a, 0.3f, 0.7f);
        Assert.Equal(title.color.a, image.color.a);
        List<float> sizes = new List<float>();
        float shown = 0;
        // One bar sample per frame until the scene leaves Intro; the cap of 120 samples ends the
        // loop if loading stalls.
        while (Engine.ActiveScene == "Intro" && sizes.Count < 120)
        {
            sizes.Add(bar.size);
            shown = title.color.a;
            Engine.Step(Runner.Frame);
        }
        Assert.Equal("Start", Engine.ActiveScene);
        Assert.True(shown > 0.95f);
        Assert.Contains(0.6f, sizes);
        // The samples must equal their sorted copy, so the bar never moves back between frames.
        Assert.Equal(sizes.OrderBy(s => s), sizes);
        Assert.Empty(Errors);
    }
}
