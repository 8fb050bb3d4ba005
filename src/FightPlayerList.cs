/*
 * Holds the battle-side data for one participant and turns it into per-warrior combat stats.
 * Warrior cards and their matching property records sit in parallel lists that are paired by
 * index. AddWarriorByOut and AddPropertyByOut append to these lists, and BuildProperty then copies
 * each record into the card at the same position, so both lists must be filled in the same order.
 * BuildPlayer wraps the same data in a Player object and links every non-null warrior card back to
 * it. FightPlayerList groups such participants into allied and enemy lists.
 */
using System;
using System.Collections.Generic;

/**
 * 战斗相关的角色属性对象。
 */
public class FightPlayer
{
    public int pid;
    private string _nickname = string.Empty;
	private int _level;
    private int _areslv;
	private int _fightPower;
    private int _pkScore;
    private int _pkRecord;
    private int _pkBuffLv;
    private int _pkServer;    
    private int _wingRank;
    private int _wingLv;
    private List<int> _passivetalent;

    public List<WarriorCard> _warriors;
    public List<WarriorCard> _helpwarriors;
    public List<int> _funnelstars;
    public List<PropertyFromLua> _warriorsproperty;
    public List<PropertyFromLua> _helpwarriorsproperty;

    /// <summary>
    /// True when this participant's pid equals the main player's pid; it reads Player.mainPlayer,
    /// so that must be set before this is used.
    /// </summary>
    public bool isMainPLayer
    {
        get { return pid == Player.mainPlayer.pid; }
    }

    public string nickname
    {
        get { return _nickname; }
        set { _nickname = value; }
    }

    public int level
    {
        get { return _level; }
        set { _level = value; }
    }

    public int areslv
    {
        get { return _areslv; }
        set { _areslv = value; }
    }

    public int fightPower
    {
        get { return _fightPower; }
        set { _fightPower = value; }
    }
    
    public int pkScore
    {
        get { return _pkScore; }
        set { _pkScore = value; }
    }
    public int pkRecord
    {
        get { return _pkRecord; }
        set { _pkRecord = value; }
    }
    public int pkBuffLv
    {
        get { return _pkBuffLv; }
        set { _pkBuffLv = value; }
    }
    public int pkServer
    {
        get { return _pkServer; }
        set { _pkServer = value; }
    }

    public int wingRank
    {
        get { return _wingRank; }
        set { _wingRank = value; }
    }

    public int wingLv
    {
        get { return _wingLv; }
        set { _wingLv = value; }
    }

    public List<int> passivetalent
    {
        get { return _passivetalent; }
        set { _passivetalent = value; }
    }

    public List<WarriorCard> warriors
    {
        get { return _warriors; }
        set { _warriors = value; }
    }

    public List<WarriorCard> helpwarriors
    {
        get { return _helpwarriors; }
        set { _helpwarriors = value; }
    }

    public List<int> funnelstars
    {
        get { return _funnelstars; }
        set { _funnelstars = value; }
    }

    /// <summary>
    /// Property records for warriors, kept index-aligned with warriors so that element i describes
    /// warriors[i].
    /// </summary>
    public List<PropertyFromLua> propertys
    {
        get { return _warriorsproperty; }
        set { _warriorsproperty = value; }
    }

    /// <summary>
    /// Property records for help warriors, index-aligned with helpwarriors in the same way.
    /// </summary>
    public List<PropertyFromLua> helppropertys
    {
        get { return _helpwarriorsproperty; }
        set { _helpwarriorsproperty = value; }
    }

