/*
 * Answers level-gate questions about systems by scanning GetAll on each call.
 */
using UnityEngine;

public class SystemRequestTemplateData : TemplateDict<int, SystemRequestTemplate>
{
    /// <summary>
    /// Only the first row in GetAll order whose system matches decides the answer: true when its
    /// level is at most currentLV, false otherwise. No match gives false. Example: a first match at
    /// level 10 with currentLV 8 gives false.
    /// </summary>
    public static bool CanActiveSystem(SystemType type,int currentLV)
    {
        var all = GetAll();
        for( int i=0;i<all.Length;i++)
        {
            if (all[i].system!=(int)type)
            {
                continue;
            }
            if (all[i].level <= currentLV)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Returns the row with the lowest level above currentLV, keeping the earlier row on ties, or
    /// null when no level is higher. Example: levels 5, 10 and 15 with currentLV 7 give the
    /// level-10 row.
    /// </summary>
    public static SystemRequestTemplate GetUnactiveTemplateByLevel(int currentLV)
    {
        SystemRequestTemplate ret = null;
        var all = GetAll();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].level <= currentLV)
            {
                continue;
            }
            if (ret == null)
            {
                ret = all[i];
            }
            else if (ret.level > all[i].level)
            {
                ret = all[i];
            }
        }
        return ret;
    }
}
