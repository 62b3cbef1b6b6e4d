// The mission map: missions open in turn, a chosen mission shows its goal and is remembered,
// the list scrolls to it, and Play or the endless mode load the run.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionMapTests : GameTest
{
    static ML Map() => Object.FindObjectOfType<ML>();

    /// <summary>
    /// Each '1' in completed marks the mission at that index as done, saving a sealed 100 under a
    /// two-digit key. So "1011" saves Mission00, Mission02 and Mission03, and the map scene is then
    /// booted to read them.
    /// </summary>
    static void Map(string completed)
    {
        for (int i = 0; i < completed.Length; i++)
            if (completed[i] == '1') Build.Sealed(100).Save("Mission" + i.ToString("00"));
        Runner.Boot("Main");
        Runner.Wait(0.1f);
    }

    [Fact]
    public void ACompletedMissionOpensTheNextWhoseGoalIsShownRememberedAndPlayed()
    {
        Map("");
        // With nothing done, only mission 0 is open, showing its distance goal with 150 in it, and
        // Mission01 can't be clicked.
        Assert.Equal("به 150 متر برسید".faConvert(), Map().txtDistance.text);
        Assert.False(Runner.Click("Mission01"));
        Map("1");
        // Once mission 0 is done, mission 1 can be chosen; it shows the coin-goal panel with a
        // count of 5 and a time of 60 seconds, and the distance panel is hidden.
        Assert.True(Runner.Click("Mission01"));
        Assert.True(Map().ParentGetCoin.activeSelf);
        Assert.False(Map().ParentDistance.activeSelf);
        Assert.Equal("5", Map().txtCountCoin.text);
        Assert.Equal("60\"", Map().txtTotalTime.text);
        // Booting the map again keeps mission 1 chosen and scrolls the list to (-120, -40).
        Map("1");
        Assert.True(Map().MapsProprties[1].MissionObject.isOn);
        Assert.Equal(new Vector2(-120, -40), Map().Scroll.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(Runner.Click("BtnPlay"));
        Assert.True(WaitFor(() => gp.Instance != null, 2));
        Assert.Equal(1, (int)initGame.selectedMission);
        Assert.Equal(GameType.GetCoin, gp.Instance.GT);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AMissionOpensOnceTheOneBeforeIsComplete()
    {
        Map("1011");
        // A mission is interactable when it is mission 0 or the one before it is done. For "1011"
        // that gives 1, 1, 0, 1, 1 for missions 0 to 4 and 0 for the other 36 of the 41. Mission 2
        // still gets the done sprite even though it is locked.
        Assert.Equal("11011" + new string('0', 36), string.Concat(Map().MapsProprties.Select(m => m.MissionObject.interactable ? "1" : "0")));
        Assert.Equal("MissionOpen,MissionDone,MissionDone,MissionOpen", string.Join(",", Map().MapsProprties.Skip(1).Take(4).Select(m => m.MissionObject.GetComponent<Image>().sprite.name)));
    }

    [Fact]
    public void OneMissionToggleIsOnTheChosenOne()
    {
        Map("1");
        Assert.True(Runner.Click("Mission01"));
        // A second click on the chosen toggle leaves it on rather than turning it off.
        Assert.True(Runner.Click("Mission01"));
        Assert.Equal("01", string.Concat(Map().MapsProprties.Take(2).Select(m => m.MissionObject.isOn ? "1" : "0")));
        Assert.Equal(1, (int)Map().selectedMission);
    }

    [Fact]
    public void FinishingTheFourthMissionLeavesTheMapWorking()
    {
        Map("111");
        StartMission(3);
        // Setting the distance to 399 is expected to finish mission 3 within a second of frames.
        // Back on the map, mission 4 is chosen and shows a coin goal.
        EnvironmentGenerator.Instance.Meters = 399;
        Assert.True(WaitFor(() => SceneAndWindowController.Instance.ActiveWindow() == "GameFinish", 1));
        Assert.True(Runner.Click("BtnHomeFinish"));
        Assert.True(WaitFor(() => Engine.ActiveScene == "Main", 1));
        Runner.Wait(0.1f);
        Assert.True(Map().MapsProprties[4].MissionObject.isOn);
        Assert.True(Map().ParentGetCoin.activeSelf);
        Assert.True(Runner.Click("BtnEndless"));
        Assert.True(WaitFor(() => gp.Instance != null, 2));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AnItemMissionShowsItsKeysAndTheEndlessModeRunsWithoutAMission()
    {
        Map("11");
        Assert.True(Runner.Click("Mission02"));
        Assert.True(Map().ParentGetItem.activeSelf);
        Assert.Equal("2", Map().txtCountKey.text);
        Assert.Equal("Treasure", Map().imgItem.sprite.name);
        Assert.True(Runner.Click("BtnEndless"));
        Assert.True(WaitFor(() => gp.Instance != null, 2));
        // The endless mode clears the chosen mission to -1.
        Assert.Equal(-1, (int)initGame.selectedMission);
        Assert.Equal(GameType.Endless, gp.Instance.GT);
    }
}
