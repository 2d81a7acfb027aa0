/*
 * Holds the text rows that the sheets manager loads from the Texts sheet.
 */
using UnityEngine;

public class TextsDataController : MonoBehaviour
{
    public TextsData[] DataArray;
}
