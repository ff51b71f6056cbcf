using System;
using System.Diagnostics;
using System.IO;

/// <summary>Starts the game as a player does (dotnet run of the start), with commands on its input.</summary>
static class Host
{
    public static string NewData(string prefs = null)
    {
        var dir = Path.Combine(Path.GetTempPath(), "drift-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "cloud"));
        if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), prefs);
        return dir;
    }

    public static void Cloud(string data, string className, string rowsJson)
    {
        File.WriteAllText(Path.Combine(data, "cloud", className + ".json"), rowsJson);
    }

    public static string ReadCloud(string data, string className)
    {
        var file = Path.Combine(data, "cloud", className + ".json");
        return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
    }

    /// <summary>Runs the commands (one a line) and returns what the game printed.</summary>
    public static string Play(string data, string commands, string options = "--seed 6")
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" --data \"" + data + "\" " + options)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        using (var p = Process.Start(psi))
        {
            var output = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(commands.Replace(";", "\n") + "\n");
            p.StandardInput.Close();
            if (!p.WaitForExit(120000)) p.Kill();
            return output.Result;
        }
    }

    // A new player's first game: the menu, Help's start button, then the game.
    public const string FirstGame = "wait 2;click m_btnPlay;wait 0.1;click m_btnStartGame;";
    // With --seed 6 the first corners go right (with a coin) and left: holding the right side at
    // each scores 2, and the car then crashes into the third corner.
    public const string TwoCorners = FirstGame + "wait 2.3;hold right 0.45;wait 2.1;hold left 0.45;wait 3.5;";
}
