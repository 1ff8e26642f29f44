// The host's part of the game (what the Unity player does): it builds the two scenes' root
// objects, starts "preload", steps frames and passes the player's commands on.
// Commands, one a line, from stdin or from the file given as the first argument:
//   wait SECONDS | key NAME | hold NAME | release NAME | click PATH | rclick PATH | show [PATH]
//   | type PATH TEXT | hover [PATH] | clipboard | quit
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Boot();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!Run(line, Console.Out)) break;
        }
    }

    /// <summary>Registers the scenes and loads the first one, "preload".</summary>
    public static void Boot()
    {
        EngineLoop.RegisterScene("preload", () =>
        {
            var preloader = new GameObject("Preloader");
            preloader.AddComponent<JsonLoader>();
            preloader.AddComponent<Preloader>();
            new GameObject("PlayFabManager").AddComponent<PlayFabManager>();
            new GameObject("Platform").AddComponent<KartridgeAPI>();
            new GameObject("SteamManager").AddComponent<SteamManager>();
        });
        EngineLoop.RegisterScene("main", () => new GameObject("GameManager").AddComponent<GameManager>());
        EngineLoop.Start("preload");
    }

    /// <summary>Runs one command; false when the game should end.</summary>
    public static bool Run(string line, TextWriter output)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        switch (command)
        {
            case "wait":
                float seconds = float.Parse(argument, CultureInfo.InvariantCulture);
                for (float t = 0; t < seconds - 1e-4f; t += EngineLoop.FrameTime)
                    EngineLoop.Step(EngineLoop.FrameTime);
                break;
            case "key":
                Input.Press(key(argument));
                EngineLoop.Step(EngineLoop.FrameTime);
                break;
            case "hold":
                Input.Hold(key(argument));
                break;
            case "release":
                Input.Release(key(argument));
                break;
            case "click":
            case "rclick":
                var target = EngineLoop.Find(argument);
                if (target == null) output.WriteLine("no object " + argument);
                else EngineLoop.Click(target, command == "click" ? 0 : 1);
                break;
            case "show":
                var root = argument.Length == 0 ? null : EngineLoop.Find(argument);
                if (argument.Length > 0 && root == null) { output.WriteLine("no object " + argument); break; }
                foreach (var text in EngineLoop.Texts(root))
                    output.WriteLine(text.path + ": " + text.text.Replace("\r", "").Replace("\n", " | "));
                break;
            case "type":
                int cut = argument.IndexOf(' ');
                string path = cut < 0 ? argument : argument.Substring(0, cut);
                var field = EngineLoop.Find(path);
                if (field == null) output.WriteLine("no object " + path);
                else if (!EngineLoop.Type(field, cut < 0 ? string.Empty : argument.Substring(cut + 1))) output.WriteLine("no input field " + path);
                break;
            case "hover":
                var over = argument.Length == 0 ? null : EngineLoop.Find(argument);
                if (argument.Length > 0 && over == null) output.WriteLine("no object " + argument);
                else EngineLoop.Hover(over);
                break;
            case "clipboard":
                output.WriteLine(GUIUtility.systemCopyBuffer);
                break;
            case "quit":
                EngineLoop.Quit();
                return false;
            default:
                output.WriteLine("unknown command " + command);
                break;
        }
        return true;
    }

    private static KeyCode key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }
}
