/*
 * Fills the balance and text tables on its child data controllers from two tab-separated sheets,
 * Balance and Texts, saved in the app's data folder. A sheet is downloaded from SheetsUrl only
 * when no saved copy exists. Awake loads both at once, so SheetsUrl must already be set by then.
 * DeleteData removes both copies, fetches and loads them again, then has the balance and language
 * managers reparse.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Net;

public class GoogleSheetsManager : MonoBehaviour
{
    public static GoogleSheetsManager Instance;
    public string SheetsUrl;

    void Awake()
    {
        Instance = this;
        LoadData();
    }

    private void LoadData()
    {
        // Each Balance row needs at least two cells and each Texts row three, or the indexing
        // throws.
        GetComponentInChildren<BalanceDataController>().DataArray = LoadSheet("Balance")
            .Select(row => new BalanceData { Key = row[0], Val = row[1] }).ToArray();
        GetComponentInChildren<TextsDataController>().DataArray = LoadSheet("Texts")
            .Select(row => new TextsData { Id = row[0], English = row[1], Polish = row[2] }).ToArray();
    }

    // The rows under the header of the saved copy, downloaded first where there is none.
    private string[][] LoadSheet(string sheetName)
    {
        string path = GetSavedPath(sheetName);
        if (!File.Exists(path))
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(SheetsUrl + sheetName + ".tsv", path);
            }
        }
        // The header line and blank lines are dropped: lines "Key\tVal", "a\tb" and "" give the
        // single row ["a", "b"].
        return File.ReadAllLines(path).Skip(1).Where(line => line.Length > 0).Select(line => line.Split('\t')).ToArray();
    }

    private string GetSavedPath(string sheetName)
    {
        return Path.Combine(Application.persistentDataPath, sheetName + ".tsv");
    }

    public void DeleteData()
    {
        File.Delete(GetSavedPath("Balance"));
        File.Delete(GetSavedPath("Texts"));
        // The copies are deleted first so that LoadSheet finds no file and downloads fresh sheets.
        LoadData();
        BalanceController.Instance.ParseBalanceData();
        LanguageManager.Instance.UpdateLanguageData();
    }
}
