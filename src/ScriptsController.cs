/*
 * Opens the script page for a number given as text or as an int, but only when the Texts sheet has
 * a row whose id is that number; otherwise nothing happens.
 */
using UnityEngine;
using System;

public class ScriptsController : MonoBehaviour
{
    public static ScriptsController Instance;
    public GameObject ScriptPage;
    public LanguageItem ScriptText;

    void Awake()
    {
        Instance = this;
    }

    public void OpenScriptPage(int number)
    {
        // ToString drops leading zeros, so "007" parses to 7 and needs a row with id "7".
        string id = number.ToString();
        TextsData[] texts = GoogleSheetsManager.Instance.GetComponentInChildren<TextsDataController>().DataArray;
        if (Array.Exists(texts, text => text.Id == id))
        {
            ScriptText.TextId = id;
            LanguageManager.Instance.RefreshLanguageItem(ScriptText);
            ScriptPage.SetActive(true);
        }
    }

    public void OpenScriptPage(string number)
    {
        int value;
        // Text that is not a whole number is ignored.
        if (int.TryParse(number, out value))
        {
            OpenScriptPage(value);
        }
    }
}
