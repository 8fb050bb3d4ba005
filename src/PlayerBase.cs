/*
 * Holds one player's state for the client: the warrior cards owned, the team order, and profile
 * values such as level, gold and nickname. Cards sit in warriorInventory keyed by their entry, and
 * teams lists entry ids in team order, so the team getters map ids back to cards through
 * GetWarriorCard. Assigning warriors fills the inventory and re-sorts it. BuildFullTeam and
 * BuildFullTeamByAll then fill fullTeam from the team or from the whole inventory. Once HeroData
 * is set, most profile getters read that Lua table and ignore the backing fields their setters
 * write.
 */
using UnityEngine;
using LuaInterface;
using System.Collections.Generic;

public class PlayerBase
{
	/// <summary>
	/// Creates every collection up front, so team and inventory methods work on an empty player
	/// before any server data arrives.
	/// </summary>
	public PlayerBase ()
	{
		token = string.Empty;
		_nickname = string.Empty;
		// Placeholder create time returned while no HeroData is attached.
		_createTime = "1467032473";
		alias = string.Empty;
		_clubName = string.Empty;
		teams = new List<int> ();
		warriorInventory = new Dictionary<int, WarriorCard> ();
		fullTeam = new List<WarriorCard> ();
		sortWarriors = new List<WarriorCard> ();
	}

	#region 卡牌
	public Dictionary<int, WarriorCard> warriorInventory;
	public int warriorCaptain {
		// Index 0 of teams is the captain; with an empty team -1 is passed on, and what
		// GetWarriorCard does with it depends on WarriorCard.IsValidId.
		get { return (teams.Count > 0) ? teams[0] : -1; }
	}
	public WarriorCard captainWarriorCard {
		get { return GetWarriorCard (warriorCaptain); }
	}
	public List<WarriorCard> fullTeam;
	protected List<WarriorCard> sortWarriors;

    public string token;
    public int pid;

	public WarriorCard GetWarriorCard (int id)
	{
		if (!WarriorCard.IsValidId (id)) {
			return null;
		}

		WarriorCard card = null;
		// TryGetValue leaves card null for ids not in the inventory, so unknown ids also yield
		// null.
		warriorInventory.TryGetValue (id, out card);

		return card;
	}

	public IEnumerable<WarriorCard> GetWarriorCards ()
	{
		// Lazy iteration over the live dictionary: changing warriorInventory while a caller is
		// still enumerating throws InvalidOperationException.
		foreach (WarriorCard card in warriorInventory.Values) {
			yield return card;
		}
	}

	public void SortWarriorCard ()
	{
		// Sorts a fresh copy, so the inventory itself and earlier copies are untouched.
		sortWarriors = new List<WarriorCard> (warriorInventory.Values);
		sortWarriors.Sort ((WarriorCard card1, WarriorCard card2) => {
			int idx1 = teams.IndexOf (card1.entry);
			int idx2 = teams.IndexOf (card2.entry);
			// Cards in the team come first, in team order. Other cards go by quality descending,
			// then level descending, then entry ascending. For example quality 5 precedes 4; with
			// equal quality, level 30 precedes 20; if both tie, entry 101 precedes 205.
			if (idx1 >= 0 && idx2 >= 0) {
				return idx1 - idx2;
			} else if (idx1 >= 0) {
				return -1;
			} else if (idx2 >= 0) {
				return 1;
			}

			int quality1 = card1.quality;
			int quality2 = card2.quality;
			if (quality1 == quality2) {
				if (card1.level == card2.level) {
					return card1.entry - card2.entry;
				}
				return card2.level - card1.level;
			}
			return quality2 - quality1; //按品质排序
		});
	}

	public WarriorCard[] GetFightTeamCard ()
	{
		// One slot per team id; a slot is null when its id has no card in the inventory.
		WarriorCard[] cards = new WarriorCard[teams.Count];
		for (int i = 0; i < cards.Length; i++) {
			cards [i] = GetWarriorCard (teams [i]);
		}

		return cards;
	}

	public WarriorCard[] GetFirstTeamCard ()
	{
		// At most the first three ids: 5 team ids give 3 cards, 2 ids give 2.
		WarriorCard[] cards = new WarriorCard[Mathf.Min (3, teams.Count)];
		for (int i = 0; i < cards.Length; i++) {
			cards [i] = GetWarriorCard (teams [i]);
		}
		
		return cards;
	}
	
	public WarriorCard[] GetSecondTeamCard ()
	{
		// Ids from index 3 on: 5 team ids give cards for indices 3 and 4; 3 or fewer give an empty
		// array.
		WarriorCard[] cards = new WarriorCard[(teams.Count <= 3) ? 0 : (teams.Count - 3)];
		for (int i = 0; i < cards.Length; i++) {
			cards [i] = GetWarriorCard (teams [3 + i]);
		}
		
		return cards;
	}

	public void BuildFullTeam ()
	{
		// Refills the same list object, so holders of a fullTeam reference see the new contents.
		fullTeam.Clear ();

        fullTeam.AddRange(GetTrimedFightTeamCard());
	}

