// Starts a fresh game as the example does, and runs the example's commands on it. Each test body
// runs through Fresh.Run in an assembly context of its own, so it starts with the game's and the
// engine stand-in's static state as a new process would have it.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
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
