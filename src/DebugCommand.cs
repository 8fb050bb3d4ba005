/*
 * Builds a console command table by reflection. Init scans GMCommand's static methods for
 * GMCommandHandlerAttribute, maps each command string to its method, and registers one console
 * callback per command. Every callback dispatches on the typed first word rather than on the
 * command it was registered for, and lowercases that word and all arguments. It then invokes the
 * matched handler with the remaining words as a List<string> and returns the result as the console
 * reply. Init must run before the console can reach any handler, and calling it again rebuilds the
 * table.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;

[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
class GMCommandHandlerAttribute : Attribute
{
    public GMCommandHandlerAttribute(string cmd)
    {
        command = cmd;
    }

    //CommandName
    public string command { get; protected set; }

}

public static class GMCommand
{
    static Dictionary<string, MethodInfo> handlerTable = new Dictionary<string, MethodInfo>();

    //建立从命令到函数的查询表
    public static void Init()
    {
        handlerTable.Clear();
        MethodInfo[] infos = typeof(GMCommand).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (MethodInfo info in infos)
        {
            GMCommandHandlerAttribute[] attrs = info.GetCustomAttributes(typeof(GMCommandHandlerAttribute), false) as GMCommandHandlerAttribute[];
            foreach (GMCommandHandlerAttribute attr in attrs)
            {
                // When two methods claim the same command, the first one returned by reflection
                // keeps it and the other is skipped with a warning.
                if (handlerTable.ContainsKey(attr.command))
                {
                    UnityEngine.Debug.LogWarning("Command " + attr.command + " has duplicated handler.");
                    continue;
                }

                handlerTable.Add(attr.command, info);
                string command = attr.command;
                DebugConsole.DebugCommand callback = (string[] args) =>
                {
                    if (args.Length <= 0)
                    {
                        return "Empty command";
                    }

                    string cmd = args[0].ToLower();
                    List<string> arg = new List<string>();
                    for (int argIndex = 1; argIndex < args.Length; argIndex++)
                    {
                        arg.Add(args[argIndex].ToLower());
                    }

                    MethodInfo method;
                    if (handlerTable.TryGetValue(cmd, out method))
                    {
                        return method.Invoke(null, new object[] { arg });
                    }

                    return "Unknown command: " + cmd;
                };

                DebugConsole.RegisterCommand(command, callback);

            }
        }
    }

    [GMCommandHandlerAttribute("echo")]
    static object echo(List<string> args)
    {
        return "echo: " + string.Join(" ", args.ToArray());
    }

    [GMCommandHandlerAttribute("showfps")]
    static object showfps(List<string> args)
    {
        if (args.Count <= 0)
        {
            return "showfps: invalid args with " + string.Join(" ", args.ToArray());
        }

        // Arguments arrive lowercased, so "TRUE" also enables it, and any other word disables it.
        GameSetting.ShowFps = args[0] == "true";
        return "showfps: " + GameSetting.ShowFps.ToString();
    }
}
