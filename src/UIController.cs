/*
 * Keeps the last-awakened instance in a static field and flips the Options object's active state
 * on each call.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    public static UIController Instance;
    public GameObject Options;

    void Awake()
    {
        Instance = this;
    }

    public void SwitchOptionsEnabled()
    {
        Options.SetActive(!Options.activeSelf);
    }
}
