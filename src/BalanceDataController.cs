/*
 * Holds the balance rows that the sheets manager loads from the Balance sheet.
 */
using UnityEngine;

public class BalanceDataController : MonoBehaviour
{
    public BalanceData[] DataArray;
}
