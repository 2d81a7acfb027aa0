/*
 * Tints the child image named Image with PressedColor while it is held and restores its starting
 * colour on release or exit. It also forwards each pointer-down to the assigned LockpickingGame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GameButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public Color PressedColor;
    public LockpickingGame Game;
    private Image image;
    private Color baseColor;
    private Button btn;
    private bool wasPressed;

    void Start()
    {
        image = transform.FindChild("Image").GetComponent<Image>();
        baseColor = image.color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (wasPressed)
        {
            image.color = PressedColor;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        image.color = PressedColor;
        wasPressed = true;
        // The game action fires on press rather than on click, so releasing outside the button
        // does not cancel it; Game must be assigned.
        Game.OnButtonPressed();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        image.color = baseColor;
        wasPressed = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        image.color = baseColor;
    }
}
