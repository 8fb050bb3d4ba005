/*
 * Picks the LevelScript for the level being loaded from a list of type-and-entry pairs set in the
 * inspector. Awake deactivates every listed script. Start reads the current level's type, and for
 * some types its entry, finds the matching script, activates it, stores it statically and calls
 * Init. Expedition levels reuse the Stage entries.
 */
using UnityEngine;
using System;

public class LevelSelector : MonoBehaviour
{
    [Serializable]
    public class LevelEntry
    {
        public LevelTypes type = LevelTypes.Stage;
        public int entry;
        public LevelScript level;
    }

    public LevelEntry[] levels;

    /// <summary>
    /// Static, so it keeps the last chosen script until another Start replaces it.
    /// </summary>
    private static LevelScript curLevelScript;
    public static LevelScript CurLevelSript { get { return curLevelScript; } }

    private void Awake()
    {
        foreach (LevelEntry entry in levels)
        {
            if (entry == null || entry.level == null)
                continue;

            entry.level.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first entry of the given type. With entry -1 any entry of that type matches;
    /// otherwise e.entry must equal entry. For example, with (Stage,1) and (Stage,2), a call for 2
    /// returns the second and a call with -1 returns the first. Returns null when nothing matches.
    /// </summary>
    private LevelScript GetLevelScript(LevelTypes levelType, int entry = -1)
    {
        foreach (LevelEntry e in levels)
        {
            if (e.type == levelType)
            {
                if (entry == -1)
                {
                    return e.level;
                }
                else if (e.entry == entry)
                {
                    return e.level;
                }
            }
                
        }
        return null;
    }

	/// <summary>
	/// Does not stop at a match, so the last entry with the requested number wins. Along the way,
	/// every inactive entry of this type numbered 100 is activated when 100 is not the requested
	/// entry.
	/// </summary>
	private LevelScript GetExpeditionLevelScript(LevelTypes levelType, int entry = -1)
	{
        LevelScript level = null;
		foreach (LevelEntry e in levels)
		{
			if (e.type == levelType)
			{
				if (e.entry == entry)
				{
                    level = e.level;
				}
                else if (e.entry == 100 && e.level.gameObject.activeSelf == false)
                {// Exped
                    e.level.gameObject.SetActive(true);
                }
			}
			
		}

		return level;
	}

    void Start()
    {
        // With no current level there is nothing to choose.
        if (LevelLoader.Instance.CurLevel == null) {
            return;
        }

        LevelTypes type = LevelLoader.Instance.CurLevel.LevelType;

        LevelScript level = null;

        switch (type)
        {
            case LevelTypes.Stage:
                level = GetLevelScript(type, LevelStage.current.entry);
                break;
            case LevelTypes.TreasureStage:
                level = GetLevelScript(type, LevelTreasureStage.current.entry);
                break;
            case LevelTypes.FirendBoss:
                level = GetLevelScript(type);
                break;
            case LevelTypes.Tournament:
                level = GetLevelScript(type, LevelTournament.current.entry);
                break;
            // WingTower leaves level null, so it ends at the warning below.
            case LevelTypes.WingTower:
                break;
            case LevelTypes.GuideStage:
                level = GetLevelScript(type);
                break;
            case LevelTypes.Crusade:
                level = GetLevelScript(type);
                break;
            case LevelTypes.PvP2:
                level = GetLevelScript(type);
                break;
            case LevelTypes.GVE:
                level = GetLevelScript(type, LevelGvEStage.current.entry);
                break;
            case LevelTypes.WorldBoss:
                level = GetLevelScript(type);
                break;
            case LevelTypes.WorldStage:
                level = GetLevelScript(type, LevelWorldStage.current.entry);
                break;
            case LevelTypes.PK:
                level = GetLevelScript(type);
                break;
            case LevelTypes.PKBattle:
                level = GetLevelScript(type, LevelPKBattle.current.entryLevelID);
                break;
            case LevelTypes.ClubStage:
                level = GetLevelScript(type);
                break;

			// Expedition searches among the Stage entries.
			case LevelTypes.Expedition:
				level = GetExpeditionLevelScript(LevelTypes.Stage, LevelExpedition.current.entry);
				break;
            case LevelTypes.Lua:
                level = GetLevelScript(type);
                break;
            default:
                level = GetLevelScript(type);
                break;
        }

        // check need auto - show autoFigh btn or not
        FightMgr.SetAutoBtnState(type);

        // The auto button state is set before this check, so it is updated even when no script is
        // found.
        if (level == null)
        {
            Debug.LogWarning("Can't find level for " + type);
            return;
        }

        // Activated before Init so the script's GameObject is live when it initializes.
        curLevelScript = level;
        level.gameObject.SetActive(true);
        level.Init();
    }
}
