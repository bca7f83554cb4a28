using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static instances, as in the engine: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the example as a player would, from nothing: typed commands, then what
// the screen and the saved data show.
public abstract class Play
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        Program.Start();
    }

    protected string Printed => output.ToString();

    // Runs the commands and returns what they printed; no script may throw on the way.
    protected string Run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var line in lines) Program.Run(line);
        string printed = output.ToString().Substring(from);
        Assert.DoesNotContain("Exception", printed);
        return printed;
    }

    protected static GameObject Obj(string name) => Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).First();
    protected static T Of<T>(string name) => Obj(name).GetComponent<T>();
    protected static bool Shown(string name) => Engine.objects.Any(o => o.name == name && o.activeInHierarchy);
    protected static int Coins => PlayerPrefs.GetInt("totalCoins_Earned");

    // From the menu into scene 2 at that level (not 1 or 5, which skip plane selection), with plane 0.
    protected void StartLevel(int level) => Run("click Menus_Script_Handler PlayLevel " + level,
        "click Menus_Script_Handler planeSelectedStartPlaying 0", "click Menus_Script_Handler startPlayingGame", "wait 0.1");

    // The whole bus in the spot for as long as the parking image takes to fill.
    protected void Park(int spot) => Run($"enter playerbus ParkingSpot_{spot}", $"enter Fronttrigger ParkingSpot_{spot}",
        $"enter BackTrigger ParkingSpot_{spot}", "wait 20.1");
}