	public WarriorCard[] GetTrimedFightTeamCard ()
	{
		List<WarriorCard> cards = new List<WarriorCard> ();
		foreach (int id in teams) {
            // Id 0 marks an empty slot and is skipped; ids missing from the inventory still add a
            // null card.
            if (id != 0)
			    cards.Add (GetWarriorCard (id));
		}

		return cards.ToArray ();
	}

    public void BuildFullTeamByAll()
    {
        fullTeam.Clear();

        foreach (WarriorCard wc in warriorInventory.Values)
        {
            // Takes every non-null card in dictionary order, ignoring team order and the sorted
            // copy.
            if (wc != null)
          	    fullTeam.Add(wc);
        }
    }
	#endregion


	public bool isMainPLayer {
		get { return pid == GameClient.pid; }
	}

	public TextureEx GetIcon ()
	{
		IconTemplate template = TemplateDict<int, IconTemplate>.GetTemplate (icon);
		return new TextureEx ((template == null) ? string.Empty : template.iconPath);
	}

	string _nickname;
	public string nickname {
		get {
			if (HeroData != null) {
				// Direct cast: a non-string value under name throws, while a missing key returns
				// null.
				return (string)HeroData.rawget ("name");
			}
			return _nickname;
		}
		set {
			_nickname = value;
		}
	}
	//  PVP中的全服ID
	public int idServer {
		get;
		set;
	}
	//  世界战斗中的allplayer查询ID（allPlayer的前缀）
	public int wbServer {
		get;
		set;
	}

	int _icon;
	public int icon {
		get {
			if (HeroData != null) {
				// Lua numbers arrive boxed as double, so they are unboxed as double and truncated
				// to int (12.9 becomes 12); a missing key unboxes null and throws.
				return (int)((double)HeroData.rawget ("icon"));
			}
			return _icon;
		}
		set {
			_icon = value;
		}
	}
	int _level;
	public int level {
		get {
			if (HeroData != null) {
				return (int)((double)HeroData.rawget ("level"));
			}
			return _level;
		}
		set {
			_level = value;
		}
	}
	string _createTime;

	public string createTime {
		get {
			if (HeroData != null) {
				// Unlike nickname, "as" gives null for a missing key or for a value that is not a
				// string.
				return HeroData.rawget ("createTime") as string;
			}
			return _createTime;
		}
		set {
			_createTime = value;
		}
	}

	public LuaTable HeroData {
		get;
		set;
	}

	int _exp;
	public int exp {
		get {
			if (HeroData != null) {
				return (int)((double)HeroData.rawget ("exp"));
			}
			return _exp;
		}
		set {
			_exp = value;
		}
	}
	public int combatPower;
	public int sex;
	public string alias;
	public int money;
	int _vipLevel;
	public int vipLevel {
		get {
			if (HeroData != null) {
				return (int)((double)HeroData.rawget ("viplv"));
			}
			return _vipLevel;
		}
		set {
			_vipLevel = value;
		}
	}
	int _diamond;
	public int diamond {
		get {
			if (HeroData != null) {
				return (int)((double)HeroData.rawget ("diamond"));
			}
			return _diamond;
		}
		set {
			_diamond = value;
		}
	}
	int _gold;
	public int gold {
		get {
			if (HeroData != null) {
				return (int)((double)HeroData.rawget ("gold"));
			}
			return _gold;
		}
		set {
			_gold = value;
		}
	}
    
    #region guide
    public int skillPoint;
	protected float skillLastTime;
    public int skillPointAt
    {
        get { return (int)skillLastTime; }
        // Stores Time.time minus the value, and the getter returns that stored time, not the
        // value: setting 10 at Time.time 100.5 stores 90.5 and reads back 90.
        set { skillLastTime = Time.time - value; }
    }

    string _clubName;
    public string clubName
    {
        get 
		{
			if (HeroData != null) {
				return (string)HeroData.rawget ("clubname");
			}
			return _clubName;
		}
        set { _clubName = value; }
    }

    #endregion guide
    public List<WarriorCard> warriors
    {
        set
        {
            // Write-only merge: each card is tied to this player, and a card replaces any earlier
            // one with the same entry. Cards not in the list stay. A null element throws.
            foreach (WarriorCard card in value)
            {
                card.player = this;
                if (warriorInventory.ContainsKey(card.entry))
                    warriorInventory.Remove(card.entry);

                warriorInventory.Add(card.entry, card);
            }

            // Re-sorts after every assignment so sortWarriors reflects the merged inventory.
            SortWarriorCard();
        }
    }

	/// <summary>
	/// Card entry ids in team order: index 0 is the captain, indices 0 to 2 form the first team,
	/// later ones the second, and 0 marks an empty slot.
	/// </summary>
	public List<int> teams;
	public MountCard mountCard;
    public WingCard wingCard;
    public WorldBattleCard worldBattleCard;

    public List<int> passivetalent      { get; set; }   // 玩家被动技能列表

}
