/// <summary>
/// One balance row: the first two cells of a Balance sheet line.
/// </summary>
public class BalanceData
{
    public string Key;
    public string Val;
}
