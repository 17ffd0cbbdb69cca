// The engine's part: builds the quest checklist scene in code, as the editor would have saved it,
// plays it, and fires the scene's controls from commands on standard input.
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the sheet component and the text manager that the command loop and the tests read. The
/// constructor sets every field these scripts use, then calls each Awake before any Start, as the
/// engine would.
/// </summary>
public class Scene
{
    public ImportExcel Sheet;
    public TextManager Manager;

    public Scene(string sheetText)
    {
        // The sheet text is wrapped in a TextAsset and assigned before Awake runs, so the
        // component has its file when it loads.
        Sheet = new GameObject("Import Excel").AddComponent<ImportExcel>();
        Sheet.ExcelFile = new TextAsset(sheetText);

        Manager = new GameObject("Text Manager").AddComponent<TextManager>();
        // The manager is given this same sheet component rather than a copy of its data.
        Manager.RItems = Sheet;
        Manager.right2 = new GameObject("Right2").AddComponent<TextMeshProUGUI>();
        // The tests expect text heights in multiples of this size: five total lines give 5 * 14 =
        // 70.
        Manager.right2.fontSize = 14;
        Manager.parentQuestScroller = new GameObject("Quest Scroller");
        Manager.searchBar = new GameObject("Search Bar").AddComponent<TMP_InputField>();
        Manager.search = "";

        // The toggle prefab gets a 20 by 20 Background image and a Label text as children. It is
        // never parented to the quest scroller, so it is not counted among the quest toggles.
        GameObject toggle = new GameObject("Quest Toggle");
        toggle.AddComponent<Toggle>();
        toggle.AddComponent<QuestManager>();
        GameObject background = new GameObject("Background");
        background.AddComponent<Image>();
        background.GetComponent<RectTransform>().sizeDelta = new Vector2(20, 20);
        background.transform.parent = toggle.transform;
        GameObject label = new GameObject("Label");
        label.AddComponent<Text>();
        label.transform.parent = toggle.transform;
        Manager.questTogglePrefab = toggle;

        Component[] scripts = { Sheet, Manager };
        foreach (Component script in scripts)
        {
            script.SendMessage("Awake", null);
        }
        foreach (Component script in scripts)
        {
            script.SendMessage("Start", null);
        }
        // The engine starts objects made during Start before the next frame.
        foreach (Transform questToggle in Manager.parentQuestScroller.transform)
        {
            // SendMessage on a Transform reaches every component of that toggle's object that has
            // a Start method.
            questToggle.SendMessage("Start", null);
        }
        // One Update runs, as the first frame would, before anything reads right2.
        Manager.SendMessage("Update", null);
    }

    /// <summary>
    /// Fires what the command's control fires, runs a frame, and returns what is shown.
    /// </summary>
    public string Run(string command)
    {
        // The first word picks the action and the trimmed rest is its argument. For example,
        // "toggle Alpha" gives "toggle" and "Alpha". An empty line gives an empty word, which
        // reaches FilterList("").
        string word = command.Split(' ')[0];
        string rest = command.Substring(word.Length).Trim();
        string shown = "";
        switch (word)
        {
            case "search":
                // FilterList is only passed the word Search, so the query travels in the bar's
                // text, which has to be set first.
                Manager.searchBar.text = rest;
                Manager.FilterList("Search");
                break;
            case "toggle":
                Toggle toggle = FindToggle(rest);
                // An unknown quest returns at once, without running an Update.
                if (toggle == null)
                    return "no quest named " + rest;
                // Flipping isOn fires onValueChanged, as a click would.
                toggle.isOn = !toggle.isOn;
                break;
            case "copy":
                Manager.ToClippy();
                // The clipboard text is put ahead of the view, so both appear in one result.
                shown = "clipboard:\n" + GUIUtility.systemCopyBuffer + "\n";
                break;
            default:
                // Any other word, such as Grouped or NoItems, goes straight to FilterList as a
                // filter name.
                Manager.FilterList(word);
                break;
        }
        Manager.SendMessage("Update", null);
        return shown + Manager.right2.text + "\nheights: text " + Manager.right2.rectTransform.sizeDelta.y
            + ", quest scroller " + Manager.parentQuestScroller.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// <summary>
    /// Matches child objects of the scroller by exact, case-sensitive name. It returns the first
    /// match, or null when none matches.
    /// </summary>
    Toggle FindToggle(string quest)
    {
        foreach (Transform questToggle in Manager.parentQuestScroller.transform)
        {
            if (questToggle.name == quest)
                return questToggle.GetComponent<Toggle>();
        }
        return null;
    }

    public static void Main(string[] args)
    {
        // Without an argument, quests.csv beside the program is read.
        string path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "quests.csv");
        Scene scene = new Scene(File.ReadAllText(path));
        Console.WriteLine(scene.Manager.right2.text);
        foreach (Transform questToggle in scene.Manager.parentQuestScroller.transform)
        {
            Console.WriteLine("toggle " + questToggle.name + " | label " + questToggle.gameObject.GetComponentInChildren<Text>().text + " | y " + questToggle.position.y);
        }
        string command;
        // Commands are read until standard input ends, when ReadLine gives null.
        while ((command = Console.ReadLine()) != null)
        {
            Console.WriteLine(scene.Run(command));
        }
    }
}
