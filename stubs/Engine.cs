// Stand-in for the Unity engine, written from its callers: input, time, logging, settings in memory.
namespace UnityEngine;

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Random
{
    private static readonly System.Random random = new System.Random();

    // max is left out
    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
}

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime => PlayerLoop.FrameTime * timeScale;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Input
{
    private static readonly Dictionary<string, float> axes = new();
    private static readonly HashSet<string> pressed = new();

    public static Vector3 mousePosition;

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

    // The host's side: an axis stays where it is set, a button is down for the next frame only
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void PressButton(string buttonName) => pressed.Add(buttonName);

    internal static void Release() => pressed.Clear();
    internal static void Clear()
    {
        axes.Clear();
        pressed.Clear();
        mousePosition = default;
    }
}

public static class PlayerPrefs
{
    internal static readonly Dictionary<string, float> floats = new();

    public static void SetFloat(string key, float value) => floats[key] = value;
    public static float GetFloat(string key) => floats.GetValueOrDefault(key);
    public static bool HasKey(string key) => floats.ContainsKey(key);
    public static void Save() { }
}
