/// <summary>
/// One Texts sheet row: an id with its English and Polish text.
/// </summary>
public class TextsData
{
    public string Id;
    public string English;
    public string Polish;
}
