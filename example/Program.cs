// The host: opens a scene as pressing Play does, then runs frames from typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Loads the scene named by the first argument, or Lobby, then turns each input line into one
// action on the engine's static state: printing it, placing the GUI mouse, invoking a PauseMenu
// method, or, for any other line, running frames through Scenes.Run. The loop ends at end of
// input, on quit, or once a script has called Application.Quit.
Scenes.Play(args.Length > 0 ? args[0] : "Lobby");
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    if (words[0] == "quit")
    {
        break;
    }
    if (words[0] == "show")
    {
        Show();
    }
    else if (words[0] == "at")
    {
        // The position stays until the next at line, because the mouse delta that Frames passes on
        // only feeds Input.GetAxis.
        Event.current.mousePosition = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
    }
    else if (words[0] == "click")
    {
        Click(words[1]);
    }
    else
    {
        Frames(words);
    }
}

// Keys, a frame count and "mouse DX DY", in any order.
static void Frames(string[] words)
{
    var keys = new List<KeyCode>();
    int frames = 1;
    Vector2 mouse = new Vector2();
    for (int i = 0; i < words.Length; i++)
    {
        if (words[i] == "mouse")
        {
            // For example "w 10 mouse 5 0" holds W and moves the mouse by (5, 0) in each of 10
            // frames, and i then skips the two numbers just used.
            mouse = new Vector2(float.Parse(words[i + 1]), float.Parse(words[i + 2]));
            i += 2;
        }
        else if (int.TryParse(words[i], out int count))
        {
            // Numbers are checked before key names because Enum.TryParse would also accept digits
            // as a KeyCode, and when a line has several numbers the last one wins.
            frames = count;
        }
        else if (Enum.TryParse(words[i], true, out KeyCode key))
        {
            keys.Add(key);
        }
        else
        {
            // One unknown word drops the whole line, so no frames run.
            Console.WriteLine($"unknown key: {words[i]}");
            return;
        }
    }
    Scenes.Run(frames, mouse, keys.ToArray());
}

// What a button on the pause panel does: calls that public method of the scene's PauseMenu.
static void Click(string button)
{
    PauseMenu menu = Scenes.Find<PauseMenu>();
    MethodInfo method = typeof(PauseMenu).GetMethod(button);
    if (menu == null || method == null)
    {
        Console.WriteLine($"no button {button} here");
        return;
    }
    method.Invoke(menu, null);
}

static void Show()
{
    Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}, cursor {Cursor.lockState}{(Cursor.visible ? "" : " hidden")}");
    // Prefabs were taken out of this list and destroyed objects are removed from it, so only the
    // live scene is listed, in creation order.
    foreach (GameObject o in Engine.objects)
    {
        string text = $"  {o.name} {o.transform.position}{(o.activeSelf ? "" : " inactive")}";
        TextMeshProUGUI label = o.GetComponent<TextMeshProUGUI>();
        if (label != null)
        {
            text += $" text \"{label.text}\"";
        }
        Slider slider = o.GetComponent<Slider>();
        if (slider != null)
        {
            text += $" slider {slider.value:F2} of {slider.maxValue}";
        }
        Animator animator = o.GetComponent<Animator>();
        if (animator != null)
        {
            text += " animator " + string.Join(" ", animator.values.Select(p => $"{p.Key}={p.Value}"));
        }
        Console.WriteLine(text);
    }
    foreach ((Rect rect, Texture texture) in GUI.drawn)
    {
        Console.WriteLine($"  drawn {texture.name} at {rect}");
    }
}
