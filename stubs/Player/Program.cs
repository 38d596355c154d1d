// Stand-in for the Unity player: loads scene 0 and runs about 60 frames a second, reading commands from
// standard input while the frames run: wait S, key NAME, rightclick, type OBJECT TEXT, click OBJECT, dump.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Unlike the Unity player, this one has no window or real mouse and takes its input only as
    /// text commands on standard input.
    /// </summary>
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Scenes.Register();
        SceneManager.LoadScene(0);
        Stopwatch clock = Stopwatch.StartNew();
        double waitUntil = 0;
        int framesLeft = -1;
        while (!Application.quitRequested && framesLeft != 0)
        {
            string command;
            while (clock.Elapsed.TotalSeconds >= waitUntil && lines.TryTake(out command))
            {
                waitUntil = clock.Elapsed.TotalSeconds + Run(command.Trim());
            }
            if (lines.IsCompleted && clock.Elapsed.TotalSeconds >= waitUntil && framesLeft < 0)
            {
                // End of input: let the keys just typed take effect, then stop.
                framesLeft = 30;
            }
            PlayerLoop.RunFrame();
            framesLeft = framesLeft > 0 ? framesLeft - 1 : framesLeft;
            Thread.Sleep(16);
        }
    }

    /// <summary>
    /// Runs one command; returns the seconds of frames to let run before the next one.
    /// </summary>
    public static double Run(string command)
    {
        string[] parts = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#"))
        {
            return 0;
        }
        GameObject target = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
        switch (parts[0])
        {
            case "wait":
                return double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(parts[1], true));
                return 0;
            case "rightclick":
                Input.RightClick();
                return 0;
            case "dump":
                Dump();
                return 0;
            case "type":
                if (target != null && target.GetComponent<InputField>() != null)
                {
                    target.GetComponent<InputField>().text = parts.Length > 2 ? parts[2] : string.Empty;
                    return 0;
                }
                break;
            case "click":
                if (target != null && target.GetComponent<Button>() != null)
                {
                    target.GetComponent<Button>().onClick.Invoke();
                    return 0;
                }
                break;
        }
        Console.WriteLine("[player] cannot run: " + command);
        return 0;
    }

    /// <summary>
    /// Prints each live object: name, local position, scale, text, sprite, colour alpha.
    /// </summary>
    public static void Dump()
    {
        Console.WriteLine("[dump] scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (GameObject go in PlayerLoop.Objects)
        {
            if (go.transform.parent == null)
            {
                Dump(go, 1);
            }
        }
    }

    static void Dump(GameObject go, int depth)
    {
        if (!go.activeSelf)
        {
            return;
        }
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + go.name + " pos=" + go.transform.localPosition);
        Vector3 scale = go.transform.localScale;
        if (scale.x != 1 || scale.y != 1)
        {
            line.Append(" scale=" + scale.x.ToString("0.##"));
        }
        Text text = go.GetComponent<Text>();
        InputField field = go.GetComponent<InputField>();
        Dropdown dropdown = go.GetComponent<Dropdown>();
        Image image = go.GetComponent<Image>();
        Graphic graphic = go.GetComponent<Graphic>();
        if (text != null || field != null)
        {
            line.Append(" text=\"" + (text != null ? text.text : field.text) + "\"");
        }
        if (go.GetComponent<Toggle>() != null)
        {
            line.Append(" isOn=" + go.GetComponent<Toggle>().isOn);
        }
        if (dropdown != null && dropdown.options.Count > 0)
        {
            line.Append(" options=" + string.Join(",", dropdown.options.ConvertAll(o => o.text)) + " value=" + dropdown.value);
        }
        if (image != null)
        {
            Sprite sprite = image.overrideSprite != null ? image.overrideSprite : image.sprite;
            line.Append(" sprite=" + (sprite != null ? sprite.name : "none"));
        }
        if (graphic != null)
        {
            line.Append(" alpha=" + graphic.color.a.ToString("0.###"));
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Dump(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