    /// <summary>
    /// Copies each property record onto the warrior card with the same index. It creates the card's
    /// final Property on first use and links the card back to this participant. Cards past the end
    /// of the property list are left unchanged, so two warriors and one record update only the
    /// first card. Help warriors go through the same mapping when that list is set, but they get no
    /// funnel star.
    /// </summary>
    public void BuildProperty()
    {
        // With no property records nothing is built, and help warriors are skipped too.
        if(null == propertys) return;
        for(int i = 0; i < warriors.Count; i++)
        {
            if(propertys.Count > i)
            {
                warriors[i].fightplayer = this;
                PropertyFromLua pft = propertys[i];
                if (warriors[i].finalProperty == null)
                {
                    warriors[i].finalProperty = new Property();
                }
                warriors[i].finalProperty.maxHP = pft.HP;
                warriors[i].finalProperty.damage = pft.Damage;
                // Armor is the sum of both defences: 300 physical and 200 magic give 500. Each
                // defence is also kept separately below.
                warriors[i].finalProperty.armor = 
                    pft.PhysicDefence + pft.MagicDefence;
                // Ratios arrive as thousandths, so a CritDmg of 1500 becomes 1.5 and a
                // DmgPercentUp of 250 becomes 0.25.
                warriors[i].finalProperty.critDmgRatio = pft.CritDmg/1000.0f;
                warriors[i].finalProperty.dmgPower = pft.DmgPercentUp/1000.0f;
                warriors[i].finalProperty.dmgReduction = pft.DmgPercentDown/1000.0f;
                warriors[i].finalProperty.hit = pft.Hit;
                warriors[i].finalProperty.FinalDmgUp = pft.DmgUp;
                warriors[i].finalProperty.FinalDmgDown = pft.DmgDown;
                warriors[i].finalProperty.Resist = pft.Resist;
                warriors[i].finalProperty.PhysicDef = pft.PhysicDefence;
                warriors[i].finalProperty.MagicDef = pft.MagicDefence;
                warriors[i].finalProperty.curHP = pft.curHP;
                warriors[i].finalProperty.StormDefence = pft.StormDefence;
                warriors[i].finalProperty.StrategyDefence = pft.StrategyDefence;
                warriors[i].finalProperty.NaturalDefence = pft.NaturalDefence;
                warriors[i].finalProperty.CareerDefDec = pft.CareerDefDec;
                warriors[i].finalProperty.BuffDmgUp = pft.BuffDmgUp;
                warriors[i].finalProperty.crit = pft.Crit;
                warriors[i].finalProperty.dodge = pft.Dodge;
                // Cooldown is fixed at 10 rather than taken from the record.
                warriors[i].finalProperty.cooldown = 10f;

                // Funnel stars are optional and also index-aligned; when the list is shorter, the
                // later cards keep their funnelstar.
                if(null != funnelstars && i < funnelstars.Count)
                {
                    warriors[i].funnelstar = funnelstars[i];
                }
                // Attaches the Lua template looked up by this card's entry.
                warriors[i].luatemplate = 
                    TemplateLuaData.GetWarriorCardTemplateData(warriors[i].entry);
            }
        }
        if(null != helpwarriors)
        {
            for(int i = 0; i < helpwarriors.Count; i++)
            {
                if(helppropertys.Count > i)
                {
                    helpwarriors[i].fightplayer = this;
                    PropertyFromLua pftb = helppropertys[i];
                    if (helpwarriors[i].finalProperty == null)
                    {
                        helpwarriors[i].finalProperty = new Property();
                    }
                    helpwarriors[i].finalProperty.maxHP = pftb.HP;
                    helpwarriors[i].finalProperty.damage = pftb.Damage;
                    helpwarriors[i].finalProperty.armor = 
                        pftb.PhysicDefence + pftb.MagicDefence;
                    helpwarriors[i].finalProperty.critDmgRatio = pftb.CritDmg/1000.0f;
                    helpwarriors[i].finalProperty.dmgPower = pftb.DmgPercentUp/1000.0f;
                    helpwarriors[i].finalProperty.dmgReduction = pftb.DmgPercentDown/1000.0f;
                    helpwarriors[i].finalProperty.hit = pftb.Hit;
                    helpwarriors[i].finalProperty.FinalDmgUp = pftb.DmgUp;
                    helpwarriors[i].finalProperty.FinalDmgDown = pftb.DmgDown;
                    helpwarriors[i].finalProperty.Resist = pftb.Resist;
                    helpwarriors[i].finalProperty.PhysicDef = pftb.PhysicDefence;
                    helpwarriors[i].finalProperty.MagicDef = pftb.MagicDefence;
                    helpwarriors[i].finalProperty.curHP = pftb.curHP;
                    helpwarriors[i].finalProperty.StormDefence = pftb.StormDefence;
                    helpwarriors[i].finalProperty.StrategyDefence = pftb.StrategyDefence;
                    helpwarriors[i].finalProperty.NaturalDefence = pftb.NaturalDefence;
                    helpwarriors[i].finalProperty.CareerDefDec = pftb.CareerDefDec;
                    helpwarriors[i].finalProperty.BuffDmgUp = pftb.BuffDmgUp;
                    helpwarriors[i].finalProperty.crit = pftb.Crit;
                    helpwarriors[i].finalProperty.dodge = pftb.Dodge;     
                    helpwarriors[i].finalProperty.cooldown = 10f;               
                    helpwarriors[i].luatemplate = 
                        TemplateLuaData.GetWarriorCardTemplateData(helpwarriors[i].entry);
                }
            }
        }
    }

