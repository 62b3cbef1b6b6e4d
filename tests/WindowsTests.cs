// The window stack of SceneAndWindowController, its Escape/Back events, and MSGBox.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WindowsTests : GameTest
{
    /// <summary>
    /// Each OnEscape event as type:name:root, in firing order; filled by the handler Menu adds.
    /// </summary>
    readonly List<string> events = new List<string>();
    SceneAndWindowController swc;

    void Menu()
    {
        ToMenu();
        swc = SceneAndWindowController.Instance;
        // Every test calls Menu first: it reaches the menu, caches the controller and starts
        // recording escape events.
        swc.OnEscape += (type, name, root) => events.Add(type + ":" + name + ":" + root);
    }

    /// <summary>
    /// Root names of the active inner windows in list order, comma-joined; empty when nothing is
    /// open.
    /// </summary>
    string Open() => string.Join(",", swc.InnerWindow.Where(w => w.Window.activeSelf).Select(w => w.RootName));

    [Fact]
    public void EscapeClosesTheTopWindowThenShowsTheRootWindowOrLoadsTheBackScene()
    {
        Menu();
        Assert.True(Runner.Click("BtnCoinShop"));
        Assert.True(Runner.Click("BtnGem2Coin3"));
        Assert.Equal("LowGem", Open());
        Runner.Key(KeyCode.Escape);
        Assert.Equal("Coin", Open());
        Assert.True(Runner.Click("BtnCloseCoin"));
        Assert.Equal("", Open());
        Runner.Key(KeyCode.Escape);
        Assert.Equal("Exit", Open());
        // The first Escape, the close button and the second Escape give one event each: an inner
        // window, then the root window, then the scene level, which opens Exit.
        Assert.Equal(new[] { "Inner:LowGem:False", "Root:Coin:True", "Scene::False" }, events);
        Assert.True(Runner.Click("BtnStay"));
        Assert.Equal("", Open());
        Assert.True(Runner.Click("BtnStart"));
        Runner.Wait(0.2f);
        Assert.Equal("Main", Engine.ActiveScene);
        Runner.Key(KeyCode.Escape);
        Assert.Equal("Start", Engine.ActiveScene);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheKeptFirstWindowStaysOpen()
    {
        Menu();
        // With the first window kept, Back and HideAllInnerWindow stop at Characters.
        swc.KeppFirstInnerWindow = true;
        swc.Show("Characters");
        swc.Show("LowCoin");
        swc.Show("Coin");
        swc.Back();
        Assert.Equal("LowCoin", Open());
        swc.HideAllInnerWindow();
        Assert.Equal("Characters", Open());
        swc.Back();
        swc.BackWithoutEvent();
        Assert.Equal("Characters", swc.ActiveWindow());
        // HideAllInnerWindow fired nothing: both events come from the two Back calls, the second
        // firing Root yet leaving Characters open.
        Assert.Equal(new[] { "Inner:Coin:False", "Root:Characters:True" }, events);
        swc.KeppFirstInnerWindow = false;
        swc.HideAllInnerWindow();
        // With the flag cleared, Characters closes too and nothing remains active.
        Assert.Equal("", Open() + swc.ActiveWindow());
    }

    [Fact]
    public void ShowingAnOpenOrUnknownWindowDoesNotStackIt()
    {
        Menu();
        swc.Show("Coin");
        swc.Show("coin");
        swc.Show("Nowhere");
        // Re-showing Coin, a lower-cased name and an unknown name together log one error and stack
        // nothing.
        Assert.Single(Errors);
        Assert.Equal("Coin", Open());
        swc.Show(swc.InnerWindow.FindIndex(w => w.RootName == "Gem"));
        swc.Show(swc.InnerWindow.FindIndex(w => w.RootName == "Gem"));
        // Showing Gem by index twice stacks it once, so a single BackWithoutEvent returns to Coin.
        Assert.Equal("Gem", Open());
        swc.BackWithoutEvent();
        Assert.Equal("Coin", Open());
        swc.Back();
        Assert.Equal("", Open());
        Assert.Equal(new[] { "Root:Coin:True" }, events);
        swc.Show("Coin");
        swc.Show("Gem");
        swc.HideActiveWindow();
        Assert.Equal("", Open());
        // HideActiveWindow drops Gem without showing Coin again: nothing is open, yet Coin is
        // reported as active.
        Assert.Equal("Coin", swc.ActiveWindow());
        // Showing a window lower on the stack moves it to the top.
        swc.Show("Gem");
        swc.Show("Coin");
        swc.Back();
        Assert.Equal("Gem", Open());
        swc.Back();
        Assert.Equal("", Open() + swc.ActiveWindow());
    }

    [Fact]
    public void AMessageShowsWithAnOptionalActionButton()
    {
        Menu();
        swc.AddInnerWindow("msgbox", new GameObject("Other"));
        bool done = false;
        MSGBox.Instance.Show("سلام");
        MSGBox.Instance.ShowButton("تایید");
        MSGBox.Instance.SetAction(() => done = true);
        Assert.Equal("MSGBox", Open());
        // The shown text is the faConvert form of the message, not the raw string.
        Assert.Equal("سلام".faConvert(), MSGBox.Instance.txtShow.text);
        Assert.True(Runner.Click("BtnAction"));
        Assert.True(done);
        MSGBox.Instance.Hide();
        Assert.Equal("", Open());
        MSGBox.Instance.Show("بدون دکمه", true);
        // With true the action button stays hidden, and Escape leaves the message open.
        Assert.False(MSGBox.Instance.btnAction.gameObject.activeSelf);
        Runner.Key(KeyCode.Escape);
        Assert.Equal("MSGBox", Open());
        MSGBox.Instance.Hide(0.5f);
        // The delayed Hide closes the message only after its 0.5 has passed, which the wait of 0.6
        // covers.
        Runner.Wait(0.6f);
        Assert.Equal("", Open());
    }
}
