using System;

/// <summary>
/// Starts the game on the start screen and carries out one command a line from standard input,
/// printing what each did; quit or the end of input saves the preferences.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene scene = new Scene(args.Length > 0 ? args[0] : "prefs.txt");
        Console.Write(scene.Run(""));
        string line;
        while (!scene.Quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(scene.Run(line));
        }
        if (!scene.Quit)
        {
            scene.Run("quit");
        }
    }
}
