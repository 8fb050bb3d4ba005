// Stand-in for the DebugConsole script: keeps the registered commands and watched variables; there is no on-screen console here.
using System.Collections.Generic;

public class DebugConsole
{
    public delegate object DebugCommand(string[] args);

    private static readonly Dictionary<string, DebugCommand> commands = new Dictionary<string, DebugCommand>();

    public static void RegisterCommand(string commandString, DebugCommand commandCallback)
    {
        commands[commandString] = commandCallback;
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
