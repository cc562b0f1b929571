using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

/// <summary>
/// Starts the game as the host does (host/Scene.cs) and drives it with the host's commands. Each
/// start loads the program into a load context of its own, so it begins with new statics, as a new
/// process would; a restart reuses the same saved-data file.
/// </summary>
sealed class Game
{
    static readonly string Folder = AppContext.BaseDirectory;
    static readonly string[] Own = { "Host", "Game", "UnityEngine", "DOTween", "Android" };

    readonly Context context = new Context();
    readonly object scene;
    readonly MethodInfo run;

    public readonly string Prefs;
    public readonly string Started;

    Game(string prefs)
    {
        Prefs = prefs;
        Type type = context.LoadFromAssemblyName(new AssemblyName("Host")).GetType("Scene");
        scene = Activator.CreateInstance(type, prefs);
        run = type.GetMethod("Run");
        Started = Run("");
    }

    /// <summary>A first start, with these saved values (key=value).</summary>
    public static Game Start(params string[] saved)
    {
        string prefs = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid() + ".txt");
        File.WriteAllLines(prefs, saved);
        return new Game(prefs);
    }

    /// <summary>Quits this game and starts the program again on its saved data.</summary>
    public Game Restart()
    {
        Run("quit");
        return new Game(Prefs);
    }

    public static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

    public bool Quit { get { return (bool)scene.GetType().GetProperty("Quit").GetValue(scene); } }

    /// <summary>Runs the commands; what they printed, which must hold no exception.</summary>
    public string Run(params string[] commands)
    {
        string output = string.Concat(commands.Select(c => (string)run.Invoke(scene, new object[] { c })));
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    public string Show()
    {
        return Run("show");
    }

    /// <summary>The screens that show prints, in order.</summary>
    public static string[] Screens(string show)
    {
        string[] managers = { "Controller", "BallManager", "ShapeManager" };
        return show.Split('\n').Skip(1).Where(l => l.Length > 0 && l[0] != ' ' && !managers.Contains(l)).ToArray();
    }

    /// <summary>The test's own call of an SDKManager method, as billing or the Android side would make it; then one frame.</summary>
    public string Sdk(string method, params object[] args)
    {
        object sdk = Manager("SDKManager");
        sdk.GetType().GetMethod(method).Invoke(sdk, args);
        return Run("wait 0.02");
    }

    public object Manager(string type)
    {
        return context.LoadFromAssemblyName(new AssemblyName("Game")).GetType(type).GetProperty("Instance").GetValue(null);
    }

    sealed class Context : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(Folder, name.Name + ".dll")) : null;
        }
    }
}
