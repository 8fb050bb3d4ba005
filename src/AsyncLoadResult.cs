using UnityEngine;

public class AsyncLoadResult
{
    bool _cancelled = false;
    bool _loaded = false;

    public bool loaded { get { return _loaded; } }
    public bool cancelled { get { return _cancelled; } }

    public bool CancelLoading()
    {
        if (loaded) return false;
        _cancelled = true;
        return true;
    }
    /// <summary>
    /// returns false if the action should not be performed.
    /// </summary>
    /// <returns></returns>
    public bool SetLoaded()
    {
        if (cancelled)
            return false;

        _loaded = true;
        return true;
    }
}
