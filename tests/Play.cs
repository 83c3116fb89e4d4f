using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using sk.mimevia.rywo;
using sk.mimevia.rywo.player;
using Xunit;

// Plays the game as a user would: the example host in its own process, commands on its input.
public static class Play
{
    public const string StartLevel1 = "click GUI/MainMenu/ButtonPlay\nclick GUI/LevelSelect/LevelScrollContainer/LevelIcon_01\nwait 1\nclick GUI/LevelStartPopup/ButtonStart\n";

    public static string NewDir() { return Directory.CreateTempSubdirectory("game-test").FullName; }

    public static string Run(string dir, string commands = "", string cloud = null, bool exceptionsExpected = false)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = dir
        };
        start.Environment["GAME_SAVE_DIR"] = Path.Combine(dir, "save");
        start.Environment["GAME_CLOUD_DIR"] = cloud ?? Path.Combine(dir, "cloud");
        using Process game = Process.Start(start);
        game.StandardInput.Write(commands);
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        if (!exceptionsExpected) Assert.DoesNotContain("[exception]", output);
        return output;
    }

    // The state a "show PATH" printed (the last one unless nth is given), e.g. "active, text \"105\"".
    public static string Shown(string output, string path, int nth = -1)
    {
        string[] shown = output.Split('\n').Where(l => l.StartsWith("[show] " + path + ": ")).ToArray();
        return shown[nth < 0 ? shown.Length - 1 : nth].Substring(9 + path.Length).Trim();
    }

    public static string SaveFile(string dir) { return Path.Combine(dir, "save", GameController.SAVE_FILENAME); }

    public static PlayerData Load(string dir)
    {
        using FileStream file = File.OpenRead(SaveFile(dir));
        return (PlayerData)new BinaryFormatter().Deserialize(file);
    }

    // Launches once for a fresh save, then lets the test change it.
    public static string WithSave(Action<PlayerData> change)
    {
        string dir = NewDir();
        Run(dir);
        PlayerData data = Load(dir);
        change(data);
        using FileStream file = File.Create(SaveFile(dir));
        new BinaryFormatter().Serialize(file, data);
        return dir;
    }
}
