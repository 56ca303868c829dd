using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game joined as the example host joins it: the scene's AppFacade object, the app's answers from the
/// host's settings file (with a test's own changes), messages sent into the receiver, taps through Input.
/// </summary>
internal class TestGame
{
    private const string SOUND_CONFIG = "{'game_sound_status':true,'sound_config_ui_switch':true,'background_sound_status':true,'shock_status':false,'prompt_sound_ui_switch':true,'prompt_sound_status':true,'multi_sound_switch':false,'font_type':2}";
    private const string STATUS = "{'color_count_type':4,'is_game_guide_level':true,'is_new_ui':true,'coin_value':12345}";

    public string PrefsFile { get; }

    public TestGame(string prefsFile = null, params string[] answers)
    {
        PlayerLoop.Reset();
        PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "papacrush-test-prefs.txt");
        if (prefsFile == null)
        {
            // Only the default file is wiped; a file the caller passes keeps its prefs.
            File.Delete(PrefsFile);
        }
        PlayerPrefs.FilePath = PrefsFile;
        foreach (Type type in typeof(AppFacade).Assembly.GetTypes())
        {
            // Clears every static m_Instance in the game assembly so each test builds its
            // singletons anew instead of reusing the last game's.
            type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        }
        ((IDictionary)typeof(EventDispatcher).GetField("m_Listeners", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        foreach (KeyValuePair<string, JToken> answer in JObject.Parse(File.ReadAllText("settings.json")))
        {
            // Object values are kept as compact JSON text; other values are cast to string.
            AndroidJavaObject.Answers[answer.Key] = answer.Value.Type == JTokenType.Object ? answer.Value.ToString(Newtonsoft.Json.Formatting.None) : (string)answer.Value;
        }
        // Answers come as key, value pairs applied after settings.json, so they override it; an
        // odd count throws.
        for (int i = 0; i < answers.Length; i += 2)
        {
            AndroidJavaObject.Answers[answers[i]] = answers[i + 1];
        }
        new GameObject("AppFacade").AddComponent<AppFacade>();
        PlayerLoop.RunFrame();
    }

    public List<string> Calls => AndroidJavaObject.Calls;
    public UICtrlGame Hud => UIManager.Instance.GetUI<UICtrlGame>();
    public TiledMap Map => LevelManager.Instance.Map;

    public void Send(string method, string json = "")
    {
        // Tests write JSON with single quotes; every one, even inside a value, becomes a double
        // quote.
        GameObject.Find(AndroidReceiver.NAME).SendMessage(method, json.Replace('\'', '"'));
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// The app's sound settings and status, then its next-level message; frames until the board has flown in.
    /// </summary>
    public void StartLevel(int level, string status = "{}", string soundConfig = "{}")
    {
        Send("OnGetSoundConfigEvent", Merge(SOUND_CONFIG, soundConfig));
        Send("OnReceiveGameStatusEvent", Merge(STATUS, "{'highest_level':" + level + "}", status));
        Send("OnReceiveLoadNextLevelDataEvent", "{'color_count_type':4,'total_coin':12345,'highest_level':" + level + "}");
        PlayerLoop.Run(3f);
    }

    /// <summary>
    /// Plays level 1 to its end: the 3s, the 2s, then the 1s, which leaves one lone block.
    /// </summary>
    public void PlayLevelOne()
    {
        StartLevel(1);
        Tap(0, 2);
        Tap(0, 0);
        Tap(0, 0);
    }

    /// <summary>
    /// A touch on the tile at row (0 = bottom), col; then frames until the board rests.
    /// </summary>
    public void Tap(int row, int col)
    {
        Input.SimulateMouseDown(CameraManager.Instance.Camera2D.WorldToScreenPoint(Tile(row, col).Position));
        PlayerLoop.RunFrame();
        // The cap keeps a board that never goes idle from hanging the test.
        for (int i = 0; i < 3000 && !FSManager.Instance.IsIdle; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    public Tiled Tile(int row, int col) => Map.GetTiled(row * TiledMap.COL + col);

    /// <summary>
    /// The ID of the block at row, col; 0 for none.
    /// </summary>
    public int Id(int row, int col) => Tile(row, col).Blocker?.ID ?? 0;

    public string Text(string name) => Find<UnityEngine.UI.Text>(name).text;

    public T Find<T>(string name) where T : Component
    {
        // Gives null when no component has that name, so Text and Click then throw.
        return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
    }

    public void Click(string name)
    {
        Find<UnityEngine.UI.Button>(name).onClick.Invoke();
        PlayerLoop.RunFrame();
    }

    private static string Merge(params string[] jsons)
    {
        JObject merged = new JObject();
        foreach (string json in jsons)
        {
            // Later keys win: merging {'a':1} then {'a':2} gives {"a":2}.
            merged.Merge(JObject.Parse(json));
        }
        return merged.ToString(Newtonsoft.Json.Formatting.None);
    }
}
