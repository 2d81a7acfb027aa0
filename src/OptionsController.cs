/*
 * Runs the options menu: it sets English on Awake, places the menu buttons by platform, and passes
 * presses on to other singletons. On the Windows player all four buttons sit 120 units apart,
 * starting at y = 205. Elsewhere Exit is hidden and the other three move to 170, 40 and -90, still
 * 120 apart. Each about button toggles the options panel through UIController, then opens a fixed
 * script page by id.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour
{
    public Button AboutApp;
    public Button AboutScavenge;
    public Button AboutLockpick;
    public Button Exit;

    void Awake()
    {
        // Runs on every Awake, whatever language was chosen before.
        SetLanguage(LanguageManager.LANGUAGE.English);
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            AboutApp.GetComponent<RectTransform>().localPosition = AboutApp.GetComponent<RectTransform>().localPosition.GetWithY(205);
            AboutScavenge.GetComponent<RectTransform>().localPosition = AboutScavenge.GetComponent<RectTransform>().localPosition.GetWithY(85);
            AboutLockpick.GetComponent<RectTransform>().localPosition = AboutLockpick.GetComponent<RectTransform>().localPosition.GetWithY(-35);
            Exit.GetComponent<RectTransform>().localPosition = Exit.GetComponent<RectTransform>().localPosition.GetWithY(-155);
        }else
        {
            AboutApp.GetComponent<RectTransform>().localPosition = AboutApp.GetComponent<RectTransform>().localPosition.GetWithY(170);
            AboutScavenge.GetComponent<RectTransform>().localPosition = AboutScavenge.GetComponent<RectTransform>().localPosition.GetWithY(40);
            AboutLockpick.GetComponent<RectTransform>().localPosition = AboutLockpick.GetComponent<RectTransform>().localPosition.GetWithY(-90);
            Exit.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lets a UI event pass a number. The cast does not check the value, so it must equal one of
    /// LANGUAGE's numeric values.
    /// </summary>
    public void SetLanguage(int languageId)
    {
        SetLanguage((LanguageManager.LANGUAGE)languageId);
    }
    public void SetLanguage(LanguageManager.LANGUAGE language)
    {
        LanguageManager.Instance.SetLanguage(language);
    }

    public void ResetSavedData()
    {
        // Deleting the data is left entirely to GoogleSheetsManager.
        GoogleSheetsManager.Instance.DeleteData();
    }

    public void OpenAboutApp()
    {
        // The panel is switched before the page opens, the same order used by the other two about
        // buttons.
        UIController.Instance.SwitchOptionsEnabled();
        ScriptsController.Instance.OpenScriptPage(9997);
    }

    public void OpenAboutScavenge()
    {
        UIController.Instance.SwitchOptionsEnabled();
        ScriptsController.Instance.OpenScriptPage(9998);
    }

    public void OpenAboutLockpick()
    {
        UIController.Instance.SwitchOptionsEnabled();
        ScriptsController.Instance.OpenScriptPage(9999);
    }

    public void OnExit()
    {
        // The button is shown only on the Windows player, as set in Awake; Application.Quit does
        // nothing in the editor.
        Application.Quit();
    }
}
