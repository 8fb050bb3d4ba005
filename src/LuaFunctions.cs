// Names of the Lua functions that the C# side calls at fixed points of a scene load.
public static class LuaFunctions
{
    public const string OnSceneLoaded = "OnSceneLoaded";
    public const string OnSceneLoadedCheck = "OnSceneLoadedCheck";
    public const string OnSceneLoadedForceCheck = "OnSceneLoadedForceCheck";
    public const string OnFinishLoading = "OnFinishLoading";
}
