/*
 * Tints the child Text with PressedColor while a pointer is held on the button and restores its
 * starting colour on release or exit; moving back onto the button while still held tints it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ChangeTextButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public Color PressedColor;
    private Text txt;
    private Color baseColor;
    private Button btn;
    /// <summary>
    /// Set on pointer-down and cleared on pointer-up, so leaving the button and returning mid-press
    /// brings the pressed tint back.
    /// </summary>
    private bool wasPressed;

    void Start()
    {
        txt = GetComponentInChildren<Text>();
        baseColor = txt.color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (wasPressed)
        {
            txt.color = PressedColor;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        txt.color = PressedColor;
        wasPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        txt.color = baseColor;
        wasPressed = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        txt.color = baseColor;
    }
}
