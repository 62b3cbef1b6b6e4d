/*
 * Drives GridView directly: Grid builds a records window in the menu's canvas with a fixed content
 * size and fixed colours. The tests add rows through the AddRow overloads, then read each row's
 * position, colour, parent and buttons. Rows are expected 50 units apart, going down from the top
 * of the content, and coloured by position unless highlighted. Other checks cover the fetch button
 * against MaximumRecords, ClearGrid, and the message panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// No scene of the game holds a GridView, so each test builds a records window in the menu's canvas
// from the host's builders, with the fetch button as the content's first child under the rows.
public class RecordsGridTests : GameTest
{
    static readonly Color Odd = Color.white, Even = Color.gray, High = Color.yellow;

    GridView Grid(int maximum)
    {
        ToMenu();
        GameObject window = Build.UI("Records", GameObject.Find("Canvas").transform);
        GameObject content = Build.UI("Content", window.transform);
        // The content starts 100 high, the value the height checks after clearing compare against.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 100);
        Button fetch = Build.Button(content.transform, "BtnFetchRecords");
        // The message panel is made with the false flag; ShowMessage and HideMessage switch it on
        // and off.
        GameObject message = Build.UI("GridMessagePanel", window.transform, false);
        GridView grid = Build.Add<GridView>(window, g =>
        {
            g.FetchRecordsButton = fetch;
            g.MaximumRecords = maximum;
            g.RowTemplate = Prefabs.RecordRow;
            g.ScrollContent = content;
            g.OddRow = Odd;
            g.EvenRow = Even;
            g.HighLight = High;
            g.MessagePanel = message;
            g.txtMessage = Build.Text(message.transform, "GridMessage");
        });
        Runner.Wait(0.1f);
        return grid;
    }

    static float Height(GridView g) { return g.ScrollContent.GetComponent<RectTransform>().sizeDelta.y; }

    static void AssertRow(rowControl row, int index, Color color)
    {
        // Row i sits at y = -50·i, so the fourth row (index 3) is at -150.
        Assert.Equal(-50f * index, row.transform.localPosition.y);
        Assert.Equal(color, row.GetComponent<Image>().color);
    }

    [Fact]
    public void RowsStackFromTheTopInAlternatingOrHighlightColours()
    {
        GridView grid = Grid(10);
        Assert.Equal(Fa.faConvert("دریافت اطلاعات"), grid.FetchCaption.text);
        rowControl[] rows =
        {
            grid.AddRow(false, "1", "Ali", "900"), grid.AddRow(true, "2", "Reza", "800"),
            grid.AddRow(false, "3", "Sara", "700"), grid.AddRow(false, "4", "Mina", "600")
        };
        // Unhighlighted rows alternate starting from Odd at index 0, so index 2 is Odd again and
        // index 3 is Even; the highlighted row at index 1 takes High instead.
        Color[] colors = { Odd, High, Odd, Even };
        for (int i = 0; i < rows.Length; i++)
        {
            AssertRow(rows[i], i, colors[i]);
            Assert.Same(grid.ScrollContent.transform, rows[i].transform.parent);
            // Plain rows hide their first button.
            Assert.False(rows[i].buttons[0].gameObject.activeSelf);
        }
        Assert.Equal(new[] { "2", "Reza", "800" }, rows[1].Texts.Select(t => t.text));
        // Four rows with the fetch button still showing make the content 300 high.
        Assert.Equal(300f, Height(grid));
        Assert.True(grid.FetchRecordsButton.gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ImageRowsAreHighlightedAndActionRowsRunTheirActions()
    {
        GridView grid = Grid(10);
        Texture avatar = Build.Texture("Player");
        int clicked = 0;
        rowControl image = grid.AddRow(avatar, "1", "Ali");
        rowControl action = grid.AddRow(() => clicked += 1, "2", "Reza");
        rowControl both = grid.AddRow(new System.Action[] { () => clicked += 10 }, avatar, "3", "Sara");
        // A row with an image is highlighted without any flag, while the action-only and mixed
        // rows take the colours of indexes 1 and 2.
        AssertRow(image, 0, High);
        AssertRow(action, 1, Even);
        AssertRow(both, 2, Odd);
        Assert.Same(avatar, image.Images[0].texture);
        Assert.Same(avatar, both.Images[0].texture);
        action.buttons[0].onClick.Invoke();
        both.buttons[0].onClick.Invoke();
        // The action row adds 1 and the mixed row adds 10, so a total of 11 shows that each button
        // ran its own action exactly once.
        Assert.Equal(11, clicked);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheFetchButtonHidesAtTheMaximumAndClearingStartsAgain()
    {
        GridView grid = Grid(2);
        grid.AddRow(false, "1");
        Assert.True(grid.FetchRecordsButton.gameObject.activeSelf);
        grid.AddRow(false, "2");
        // With MaximumRecords at 2, the second row hides the fetch button, and the content is 100
        // high.
        Assert.False(grid.FetchRecordsButton.gameObject.activeSelf);
        Assert.Equal(100f, Height(grid));

        grid.ClearGrid();
        // After ClearGrid and a few frames, only the fetch button remains in the content and is
        // shown again. The height is back at 100, and the next row starts at index 0 with the
        // count at 1.
        Runner.Wait(0.1f);
        Assert.True(grid.FetchRecordsButton.gameObject.activeSelf);
        Assert.Equal(1, grid.ScrollContent.transform.childCount);
        Assert.Equal(100f, Height(grid));
        AssertRow(grid.AddRow(false, "1"), 0, Odd);
        Assert.Equal(1, grid.CountRecords);

        grid.ShowMessage("رکوردی نیست");
        Assert.True(grid.MessagePanel.activeSelf);
        Assert.Equal(Fa.faConvert("رکوردی نیست"), grid.txtMessage.text);
        grid.HideMessage();
        Assert.False(grid.MessagePanel.activeSelf);
        Assert.Empty(Errors);
    }
}
