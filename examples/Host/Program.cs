// Example host (a stand-in, not part of the game): it plays Unity's player, creating the main scene's AppFacade
// object and stepping frames, and the Android app, answering the game's bridge calls from a settings file and
// sending messages and taps read from standard input, one command a line. It holds no game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Longest wait for the board to come to rest after a tap, in frames.
    /// </summary>
    private const int MAX_SETTLE_FRAMES = 3000;

    public static void Main(string[] args)
    {
        string settings = args.Length > 0 ? args[0] : "settings.json";
        foreach (KeyValuePair<string, JToken> answer in JObject.Parse(File.ReadAllText(settings)))
        {
            JToken value = answer.Value;
            AndroidJavaObject.Answers[answer.Key] = value.Type == JTokenType.Object ? value.ToString(Newtonsoft.Json.Formatting.None) : (string)value;
        }
        AndroidJavaObject.Called += call => Console.WriteLine("android> " + call);

        new GameObject("AppFacade").AddComponent<AppFacade>();
        PlayerLoop.RunFrame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "send":
                    GameObject.Find(AndroidReceiver.NAME).SendMessage(parts[1], parts.Length > 2 ? parts[2] : "");
                    PlayerLoop.RunFrame();
                    break;
                case "answer":
                    AndroidJavaObject.Answers[parts[1]] = parts[2];
                    break;
                case "tap":
                    Tap(int.Parse(parts[1]), int.Parse(parts[2]));
                    break;
                case "click":
                    Click(parts[1], parts.Length > 2 ? int.Parse(parts[2]) : 1);
                    break;
                case "wait":
                    PlayerLoop.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "board":
                    PrintBoard();
                    break;
                case "ui":
                    PrintUI();
                    break;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    break;
            }
        }
    }

    /// <summary>
    /// A touch on the tile at row (0 = bottom), col, through the camera and Input; then frames until the board rests.
    /// </summary>
    private static void Tap(int row, int col)
    {
        Tiled tiled = LevelManager.Instance.Map.GetTiled(row * TiledMap.COL + col);
        Input.SimulateMouseDown(CameraManager.Instance.Camera2D.WorldToScreenPoint(tiled.Position));
        PlayerLoop.RunFrame();
        for (int i = 0; i < MAX_SETTLE_FRAMES && !FSManager.Instance.IsIdle; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>
    /// Clicks the n-th active button of that name.
    /// </summary>
    private static void Click(string name, int n)
    {
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (button.name == name && --n == 0)
            {
                button.onClick.Invoke();
                PlayerLoop.RunFrame();
                return;
            }
        }
        Console.WriteLine("no active button " + name);
    }

    /// <summary>
    /// The level, score and board, top row first, as block IDs (C, R, D: a coin, red packet or daily chest on it).
    /// </summary>
    private static void PrintBoard()
    {
        Console.WriteLine("level " + User.Instance.MaxLevel + "  score " + LevelManager.Instance.CurLevelCore + "  " + LevelManager.Instance.PlayState);
        for (int row = TiledMap.ROW - 1; row >= 0; row--)
        {
            string text = "";
            for (int col = 0; col < TiledMap.COL; col++)
            {
                Blocker blocker = LevelManager.Instance.Map.GetTiled(row * TiledMap.COL + col).Blocker;
                string cell = blocker == null ? "." : (blocker.ID + " CRD"[(int)blocker.AttachmentType].ToString()).Trim();
                text += cell.PadLeft(5);
            }
            Console.WriteLine(text);
        }
    }

    /// <summary>
    /// Each open UI: its active Texts with a value, and (but for the HUD) the blank objects it shows.
    /// </summary>
    private static void PrintUI()
    {
        foreach (UICtrlBase ui in UnityEngine.Object.FindObjectsOfType<UICtrlBase>())
        {
            Console.WriteLine("[" + ui.GetType().Name + "]");
            List<string> shown = new List<string>();
            foreach (Transform child in ui.GetComponentsInChildren<Transform>())
            {
                Text text = child.GetComponent<Text>();
                if (text != null && text.text != "")
                {
                    Console.WriteLine("  " + child.name + ": " + text.text);
                }
                else if (!(ui is UICtrlGame) && child.childCount == 0 && child.GetComponent<Behaviour>() == null)
                {
                    shown.Add(child.name);
                }
            }
            if (shown.Count > 0)
            {
                Console.WriteLine("  shows: " + string.Join(", ", shown));
            }
        }
    }
}
