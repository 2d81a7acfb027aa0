/*
 * Keeps every LanguageItem under the UI root filled with English and Polish strings from a texts
 * data sheet and switches them all between the two languages. Awake gathers the items, including
 * inactive ones, defaults to English and loads the strings. SetLanguage then writes the chosen
 * variant into each item's Text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    private LanguageItem[] texts;
    public static LanguageManager Instance;
    private TextsDataController tdc;

    public enum LANGUAGE
    {
        English, Polish
    }
    private LANGUAGE currentLanguage;
    public LANGUAGE CurrentLanguage
    {
        get
        {
            return currentLanguage;
        }
        set
        {
            currentLanguage = value;
            SetLanguage(currentLanguage);
        }
    }

    void Awake()
    {
        Instance = this;
        texts = UIController.Instance.transform.GetComponentsInChildren<LanguageItem>(true);
        currentLanguage = LANGUAGE.English;
        UpdateLanguageData();
    }

    /// <summary>
    /// Every sheet row is compared with every item, and a later row with the same Id overwrites an
    /// earlier one; "&lt;t&gt;" markers become tab characters.
    /// </summary>
    public void UpdateLanguageData()
    {
        if (!tdc)
        {
            // Found lazily under GoogleSheetsManager and then cached; RefreshLanguageItem relies
            // on this having run first.
            tdc = GoogleSheetsManager.Instance.transform.GetComponentInChildren<TextsDataController>();
        }
        for (int j = 0; j < tdc.DataArray.Length; j++)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (tdc.DataArray[j].Id == texts[i].TextId)
                {
                    texts[i].EnglishText = tdc.DataArray[j].English;
                    texts[i].EnglishText = texts[i].EnglishText.Replace("<t>", "\t");
                    texts[i].PolishText = tdc.DataArray[j].Polish;
                    texts[i].PolishText = texts[i].PolishText.Replace("<t>", "\t");
                }
            }
        }
        SetLanguage(currentLanguage);
    }

    /// <summary>
    /// Fills and displays a single item passed in directly, so it also works for items outside the
    /// array gathered in Awake.
    /// </summary>
    public void RefreshLanguageItem(LanguageItem li)
    {
        for (int i = 0; i < tdc.DataArray.Length; i++)
        {
            if (tdc.DataArray[i].Id == li.TextId)
            {
                 li.EnglishText = tdc.DataArray[i].English;
                li.EnglishText = li.EnglishText.Replace("<t>", "\t");
                li.PolishText = tdc.DataArray[i].Polish;
                li.PolishText = li.PolishText.Replace("<t>", "\t");
                li.SetLanguage(currentLanguage);
            }
        }
    }

    public void SetLanguage(LANGUAGE language)
    {
        for(int i=0; i<texts.Length; i++)
        {
            texts[i].SetLanguage(language);
        }
        currentLanguage = language;
    }
}

public class LanguageItem : MonoBehaviour
{
    public string TextId;
    public string EnglishText;
    public string PolishText;

    /// <summary>
    /// Requires a Text component on the same object; the displayed text is replaced on each call.
    /// </summary>
    public void SetLanguage(LanguageManager.LANGUAGE language)
    {
        switch(language)
        {
            case LanguageManager.LANGUAGE.English:
                GetComponent<Text>().text = EnglishText;
                break;
            case LanguageManager.LANGUAGE.Polish:
                GetComponent<Text>().text = PolishText;
                break;
        }
    }
}
