// Stand-in for the DebugConsole script: keeps the registered commands and watched variables; there is no on-screen console
// here: a line typed into its input runs the command its first word names, and the answer goes to the log.
using System;
using System.Collections.Generic;

public class DebugConsole
{
    public delegate object DebugCommand(string[] args);

    private static readonly Dictionary<string, DebugCommand> commands = new Dictionary<string, DebugCommand>();

    public static void RegisterCommand(string commandString, DebugCommand commandCallback)
    {
        commands[commandString] = commandCallback;
    }

    // the console's input line: its words, the first naming the command
    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        DebugCommand command;
        if (words.Length == 0)
            return;
        if (commands.TryGetValue(words[0], out command))
            UnityEngine.Debug.Log(command(words));
        else
            UnityEngine.Debug.Log("Unknown command: " + words[0]);
    }
}

// A named value shown by the console; subclasses give it a type.
public abstract class WatchVarBase
{
    protected object _value;
    private readonly string name;

    public WatchVarBase(string name)
    {
        this.name = name;
    }

    public WatchVarBase(string name, object val)
        : this(name)
    {
        _value = val;
    }
}
