// Stand-in for Unity's UI components: Image, Text and Button hold what they show; nothing is drawn.
// A Button's onClick is what the scene wires to it; the host calls it on a click.
namespace UnityEngine.UI;

public class Graphic : Behaviour
{
    public Color color = Color.white;
}

public class Image : Graphic
{
    private float fill = 1;

    public Sprite sprite;

    public float fillAmount
    {
        get { return fill; }
        set { fill = Math.Clamp(value, 0, 1); }
    }
}

public class Text : Graphic
{
    public string text;
    public int fontSize = 14;
}

public class Button : Behaviour
{
    /// <summary>
    /// Null until wired, unlike Unity's onClick, which is never null.
    /// </summary>
    public Action onClick;
}
