/*
 * Loads a text asset of comma-separated values into RequiredItems when the component wakes, so
 * other components can read the rows afterwards; each row takes four consecutive fields and is
 * numbered by its position.
 */
using UnityEngine;
using System.Collections.Generic;


public class ImportExcel : MonoBehaviour
{
    public TextAsset ExcelFile;
    public List<RequiredItem> RequiredItems = new List<RequiredItem>();
    public int tableSize;

	void Awake ()
    {
        ReadCSV();
	}

    void ReadCSV()
    {
        string[] read = ExcelFile.text.Split(new string[] { ",", "\n" }, System.StringSplitOptions.None);
        

        // Commas and line breaks split alike, so the flat field array is cut into groups of four;
        // fields that do not fill a group are dropped, e.g. 10 fields give 2 rows.
        tableSize = read.Length / 4;
        for (int i = 0; i < tableSize; i++)
        {
            RequiredItems.Add(new RequiredItem(i, read[0 + i * 4], read[1 + i * 4], read[2 + i * 4], read[3 + i * 4]));
        }

    }
    [System.Serializable]
    public class RequiredItem
    {
        public int SKU;
        public string Quest;
        public string ItemName;
        public string ItemQuantity;
        public string ItemClass;

        public RequiredItem(int s, string q, string n, string a, string c)
        {
            SKU = s;
            Quest = q;
            ItemName = n;
            ItemQuantity = a;
            ItemClass = c;
        }
    }
}
