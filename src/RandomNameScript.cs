/*
 * Builds random names by joining a random surname to a random male or female first name, read from
 * three text assets. The component registers itself as the static instance in Start and clears it
 * on destroy. While no instance exists, including before Start, the static methods return an empty
 * string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class RandomNameScript : MonoBehaviour
{
    public TextAsset textSurname;
    public TextAsset textMaleFirstName;
    public TextAsset textFemaleFirstName;

    List<string> lstSurname = new List<string>();
    List<string> lstMaleFirstName = new List<string>();
    List<string> lstFemaleFirstName = new List<string>();

    public static RandomNameScript instance
    {
        get;
        private set;
    }

    public static string RandomMaleName()
    {
        return instance == null ? string.Empty : instance.RandomMaleNameInternal();
    }

    public static string RandomFemaleName()
    {
        return instance == null ? string.Empty : instance.RandomFemaleNameInternal();
    }

    void Start()
    {
        instance = this;
        ReadLinesFromText(textSurname.text, lstSurname);
        ReadLinesFromText(textMaleFirstName.text, lstMaleFirstName);
        ReadLinesFromText(textFemaleFirstName.text, lstFemaleFirstName);
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Clears lines, then fills it with each non-empty line of text. Null or empty text leaves it
    /// empty, and lines made only of spaces are kept.
    /// </summary>
    private void ReadLinesFromText(string text, List<string> lines)
    {
        lines.Clear();

        if (string.IsNullOrEmpty(text))
            return;

        StringReader reader = new StringReader(text);
        string line = null;

        while ((line = reader.ReadLine()) != null)
        {
            if (!string.IsNullOrEmpty(line))
                lines.Add(line);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Returns empty if either list is empty. Otherwise the surname and first name are joined with
    /// no separator, so "A" and "B" give "AB".
    /// </summary>
    string RandomMaleNameInternal()
    {
        if (lstMaleFirstName.Count == 0 || lstSurname.Count == 0)
            return string.Empty;

        return string.Format("{0}{1}", AlgorithmUtils.RandomItemInArray(lstSurname.ToArray()), AlgorithmUtils.RandomItemInArray(lstMaleFirstName.ToArray()));
    }

    string RandomFemaleNameInternal()
    {
        if (lstFemaleFirstName.Count == 0 || lstSurname.Count == 0)
            return string.Empty;

        return string.Format("{0}{1}", AlgorithmUtils.RandomItemInArray(lstSurname.ToArray()), AlgorithmUtils.RandomItemInArray(lstFemaleFirstName.ToArray()));
    }
}
