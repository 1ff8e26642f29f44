// Starts a fresh game as the example does, and runs the example's commands on it. Each test body
// runs through Fresh.Run in an assembly context of its own, so it starts with the game's and the
// engine stand-in's static state as a new process would have it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun
{
    public static string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-save" + typeof(GameRun).Assembly.Location.Replace(Path.DirectorySeparatorChar, '_'));

    public GameRun(bool keepSave = false)
    {
        if (!keepSave && Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
        EngineLoop.DataFolder = SaveFolder;
        Program.Boot();
    }

    /// <summary>
    /// Sets what the paragon levels up to the one given ask, as a long-play save holds it (the
    /// achievements as each category's level), and counts the level as loading a save does.
    /// </summary>
    public static void Paragon(int level)
    {
        GameManager gm = GameManager.Instance;
        Action<int> achievements = k => gm.AchievManager.Load(gm.AchievManager.AchievList.FindAll(x => (int)x.Key < 300).ToDictionary(x => x.Key.ToString(), x => k));
        Action[] needs =
        {
            () => Reborn.Souls.SetValue((BigNumber)"1e10"), () => gm.AttributeManager.Total.SetValue(50),
            () => gm.ChallengeManager.CompletedChallenges.SetValue(12), () => achievements(4),
            () => Reborn.Souls.SetValue((BigNumber)"1e60"), () => { }, // the points come with the achievements
            () => Statistic.HeroMaxLevelAllTime.SetValue(110), () => Reborn.Souls.SetValue((BigNumber)"1e80"),
            () => gm.AttributeManager.Total.SetValue(300), () => achievements(6),
            () => Statistic.TotalResourcesCollected.SetValue(10000), () => Reborn.Souls.SetValue((BigNumber)"1e120"),
            () => Statistic.UnlockedItems.SetValue(5), () => Statistic.UnlockedByTiers[1].SetValue(4),
            () => gm.ChallengeManager.CompletedChallenges.SetValue(60), () => achievements(7),
            () => Statistic.UnlockedByTiers[3].SetValue(2), () => Reborn.Souls.SetValue((BigNumber)"1e160"),
            () => Statistic.HeroMaxLevelAllTime.SetValue(130), () => gm.AttributeManager.Total.SetValue(500),
            () => achievements(8), () => Reborn.Souls.SetValue((BigNumber)"1e200"),
            () => Statistic.ResourcesCollected[4].SetValue(2000), () => Reborn.Souls.SetValue((BigNumber)"1e240"),
            () => Statistic.HeroMaxLevelAllTime.SetValue(150), () => { },
            () => gm.AttributeManager.Total.SetValue(700), () => Reborn.Souls.SetValue((BigNumber)"1e280"),
        };
        for (int i = 0; i < level; i++) needs[i]();
        gm.Paragon.CheckLevel();
    }

    /// <summary>
    /// Runs the starts with the user 42 signed in to the store; a start of its own needs fresh
    /// static state, so each start runs in its own Fresh.Run.
    /// </summary>
    public static void SignedIn(params Action[] starts)
    {
        Environment.SetEnvironmentVariable("KARTRIDGE_USER_ID", "42");
        try
        {
            foreach (Action start in starts) Fresh.Run(start);
        }
        finally
        {
            Environment.SetEnvironmentVariable("KARTRIDGE_USER_ID", null);
        }
    }

    /// <summary>Starts a new game, saves it (Enter) and edits the save in the game's own format; the next start loads it.</summary>
    public static void Save(Action<SaveData> edit)
    {
        new GameRun().Run("wait 1", "key Return");
        Edit(edit);
    }

    /// <summary>Edits the kept save in the game's own format.</summary>
    public static void Edit(Action<SaveData> edit)
    {
        SaveData save = SaveManager.Read(PlayerPrefs.GetString(SaveManager.Key));
        edit(save);
        PlayerPrefs.SetString(SaveManager.Key, SaveData.ZipString(JsonConvert.SerializeObject(save)));
    }

    /// <summary>Runs the commands and gives what they printed.</summary>
    public string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var command in commands) Program.Run(command, output);
        return output.ToString();
    }
}

public sealed class Fresh : AssemblyLoadContext
{
    private static string folder = Path.GetDirectoryName(typeof(Fresh).Assembly.Location);

    private Fresh() : base(isCollectible: true) { }

    /// <summary>Runs a test body (a lambda of a test) with fresh copies of the game's assemblies.</summary>
    public static void Run(Action body)
    {
        var context = new Fresh();
        try
        {
            var module = context.LoadFromAssemblyPath(typeof(Fresh).Assembly.Location).ManifestModule;
            var method = module.ResolveMethod(body.Method.MetadataToken);
            object target = method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType, true);
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    protected override Assembly Load(AssemblyName name)
    {
        string path = Path.Combine(folder, name.Name + ".dll");
        bool shared = name.Name.StartsWith("xunit") || name.Name.StartsWith("Microsoft.") || name.Name.StartsWith("System.");
        return !shared && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
    }
}
