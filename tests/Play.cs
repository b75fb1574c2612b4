using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example as a player would: a new run from a scene, then the typed
// commands; returns what the player saw and heard.
public static class Play
{
    public static string Run(string scene, params string[] commands)
    {
        // A new run of the program starts with the scripts' statics unset.
        foreach (var type in typeof(EventManager).Assembly.GetTypes())
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
        var output = new StringWriter();
        Engine.Out = output;
        Program.Start(scene);
        foreach (var command in commands) More(command);
        return output.ToString();
    }

    // More commands in the same run; the output since the last call.
    public static string More(params string[] commands)
    {
        var output = (StringWriter)Engine.Out;
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands) Program.Command(command);
        return output.ToString().Substring(from);
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
}
