/*
 * Keeps the last-awakened instance in a static field so other code can play the noise-popup sound.
 */
using UnityEngine;

public class TimerController : MonoBehaviour
{
    public static TimerController Instance;
    public AudioSource NoisePopupSound;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySoundNoisePopup()
    {
        NoisePopupSound.Play();
    }
}
