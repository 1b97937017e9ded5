// The start: does Unity's part for the scripts in src/. It loads the scene, runs frames and taps the
// buttons named on the command line:  dotnet run --project example -- <store> [tap ...]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public const float Frame = 1f / 60;

    /// <summary>
    /// Loads the scene: AdMander, and Channels with each of its controls on a GameObject of the
    /// field's name, the close buttons and the age text inside their panels; then runs the first frame.
    /// </summary>
    public static Channels Load()
    {
        Engine.LoadScene();
        new GameObject("AdMander").AddComponent<AdMander>();
        Channels channels = new GameObject("Channels").AddComponent<Channels>();
        foreach (FieldInfo field in typeof(Channels).GetFields())
        {
            if (field.FieldType != typeof(E_Channel))
            {
                GameObject control = new GameObject(field.Name);
                field.SetValue(channels, field.FieldType == typeof(Transform) ? control.transform : control.AddComponent(field.FieldType));
            }
        }
        channels.btn_ComplainClose.transform.parent = channels.ComplainPanel;
        channels.btn_AgeClose.transform.parent = channels.AgePanel;
        channels.txt_AgeText.transform.parent = channels.AgePanel;
        Engine.RunFrame(Frame);
        return channels;
    }

    /// <summary>Taps the button of that name and runs a frame; a player can't tap what isn't shown.</summary>
    public static bool Tap(string name)
    {
        if (GameObject.Find(name)?.GetComponent("Button") is Button button)
        {
            button.onClick.Invoke();
            Engine.RunFrame(Frame);
            return true;
        }
        return false;
    }

    /// <summary>The names of Channels' controls that are shown.</summary>
    public static IEnumerable<string> Shown(Channels channels) =>
        typeof(Channels).GetFields().Select(f => f.GetValue(channels)).OfType<Component>()
            .Where(c => c.gameObject.activeInHierarchy).Select(c => c.gameObject.name);
}

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- <store> [tap ...]   (a button's name, or reload)");
            return;
        }
        AndroidActivity.store = args[0];
        AndroidActivity.privacyURL = "https://example.com/privacy";
        AndroidActivity.ageText = "Age rating: 12+";
        Channels channels = Scene.Load();
        Print(channels);
        foreach (string tap in args.Skip(1))
        {
            Console.WriteLine("> " + tap);
            if (tap == "reload")
            {
                channels = Scene.Load();
            }
            else if (!Scene.Tap(tap))
            {
                Console.WriteLine(tap + " is not shown: not tapped");
            }
            Print(channels);
        }
    }

    static void Print(Channels channels)
    {
        string age = channels.AgePanel.gameObject.activeSelf ? " | age text: " + channels.txt_AgeText.text : "";
        Console.WriteLine("shown: " + string.Join(" ", Scene.Shown(channels)) + age);
    }
}
