// Stand-in for Unity's Application, RuntimePlatform and Time. The host sets the platform, the data folder
// and advances the time, frame by frame.
namespace UnityEngine;

public enum RuntimePlatform
{
    OSXPlayer, WindowsPlayer, LinuxPlayer
}

public static class Application
{
    public static RuntimePlatform platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
        : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

    public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Companion");

    public static void Quit()
    {
        Environment.Exit(0);
    }
}

public static class Time
{
    public static float deltaTime;
    public static float time;
}
