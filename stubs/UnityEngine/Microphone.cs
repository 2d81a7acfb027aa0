// Stand-in for Unity's Microphone: its one device records the 16-bit PCM WAV file named by the environment
// variable MICROPHONE_WAV, looped; where none is named the machine has no recording device. Time is Unity's Time,
// advanced by the host.
using System.Text;

namespace UnityEngine;

public static class Microphone
{
    private static bool recording;
    private static float startTime;
    private static AudioClip clip;
    private static int clipSamples;

    private static string path => Environment.GetEnvironmentVariable("MICROPHONE_WAV");

    public static string[] devices => string.IsNullOrEmpty(path) ? new string[0] : new[] { "MICROPHONE_WAV" };

    // A null device name is the default device; with no device nothing records and no clip is returned.
    public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
    {
        recording = devices.Length > 0;
        if (!recording)
        {
            return null;
        }
        clip = new AudioClip { frequency = frequency };
        ReadWav(File.ReadAllBytes(path), clip);
        clipSamples = lengthSec * frequency;
        startTime = Time.time;
        return clip;
    }

    public static void End(string deviceName)
    {
        recording = false;
    }

    // The sample that the recording has reached, wrapping at the clip's end.
    public static int GetPosition(string deviceName)
    {
        // The loop argument is ignored here and the position always wraps, while Unity stops a
        // non-looping recording at its end.
        return recording ? (int)((long)((Time.time - startTime) * clip.frequency) % clipSamples) : 0;
    }

    // The first channel of the RIFF file's data chunk.
    private static void ReadWav(byte[] bytes, AudioClip clip)
    {
        int channels = 1;
        for (int chunk = 12; chunk + 8 <= bytes.Length; chunk += 8 + BitConverter.ToInt32(bytes, chunk + 4))
        {
            string id = Encoding.ASCII.GetString(bytes, chunk, 4);
            if (id == "fmt ")
            {
                channels = BitConverter.ToInt16(bytes, chunk + 10);
                clip.samplesFrequency = BitConverter.ToInt32(bytes, chunk + 12);
            }
            else if (id == "data")
            {
                int count = Math.Min(BitConverter.ToInt32(bytes, chunk + 4), bytes.Length - chunk - 8) / (2 * channels);
                clip.samples = new float[count];
                for (int i = 0; i < count; i++)
                {
                    clip.samples[i] = BitConverter.ToInt16(bytes, chunk + 8 + i * 2 * channels) / 32768f;
                }
                return;
            }
        }
    }
}
