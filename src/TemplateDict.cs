// A data table.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TemplateDict<K, T> : MonoBehaviour where T : ITemplate<K>
{
    public List<T> rows = new List<T>();

    /// <summary>
    /// Static, so these lookups are shared by every component of the same closed K,T type. Rows
    /// from several such components merge, and the first to load a key keeps it.
    /// </summary>
    static Dictionary<K, T> templates = new Dictionary<K, T>();
    static List<T> allTemplates = new List<T>();

    void Awake()
    {
        foreach (T template in rows)
        {
            template.Init();
            K key = template.GetKey();
            // Init has already run on a duplicate, but the duplicate then joins neither lookup and
            // OnRowFinished is not called for it.
            if (templates.ContainsKey(key))
            {
                Debug.LogWarning("Duplicated key " + key + " (at " + GetType().Name + " )");
                continue;
            }
            templates.Add(key, template);
            allTemplates.Add(template);
            OnRowFinished(template);
        }
        OnFinished();
    }

    protected virtual void OnRowFinished(T template)
    {
    }

    protected virtual void OnFinished()
    {
    }

    public static T GetTemplate(K key)
    {
        T template;
        // On a miss it logs a warning and returns default(T), which is null for reference types.
        if (!templates.TryGetValue(key, out template))
        {
            Debug.LogWarning("Can't find data with " + key + " (at " + typeof(T).Name + " )");
        }
        return template;
    }

    public static bool HasTemplate(K key)
    {
        return templates.ContainsKey(key);
    }

    public static T[] GetAll()
    {
        // Returns a copy, so callers cannot change the shared list.
        return allTemplates.ToArray();
    }

    public static T Query(Func<T, bool> match)
    {
        // Scans rows in load order and returns the first match, or default(T) if none matches.
        foreach (T template in allTemplates)
        {
            if (match(template))
            {
                return template;
            }
        }
        return default(T);
    }

    public static void Visit(Action<T> visitor)
    {
        foreach (T template in allTemplates)
        {
            visitor(template);
        }
    }
}