    /// <summary>
    /// Appends one property record built from the combat template for the given creature entry,
    /// creating the list on first use. An unknown entry or a null record adds nothing.
    /// </summary>
    public void AddPropertyByOut(int nCreatureEntry)
    {
        if(null == _warriorsproperty)
        {
            _warriorsproperty = new List<PropertyFromLua>();
        } 

        CreatureCombatPropTemplate creatureCombatPropTemplate = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(nCreatureEntry);
        if(creatureCombatPropTemplate == null) return;
		
        PropertyFromLua pft = PropertyFromLua.OutputProperty(creatureCombatPropTemplate);

        if(pft!=null)
        {
            _warriorsproperty.Add(pft);
        }
    }
    
    /// <summary>
    /// Asks the Lua function GetExpEnemyWarrior for the warrior at index and appends a card filled
    /// from the first returned value, read as a table. The table also overwrites this participant's
    /// nickname, level and pid, so after several calls those values come from the last one. A null
    /// table adds nothing.
    /// </summary>
    public void AddWarriorByOut(int index)
    {
        if (null == warriors)
        {
            warriors = new List<WarriorCard>();
        }
        LuaInterface.LuaTable ldtable = (LuaInterface.LuaTable)(LuaSystem.Instance().CacheCall("GetExpEnemyWarrior", new object[] { index})[0]);

        if (null != ldtable)
        {
            nickname = (string)ldtable.rawget("nickname");
            // Lua numbers come back as double, so each one is unboxed to double before being
            // narrowed to int or float.
            level = (int)(double)ldtable.rawget("mainlevel");
            pid = (int)(double)ldtable.rawget("mainpid");

            WarriorCard wcard = new WarriorCard();

            wcard.entry = (int)(double)ldtable.rawget("entry");
            wcard.pid = (int)(double)ldtable.rawget("pid");
            wcard.itemStarExp = (int)(double)ldtable.rawget("itemStarExp");
            wcard.level = (int)(double)ldtable.rawget("level");
            wcard.stars = (int)(double)ldtable.rawget("stars");
            wcard.hppercent = (float)(double)ldtable.rawget("hppercent");
            wcard.itemLevel = (int)(double)ldtable.rawget("itemLevel");
            wcard.deifyEnhanceLevel = (int)(double)ldtable.rawget("deifyEnhanceLevel");
            wcard.exp = (int)(double)ldtable.rawget("exp");
            wcard.itemStars = (int)(double)ldtable.rawget("itemStars");
            wcard.quality = (int)(double)ldtable.rawget("quality");
            wcard.awaken = (int)(double)ldtable.rawget("awaken");

            warriors.Add(wcard);
            // Releases the Lua table reference once every field has been read.
            ldtable.Dispose();
        }  
    }

    /// <summary>
    /// Builds a Player from this participant's fields and sets it as the owner of each non-null
    /// warrior. Each such warrior's entry is added to the player's teams in list order. The Player
    /// is given this same warriors list, not a new one.
    /// </summary>
    public void BuildPlayer()
    {
        Player p = new Player();
        p.pid = pid;
        p.level = level;
        p.nickname = nickname;
        p.wingCard = new WingCard();
		// wingRank packs rank and level as rank*100+level, so 305 gives rank 3 and level 5.
		p.wingCard.rank = wingRank/100;
        p.wingCard.level = wingRank%100;
        p.warriors = warriors;
        p.passivetalent = passivetalent;
        
        for(int n=0; n < warriors.Count; n++)
        {
            if (null != warriors[n])
            {
                p.teams.Add(warriors[n].entry);
                warriors[n].player = p; 
            }
        }
    }
}

/**
 * 战斗相关的角色属性对象。
 */
public class FightPlayerList
{
    public long leaderid;
    /// <summary>
    /// Allied participants; the FightPlayers property reads and writes this same field.
    /// </summary>
    public List<FightPlayer> _FightPlayers;
    public List<FightPlayer> _EnemyFightPlayers;

    public List<FightPlayer> FightPlayers
    {
        get { return _FightPlayers; }
        set { _FightPlayers = value; }
    }

    public List<FightPlayer> EnemyFightPlayers
    {
        get { return _EnemyFightPlayers; }
        set { _EnemyFightPlayers = value; }
    }
}
