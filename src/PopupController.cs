/*
 * Shows the single popup. It sets the label's text id, has the language manager fill in the text,
 * applies the font size and then makes the popup visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    public static PopupController Instance;
    public GameObject Popup;
    public LanguageItem PopupText;

    void Awake()
    {
        Instance = this;
    }

    public void ShowPopup(string textId, int fontSize)
    {
        PopupText.TextId = textId;
        LanguageManager.Instance.RefreshLanguageItem(PopupText);
        PopupText.GetComponent<Text>().fontSize = fontSize;
        Popup.SetActive(true);
    }
}
