// Stand-in for Unity's AudioClip and AudioSource: a source only notes that it was played; no sound is made.
namespace UnityEngine;

public class AudioClip : Object
{
    internal float[] samples = new float[0];
    internal int samplesFrequency = 1;
    internal int frequency = 1;

    // The clip's samples from offsetSamples on, taken from the recorded samples, looped.
    public bool GetData(float[] data, int offsetSamples)
    {
        for (int i = 0; i < data.Length; i++)
        {
            long index = (long)(offsetSamples + i) * samplesFrequency / frequency;
            data[i] = samples.Length == 0 ? 0 : samples[index % samples.Length];
        }
        return true;
    }
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
    }
}
