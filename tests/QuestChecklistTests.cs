/*
 * Checks the quest checklist end to end through Scene, driving it with the same commands the
 * console loop accepts. xUnit builds a new class instance for each test, so every test starts from
 * a fresh Scene loaded from the eight-row sheet below. Most tests run commands and then compare
 * the manager's shown text with an expected string. The clipboard is static and is shared between
 * tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestChecklistTests
{
    /// <summary>
    /// The rows cover all four classes, the non-numeric quantity "many", the names Level Key and
    /// Reach Level 5, and Gamma, which has only a Requirement.
    /// </summary>
    const string Sheet =
        "Quest,Item,Quantity,Class\n" +
        "Alpha,Bolt,3,Item\n" +
        "Alpha,Ferry Pass,1,Trader\n" +
        "Alpha,Engine,2,Module\n" +
        "Alpha,Reach Level 5,1,Requirement\n" +
        "Beta,Bolt,4,Item\n" +
        "Beta,Gear,many,Item\n" +
        "Beta,Level Key,1,Item\n" +
        "Gamma,Old Map,1,Requirement\n";

    const string Alpha = "Alpha\n \t -Bolt - 3\n \t -Ferry Pass - 1\n \t -Engine - 2\n";
    const string Beta = "Beta\n \t -Bolt - 4\n \t -Gear - many\n \t -Level Key - 1\n";
    /// <summary>
    /// Bolt sums 3 + 4 = 7, and Gear's "many" counts as 0. Lines are sorted by name. Old Map
    /// appears here though Gamma is absent from the by-quest view.
    /// </summary>
    const string Totals = "Bolt - 7\nEngine - 2\nFerry Pass - 1\nGear - 0\nOld Map - 1\n";

    Scene scene = new Scene(Sheet);

    string Shown()
    {
        return scene.Manager.right2.text;
    }

    [Fact]
    public void LoadsTheSheetWithTheHeaderAsRowZero()
    {
        ImportExcel.RequiredItem header = scene.Sheet.RequiredItems[0];
        // The header is row 0, Alpha fills rows 1 to 4 and Beta's Bolt is row 5, so Gear is row 6.
        // The header plus eight rows gives a tableSize of 9.
        ImportExcel.RequiredItem gear = scene.Sheet.RequiredItems[6];

        Assert.Equal(9, scene.Sheet.tableSize);
        Assert.Equal(new object[] { 0, "Quest", "Item", "Quantity", "Class" }, new object[] { header.SKU, header.Quest, header.ItemName, header.ItemQuantity, header.ItemClass });
        Assert.Equal(new object[] { 6, "Beta", "Gear", "many", "Item" }, new object[] { gear.SKU, gear.Quest, gear.ItemName, gear.ItemQuantity, gear.ItemClass });
    }

    [Fact]
    public void MakesOneStackedToggleAQuestWithoutTheHeader()
    {
        Transform[] toggles = scene.Manager.parentQuestScroller.transform.Cast<Transform>().ToArray();

        Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, toggles.Select(t => t.name));
        Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, toggles.Select(t => t.gameObject.GetComponentInChildren<Text>().text));
        // Each toggle sits 24 below the previous one, starting at 384.
        Assert.Equal(new[] { 384f, 360f, 336f }, toggles.Select(t => t.position.y));
        Assert.Equal(50, scene.Manager.parentQuestScroller.GetComponent<RectTransform>().sizeDelta.y);
    }

    [Fact]
    public void ListsByQuestWithoutRequirementsOrEmptyQuests()
    {
        Assert.Equal(Alpha + Beta, Shown());
        // Header and three quests, then six item lines, each counted once.
        Assert.Equal((4 + 6) * 14, scene.Manager.right2H);
    }

    [Fact]
    public void MarksAQuestDoneAndUndoneByItsToggle()
    {
        // Marking Alpha done drops it from both views. The totals then keep only Beta's 4 Bolts.
        scene.Run("toggle Alpha");
        Assert.Equal(Beta, Shown());
        scene.Run("Grouped");
        Assert.Equal("Bolt - 4\nGear - 0\nOld Map - 1\n", Shown());

        scene.Run("toggle Alpha");
        // The view is still the totals here. Only the second Grouped switches back to the list by
        // quest.
        Assert.Equal(Totals, Shown());
        scene.Run("Grouped");
        Assert.Equal(Alpha + Beta, Shown());
    }

    [Fact]
    public void TotalsSumOpenQuestsSortedWithoutLevelNames()
    {
        scene.Run("Grouped");

        Assert.Equal(Totals, Shown());
        Assert.Equal(5 * 14, scene.Manager.right2.rectTransform.sizeDelta.y);
    }

    [Theory]
    [InlineData("NoItems", "Alpha\n \t -Ferry Pass - 1\n \t -Engine - 2\n", "Engine - 2\nFerry Pass - 1\n")]
    [InlineData("NoTraders", "Alpha\n \t -Bolt - 3\n \t -Engine - 2\n" + Beta, "Bolt - 7\nEngine - 2\nGear - 0\nOld Map - 1\n")]
    [InlineData("NoModules", "Alpha\n \t -Bolt - 3\n \t -Ferry Pass - 1\n" + Beta, "Bolt - 7\nFerry Pass - 1\nGear - 0\nOld Map - 1\n")]
    public void FiltersApplyToBothViewsAndTurnOff(string filter, string byQuest, string totals)
    {
        // Running the same filter again turns it off. The final check reads the totals because the
        // view stays grouped.
        scene.Run(filter);
        Assert.Equal(byQuest, Shown());
        scene.Run("Grouped");
        Assert.Equal(totals, Shown());

        scene.Run(filter);
        Assert.Equal(Totals, Shown());
    }

    [Fact]
    public void SearchesItemAndQuestNamesInAnyCase()
    {
        // The search ignores case and also matches quest names: "beta" keeps all of Beta's items.
        scene.Run("search bOLT");
        Assert.Equal("Alpha\n \t -Bolt - 3\nBeta\n \t -Bolt - 4\n", Shown());

        scene.Run("search beta");
        Assert.Equal(Beta, Shown());
    }

    [Fact]
    public void CopiesTheShownViewToTheClipboard()
    {
        // Copy takes whichever view is shown at the time.
        scene.Run("copy");
        Assert.Equal(Alpha + Beta, GUIUtility.systemCopyBuffer);

        scene.Run("Grouped");
        scene.Run("copy");
        Assert.Equal(Totals, GUIUtility.systemCopyBuffer);
    }
}
