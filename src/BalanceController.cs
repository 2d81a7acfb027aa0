/*
 * Turns the key/value rows held by the referenced BalanceDataController into typed public fields
 * and shares them through a static Instance. Awake stores the instance and parses right away, so
 * any component that reads Instance during its own Awake needs this one to have woken first;
 * MicrophoneController does this for its volume settings. Each row's key selects one field. Float
 * values are parsed with the invariant culture, so "0.5" reads the same under every locale. Keys
 * that match no case are skipped.
 */
using UnityEngine;
using System;
using System.Globalization;

public class BalanceController : MonoBehaviour
{
    public BalanceDataController bdc;
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake replaces the others.
    /// </summary>
    public static BalanceController Instance;
    [HideInInspector]
    public int Version;
    [HideInInspector]
    public float MicrophoneVolumeScale;
    [HideInInspector]
    public int MaxStat;
    [HideInInspector]
    public int MaxStorage;
    [HideInInspector]
    public string[] Characters;
    [HideInInspector]
    public string[] Locations;
    [HideInInspector]
    public float GameWinOffset;
    [HideInInspector]
    public float GameMaxFillPercent;
    [HideInInspector]
    public float GameMinFillPercent;
    [HideInInspector]
    public float GameMaxSpeed;
    [HideInInspector]
    public float GameMinSpeed;
    [HideInInspector]
    public float GameDistanceBetweenParts;
    [HideInInspector]
    public int GameMaxFail;
    [HideInInspector]
    public float VolumeInitialCooldown;
    [HideInInspector]
    public float VolumeCooldown;
    [HideInInspector]
    public float VolumeMultiplier;
    [HideInInspector]
    public float TimerSeconds;


    void Awake()
    {
        Instance = this;
        ParseBalanceData();
    }

    public void ParseBalanceData()
    {
        // Rows are handled in array order, so if a key appears twice the later row's value
        // overwrites the earlier one.
        for (int i = 0; i < bdc.DataArray.Length; i++)
        {
            BalanceData data = bdc.DataArray[i];
            // Keys are matched exactly and case-sensitively. A field whose key never appears keeps
            // its default of 0, or null for the arrays.
            switch (data.Key)
            {
                case "MicrophoneVolumeScale":
                    // float.Parse throws on text that is not a number. That ends the loop, so
                    // later rows are never applied.
                    MicrophoneVolumeScale = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "MaxStat":
                    // Integer keys accept only whole numbers; a value such as "12.5" throws here.
                    MaxStat = int.Parse(data.Val);
                    break;
                case "MaxStorage":
                    MaxStorage = int.Parse(data.Val);
                    break;
                case "Characters":
                    // Split keeps spaces and empty entries, so "A, B,,C" yields "A", " B", "" and
                    // "C".
                    Characters = data.Val.Split(',');
                    break;
                case "Locations":
                    Locations = data.Val.Split(',');
                    break;
                case "GameWinOffset":
                    GameWinOffset = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "GameMaxFillPercent":
                    GameMaxFillPercent = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "GameMinFillPercent":
                    GameMinFillPercent = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "GameMaxSpeed":
                    GameMaxSpeed = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "GameMinSpeed":
                    GameMinSpeed = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "GameDistanceBetweenParts":
                    GameDistanceBetweenParts = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "Version":
                    Version = int.Parse(data.Val);
                    break;
                case "GameMaxFail":
                    GameMaxFail = int.Parse(data.Val);
                    break;
                case "VolumeInitialCooldown":
                    VolumeInitialCooldown = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "VolumeCooldown":
                    VolumeCooldown = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "VolumeMultiplier":
                    VolumeMultiplier = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
                case "TimerSeconds":
                    TimerSeconds = float.Parse(data.Val, CultureInfo.InvariantCulture);
                    break;
            }
        }
    }
}
