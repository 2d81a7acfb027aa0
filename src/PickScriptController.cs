/*
 * Builds a short code from button input, shows it every frame in Text and passes it to
 * ScriptsController on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickScriptController : MonoBehaviour
{
    public Text Text;
    private string currentNumber;

    void Start()
    {
        currentNumber = string.Empty;
    }

    void Update()
    {
        Text.text = currentNumber;
    }

    public void AddNumber(string number)
    {
        // The limit checks the length before appending, so a multi-character argument can take the
        // code past four characters.
        if (currentNumber.Length < 4)
        {
            currentNumber += number;
        }
    }

    public void Backspace()
    {
        if (currentNumber.Length > 0)
        {
            currentNumber = currentNumber.Remove(currentNumber.Length - 1);
        }
    }

    public void TryToOpenScript()
    {
        ScriptsController.Instance.OpenScriptPage(currentNumber);
    }
}
