/*
 * Holds one mount card's trained attribute values and derives its base stats, bless-point range,
 * consumption costs and training caps from two templates looked up by rank. Setting rank to a new
 * value reloads both templates and the localized name, then rebuilds the main player's properties
 * if this card's pid matches that player. A new card starts with rank 0, so assigning 0 changes
 * nothing and leaves the templates null; every derived getter then returns 0, an empty string, an
 * empty dictionary or null.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MountCard
{
	//坐骑培养型模板
	private MountCardTrainTemplate mountCardTrainTemplate;
	//坐骑卡进阶模板
	private MountCardRankTemplate mountCardRankTemplate;

	//坐骑卡 pid
	public int pid;

	//已培养的生命值上限
	public int maxHpTrained;

	//已培养的攻击力
	public int damageTrained;
	
	//已培养的护甲值
	public int armorTrained;

	//已培养的暴击率
	public int critTrained;
	
	//已培养的闪避率
	public int dodgeTrained;

	//坐骑当前祝福值
	public IncrField blessPoint;


	//坐骑等级(阶数)
	private int _level;
	
	//坐骑当前星数
	private int _rank;
	
	//坐骑当前祝福值
	private int _blessPoint;

	//坐骑名字
	private string _mountName;
	
	public MountCard()
	{
		blessPoint = new IncrField();
	}
	
	public int rank
	{
		get {return _rank;}
		set
		{
			// Equal values skip the template lookups and the player rebuild, so assigning 0 to a
			// new card never loads templates.
			if (_rank == value)
				return;

			_rank = value;
			OnChangeRank();
		}
	}

	public string mountName
	{
		get
		{
			return _mountName;
		}
	}

	//是否可进阶
	public bool isNextRankReady
	{
		get
		{
			// Advancing needs both a rank below MountCardRankTemplateData.maxRank and all five
			// trained attributes at their caps. For example, at maxRank this is false even when
			// every attribute is fully trained.
			return rank < MountCardRankTemplateData.maxRank && trainAttrMax;
		}
	}

	//查看本星所有属性达到培养上限
	public bool trainAttrMax
	{
		get 
		{
			// Each trained value is compared with its cap from the train template. With no
			// template loaded every cap is 0, so any non-negative trained values count as maxed.
			if (armorTrained < maxArmorTrained)
				return false;
			if (maxHpTrained < maxMaxHpTrained)
				return false;
			if (damageTrained < maxDamageTrained)
				return false;
			if (critTrained < maxCritTrained)
				return false;
			if (dodgeTrained < maxDodgeTrained)
				return false;

			return true;
		}
	}
	
	public string avatarPath
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.avatarPath : string.Empty;
		}
	}

	public int maxHp
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.maxHp : 0;
		}
	}
	
	public int damage
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.damage : 0;
		}
	}
	
	public int armor
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.armor : 0;
		}
	}

	public int crit
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.crit : 0;
		}
	}

	public int dodge
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.dodge : 0;
		}
	}
	
	public int minBlessPoint
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.minBlessPoint : 0;
		}
	}

	public int maxBlessPoint
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.maxBlessPoint : 0;
		}
	}

	public int disMountEffect
	{
		get
		{
			return mountCardRankTemplate != null ? mountCardRankTemplate.disMountEffect : 0;
		}
	}

	public Dictionary<int, int> consumeMap
	{
		get 
		{
			// An empty dictionary is returned when no rank template is loaded, so callers never
			// get null here, unlike trainConsumeList.
			return mountCardRankTemplate != null ? mountCardRankTemplate.consumeList : new Dictionary<int, int>();
		}
	}

	public int maxMaxHpTrained
	{
		get
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.maxHp : 0;
		}
	}

	public int maxDamageTrained
	{
		get 
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.damage : 0;
		}
	}

	public int maxArmorTrained
	{
		get 
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.armor : 0;
		}
	}

	public int maxCritTrained
	{
		get 
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.crit : 0;
		}
	}

	public int maxDodgeTrained
	{
		get 
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.dodge : 0;
		}
	}

	public int maxHpPerStar
	{
		get
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.maxHpPerStar : 0;
		}
	}

	public int damagePerStar
	{
		get
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.damagePerStar : 0;
		}
	}

	public int armorPerStar
	{
		get
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.armorPerStar : 0;
		}
	}

	public int critPerStar
	{
		get
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.critPerStar : 0;
		}
	}

	public int dodgePerStar
	{
		get
		{
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.dodgePerStar : 0;
		}
	}

	public List<KeyValuePair<int, int>> trainConsumeList
	{
		get
		{
			// Returns null rather than an empty list when no train template is loaded, so callers
			// must check for it.
			return mountCardTrainTemplate != null ? mountCardTrainTemplate.trainConsumeList : null;
		}
	}
	
	protected void OnChangeRank()
	{
		// Both templates and the name use the same rank value as their key.
		mountCardRankTemplate = TemplateDict<int, MountCardRankTemplate>.GetTemplate(rank);
		mountCardTrainTemplate = TemplateDict<int, MountCardTrainTemplate>.GetTemplate(rank);
		_mountName = GameLocalization.GetMountName(rank);
		// The rebuild happens only for the main player's own card, and only after the templates
		// and name have been replaced.
		if (Player.mainPlayer != null && Player.mainPlayer.pid == pid)
			Player.mainPlayer.BuildAllProperty();
	}
	
	protected void OnChangeBlessPoint()
	{
	}
}
