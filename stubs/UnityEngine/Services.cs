// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine("[Log] " + message);
    public static void LogWarning(object message) => Console.Error.WriteLine("[Warning] " + message);
    public static void LogError(object message) => Console.Error.WriteLine("[Error] " + message);
    public static void LogException(Exception exception) => Console.Error.WriteLine("[Exception] " + exception.GetType().FullName + ": " + exception.Message);
}

public enum RuntimePlatform
{
    OSXEditor, WindowsEditor, Android
}

public static class Application
{
    // This stand-in plays the Android player.
    public static RuntimePlatform platform => RuntimePlatform.Android;

    // Created on demand.
    public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName;
}

// Kept in a text file of key=value lines: loaded on first use, written by Save().
public static class PlayerPrefs
{
    private static Dictionary<string, int> s_values;
    private static string s_filePath;

    // Stand-in only: where the values are kept. Setting it drops the values in memory.
    public static string FilePath
    {
        get => s_filePath ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        set
        {
            s_filePath = value;
            s_values = null;
        }
    }

    public static int GetInt(string key) => GetInt(key, 0);
    public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;
    public static void SetInt(string key, int value) => Values[key] = value;

    public static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
        File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
    }

    internal static void DropCache() => s_values = null;

    private static Dictionary<string, int> Values
    {
        get
        {
            if (s_values != null)
                return s_values;
            s_values = new Dictionary<string, int>();
            foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
            {
                int split = line.LastIndexOf('=');
                if (split > 0 && int.TryParse(line[(split + 1)..], NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                    s_values[line[..split]] = value;
            }
            return s_values;
        }
    }
}

public enum KeyCode
{
    None, Escape
}

// Only what the host simulates: a press counts during the next frame that runs.
public static class Input
{
    // Mouse button 0 is kept with the keys, under a value no key has.
    private const KeyCode k_Mouse = (KeyCode)(-1);
    private static HashSet<KeyCode> s_down = new();
    private static HashSet<KeyCode> s_next = new();

    public static Vector3 mousePosition { get; private set; }

    public static bool GetMouseButtonDown(int button) => button == 0 && s_down.Contains(k_Mouse);
    public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);

    // Stand-in only: mouse button 0 goes down at screenPosition.
    public static void SimulateMouseDown(Vector3 screenPosition)
    {
        mousePosition = screenPosition;
        s_next.Add(k_Mouse);
    }

    // Stand-in only.
    public static void SimulateKeyDown(KeyCode key) => s_next.Add(key);

    internal static void BeginFrame()
    {
        (s_down, s_next) = (s_next, s_down);
        s_next.Clear();
    }

    internal static void EndFrame() => s_down.Clear();

    internal static void Reset()
    {
        s_down.Clear();
        s_next.Clear();
        mousePosition = Vector3.zero;
    }
}
