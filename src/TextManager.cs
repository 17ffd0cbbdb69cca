/*
 * Shows the required items from the rows ImportExcel loaded, either grouped under each quest or
 * merged into one sorted list of totals per item name. Start collects distinct quest names,
 * creates a toggle per quest and renders once; FilterList, QuestMan and ToClippy re-render after
 * changing filter flags, the search text or a quest's completion. Each render sets right2H, which
 * Update applies to the text height every frame, alongside the quest scroller height derived from
 * PQSHeight.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    public Text left;
    public Text right;
    public ImportExcel RItems;
    public TextMeshProUGUI right2;
    public float right2H;
    public string search;
    public GameObject parentQuestScroller;
    public GameObject questTogglePrefab;
    public float PQSHeight;
    public TMP_InputField searchBar;
    public bool filterNoItems;
    public bool filterNoTraders;
    public bool filterNoModules;
    public bool byModules = true;

    /// <summary>
    /// Filled together with UniqueQuestObjs in the same order, so index i of one matches index i of
    /// the other.
    /// </summary>
    string[] Uniques;
    int iRowCount;
    List<cMaterial> cMat = new List<cMaterial>();
    public List<UniqueQuest> UniqueQuestObjs = new List<UniqueQuest>();


    [System.Serializable]
    public class cMaterial : System.IComparable<cMaterial>
    {
        public string mName;
        public int mQuantity;
        public string mClass;

        public cMaterial(string N, int Q, string C)
        {
            mName = N;
            mQuantity = Q;
            mClass = C;
        }

        /// <summary>
        /// Ordering by name alone lets cMat.Sort list the merged totals alphabetically.
        /// </summary>
        public int CompareTo(cMaterial x)
        {
            return mName.CompareTo(x.mName);
        }
    }


    void Start()
    {
        // Quests must be collected first, since genQuestToggles reads UniqueQuestObjs and
        // PQSHeight.
        Uniques = UniqueQuests(RItems);
        genQuestToggles();
        filterNoItems = false;
        filterNoTraders = false;
        filterNoModules = false;
        byModules = true;
        // "Start" matches no case in FilterList, so this only renders the initial grouped view.
        FilterList("Start");

    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame so the height computed by the latest render takes effect.
        right2.rectTransform.sizeDelta = new Vector2(right2.rectTransform.sizeDelta.x, right2H);
        // The scroller is sized to half of PQSHeight, e.g. 40 quests give 1000, then 500.
        parentQuestScroller.GetComponent<RectTransform>().sizeDelta = new Vector2(parentQuestScroller.GetComponent<RectTransform>().sizeDelta.x, PQSHeight/2);


    }

    /// <summary>
    /// Keeps first-seen order and drops repeated quest names; each new name also gets a UniqueQuest
    /// that starts not complete.
    /// </summary>
    string[] UniqueQuests(ImportExcel RI)
    {
        List<string> UQMat = new List<string>();
        for (int i = 0; i < RI.RequiredItems.Count; i++)
        {

            if (!UQMat.Contains(RI.RequiredItems[i].Quest))
            {
                UQMat.Add(RI.RequiredItems[i].Quest);
                UniqueQuestObjs.Add(new UniqueQuest(RI.RequiredItems[i].Quest));

            }
        }
        PQSHeight = UniqueQuestObjs.Count * 25;
        return UQMat.ToArray();
    }

    /// <summary>
    /// Returns the quest name followed by one indented line per matching item, so a result the same
    /// length as Q means nothing matched.
    /// </summary>
    string ItemsForQuest(ImportExcel RI, string Q)
    {
        string ItemsForQuest = Q;

        for (int i = 0; i < RI.RequiredItems.Count; i++)
        {
            // Rows whose class contains "Requirement" never appear in this view.
            if (RI.RequiredItems[i].Quest == Q
                & !RI.RequiredItems[i].ItemClass.Contains("Requirement"))
            {
                if (!filterNoTraders || !RI.RequiredItems[i].ItemClass.Contains("Trader"))
                {
                    if (!filterNoModules || !RI.RequiredItems[i].ItemClass.Contains("Module"))
                    {
                        // With filterNoItems set, only rows whose class contains "Trader" or
                        // "Module" pass.
                        if (!filterNoItems || RI.RequiredItems[i].ItemClass.Contains("Trader") || RI.RequiredItems[i].ItemClass.Contains("Module"))
                        {
                            // Case-insensitive match on item name or quest name; an empty search
                            // matches every row.
                            if (RI.RequiredItems[i].ItemName.ToUpper().Contains(search.ToUpper())
                            || RI.RequiredItems[i].Quest.ToUpper().Contains(search.ToUpper()))
                            {
                                {
                                    ItemsForQuest += "\n \t -" + RI.RequiredItems[i].ItemName + " - " + RI.RequiredItems[i].ItemQuantity;
                                    iRowCount++;
                                }
                            }
                        }
                    }
                }
            }
        }

        return ItemsForQuest;
    }

    string TextOutput(ImportExcel RI, TextMeshProUGUI Txt)
    {
        // Starts at one line per quest and grows by one for each item line ItemsForQuest adds.
        iRowCount = Uniques.Length;
        string ss = "";
        Debug.Log("this");
        // Both loops start at index 1, so the first quest name is not listed.
        for (int i = 1; i < Uniques.Length; i++)
        {
            for (int d = 1; d < Uniques.Length; d++)
            {

                // Names in Uniques are distinct and share order with UniqueQuestObjs, so this
                // holds only when d equals i and each quest is checked once.
                if (UniqueQuestObjs[d].findQuest(Uniques[i])
                    && !UniqueQuestObjs[d].isQuestComplete())
                {
                    Debug.Log("2." + UniqueQuestObjs[d].QuestComplete.ToString());
                    // Builds the quest text once, so each shown item line adds to iRowCount once.
                    string questItems = ItemsForQuest(RI, Uniques[i]);
                    // Skips quests that gained no item lines after filtering.
                    if (questItems.Length != Uniques[i].Length)
                    {
                        ss += questItems + "\n";
                    }
                }
            }
        }

        // Height is lines times font size, e.g. 30 lines at size 20 give 600, and the text is
        // moved down by the same amount.
        right2H = iRowCount * Txt.fontSize;
        right2.rectTransform.position = new Vector3(right2.rectTransform.position.x, -right2H, 0);
        return ss;
    }

    /// <summary>
    /// Merges rows of incomplete quests into one total per item name, using the same trader,
    /// module, item and search filters as ItemsForQuest but without the Requirement exclusion.
    /// </summary>
    string matList(ImportExcel RI, TextMeshProUGUI Txt)
    {
        cMat.Clear();
        string ss = "";
        bool f = false;
        // Starts at index 1, so the first row is not counted.
        for (int i = 1; i < RI.RequiredItems.Count; i++)
        {
            if (!isQuestcompleted(RI.RequiredItems[i].Quest))
            {
                if (!filterNoTraders || !RI.RequiredItems[i].ItemClass.Contains("Trader"))
                {
                    if (!filterNoModules || !RI.RequiredItems[i].ItemClass.Contains("Module"))
                    {
                        if (!filterNoItems || RI.RequiredItems[i].ItemClass.Contains("Trader") || RI.RequiredItems[i].ItemClass.Contains("Module"))
                        {
                            if (RI.RequiredItems[i].ItemName.ToUpper().Contains(search.ToUpper())
        || RI.RequiredItems[i].Quest.ToUpper().Contains(search.ToUpper()))
                            {
                                f = false;
                                int j = 0;
                                // Linear search for an entry with the same name; j keeps its index
                                // when found.
                                for (int g = 0; g < cMat.Count; g++)
                                {
                                    if (cMat[g].mName == RI.RequiredItems[i].ItemName)
                                    {
                                        f = true;
                                        j = g;
                                    }
                                }

                                if (!f)
                                {
                                    // New names containing "Level" are never added, so such items
                                    // never appear in the totals.
                                    if (!RI.RequiredItems[i].ItemName.Contains("Level"))
                                    {
                                        int quantity = 0;
                                        // Unparsable quantities count as 0; rows "Bolts" 3 and
                                        // "Bolts" 5 end as one line "Bolts - 8".
                                        int.TryParse(RI.RequiredItems[i].ItemQuantity, out quantity);
                                        cMat.Add(new cMaterial(RI.RequiredItems[i].ItemName, quantity, RI.RequiredItems[i].ItemClass));
                                    }
                                }
                                else
                                {
                                    int quantity = 0;
                                    int.TryParse(RI.RequiredItems[i].ItemQuantity, out quantity);
                                    cMat[j].mQuantity += quantity;
                                }
                            }
                        }
                    }
                }
            }
        }


        cMat.Sort();

        foreach (cMaterial c in cMat)
        {
            ss += c.mName + " - " + c.mQuantity.ToString() + "\n";
        }

        // One line per merged item.
        right2H = cMat.Count() * Txt.fontSize;
        right2.rectTransform.position = new Vector3(right2.rectTransform.position.x, -right2H, 0);
        return ss;
    }

    /// <summary>
    /// Flips the flag named by sFilter or reads the search bar, then re-renders the active view;
    /// any other string only re-renders.
    /// </summary>
    public void FilterList(string sFilter)
    {
        switch (sFilter)
        {
            case "NoItems":
                filterNoItems = !filterNoItems;
                break;


            case "NoTraders":
                filterNoTraders = !filterNoTraders;
                break;

            case "NoModules":
                filterNoModules = !filterNoModules;
                break;

            case "Grouped":
                byModules = !byModules;
                break;
            case "Search":
                search = searchBar.text;
                break;
        }


        if (!byModules)
        {
            right2.text = matList(RItems, right2);
        }
        else
        {
            right2.text = TextOutput(RItems, right2);
        }
    }

    /// <summary>
    /// Copies the current view's text to the system clipboard; building it also recomputes right2H
    /// and the text position.
    /// </summary>
    public void ToClippy()
    {
        TextEditor te = new TextEditor();
        if (!byModules)
        {
            te.text = matList(RItems, right2);
        }
        else
        {
            te.text = TextOutput(RItems, right2);
        }
        te.SelectAll();
        te.Copy();
    }

    /// <summary>
    /// Reached through SendMessage from QuestManager with the toggle's name, which genQuestToggles
    /// set to the quest name; each matching entry has its completion flipped before re-rendering.
    /// </summary>
    public void QuestMan(string Questn)
    {
        for (int i = 0; i < UniqueQuestObjs.Count; i++)
        {
            if (Questn == UniqueQuestObjs[i].QuestName)
            {
                UniqueQuestObjs[i].QuestComplete = !UniqueQuestObjs[i].QuestComplete;
                Debug.Log("1." + UniqueQuestObjs[i].QuestComplete.ToString());
            }
            Debug.Log(Questn + " " + UniqueQuestObjs[i].QuestName);

        }

        if (!byModules)
        {
            right2.text = matList(RItems, right2);
        }
        else
        {
            right2.text = TextOutput(RItems, right2);
        }
    }

    void genQuestToggles()
    {
        // Starts at 1 like TextOutput, so the first quest gets no toggle.
        for (int i = 1; i < UniqueQuestObjs.Count; i++)
        {

            GameObject currentTog = Instantiate(questTogglePrefab, parentQuestScroller.transform);
            currentTog.name = UniqueQuestObjs[i].QuestName;
            // Shifts each toggle by (i - 17) times its image height plus 4, so index 17 stays at
            // the prefab position, lower indices move up and higher ones down.
            currentTog.transform.position += new Vector3(0, ((i - 17 ) * -(currentTog.GetComponentInChildren<Image>().GetComponent<RectTransform>().rect.height + 4)), 0);
            currentTog.GetComponentInChildren<Text>().text = currentTog.name;
            Debug.Log(currentTog.GetComponentInChildren<Image>().GetComponent<RectTransform>().rect.height);
            // Lets the toggle's QuestManager forward its changes to this instance.
            currentTog.GetComponent<QuestManager>().TManager = this;

        }

        // Moves the scroller down by the full PQSHeight.
        parentQuestScroller.GetComponent<RectTransform>().position = new Vector3(parentQuestScroller.GetComponent<RectTransform>().position.x, -PQSHeight, 0);
        


    }

    /// <summary>
    /// Looks up completion by name, skipping index 0; names not found count as not complete.
    /// </summary>
    bool isQuestcompleted(string q)
    {
        for(int i = 1; i < UniqueQuestObjs.Count; i++)
        {
            if(UniqueQuestObjs[i].QuestName == q)
                return UniqueQuestObjs[i].QuestComplete;
        }
        return false;
    }


    /// <summary>
    /// Completion state for one quest name, flipped by QuestMan and read by both render paths.
    /// </summary>
    public class UniqueQuest
    {
        public string QuestName;
        public bool QuestComplete;
        public UniqueQuest(string q, bool qc)
        {
            QuestName = q;
            QuestComplete = qc;
        }

        public UniqueQuest(string q)
        {
            QuestName = q;
            QuestComplete = false;
        }

        public bool isQuestComplete()
        {
            return QuestComplete;
        }

        public bool findQuest(string q)
        {
            if(QuestName == q)
            {
                return true;
            }
            return false;
        }
    }

}
