/*
 * Models a wing by level and rank. Level picks a WingCardLevelTemplate for hp, damage, armor and
 * upgrade cost; rank picks a WingCardRankTemplate for model path, bless limits, damage power and
 * reduction. Each has a next template for preview values, and every stat getter returns 0 or empty
 * when its template is absent. OnChangeLevel and OnChangeRank reload these templates, and a level
 * change rebuilds the main player's properties, since WarriorCard.GetWingProperty reads them.
 */
using System.Collections.Generic;

//斗翼
public class WingCard {
	int pid;
	int _level;
	int _rank;
	int _blessPoint;
	int _wingDan;
	string _wingName;

	WingCardLevelTemplate wingCardLevelTemplate;
	WingCardLevelTemplate nextWingCardLevelTemplate;
	WingCardRankTemplate wingCardRankTemplate;
	WingCardRankTemplate nextWingCardRankTemplate;
	public IncrField blessPoint = new IncrField();

	public WingCard() {

	}

	public int level {
		get { return _level; }
		set {
			// Equal values return early, so repeated assignments do nothing.
			if (_level == value) {
				return;
			}
			_level = value;
			OnChangeLevel();
		}
	}

	public int rank {
		get { return _rank; }
		set {
			if (_rank == value) {
				return;
			}
			_rank = value;	
			OnChangeRank();
		}
	}

	public string wingName {
		get { return _wingName; }
	}

	public bool isNextRankReady {
		// Ready when level meets the next rank's need and rank is below the maximum; for example,
		// level 30 with a next rank needing 30 at rank 2 of 5 is ready.
		get { return level >= nextRankNeedLevel && WingCardRankTemplateData.maxRank > rank; }
	}

	public int maxHp {
		get { return null != wingCardLevelTemplate ? wingCardLevelTemplate.maxHp : 0; }
	}

	public int damage {
		get { return null != wingCardLevelTemplate ? wingCardLevelTemplate.damage : 0; }
	}

	public int armor {
		get { return null != wingCardLevelTemplate ? wingCardLevelTemplate.armor : 0; }
	}

	/// <summary>
	/// Upgrade level need items and ignot
	/// </summary>
	public List<KeyValuePair<int, int>> upgradeConsumeList {
		get { return null != wingCardLevelTemplate ? wingCardLevelTemplate.upgradeConsumeList : null; }
	}

	public int nextMaxHp {
		get { return null != nextWingCardLevelTemplate ? nextWingCardLevelTemplate.maxHp : 0; }
	}

	public int nextDamage {
		get { return null != nextWingCardLevelTemplate ? nextWingCardLevelTemplate.damage : 0; }
	}

	public int nextArmor {
		get { return null != nextWingCardLevelTemplate ? nextWingCardLevelTemplate.armor : 0; }
	}

	public string avatarPath {
		get { return null != wingCardRankTemplate ? wingCardRankTemplate.avatarPath : string.Empty; }
	}

	public int minBlessPoint {
		get { return null != wingCardRankTemplate ? wingCardRankTemplate.minBlessPoint : 0; }
	}

	public int maxBlessPoint {
		get { return null != wingCardRankTemplate ? wingCardRankTemplate.maxBlessPoint : 0; }
	}

	public int needLevel {
		get { return null != wingCardRankTemplate ? wingCardRankTemplate.needLevel : 0; }
	}
	
	/// <summary>
	/// 伤害加成
	/// </summary>
	public float dmgPower {
		get { return null != wingCardRankTemplate ? wingCardRankTemplate.dmgPower : 0f; }
	}
	
	/// <summary>
	/// 伤害减免
	/// </summary>
	public float dmgReduction {
		get { return null != wingCardRankTemplate ? wingCardRankTemplate.dmgReduction : 0f; }
	}
	
	public float nextDmgPower{
		get { return null != nextWingCardRankTemplate ? nextWingCardRankTemplate.dmgPower : 0f; }
	}
	
	public float nextDmgReduction {
		get { return null != nextWingCardRankTemplate ? nextWingCardRankTemplate.dmgReduction : 0f; }
	}

	public int nextRankNeedLevel {
		get { return null != nextWingCardRankTemplate ? nextWingCardRankTemplate.needLevel : 0; }
	}

	protected void OnChangeLevel() {
		wingCardLevelTemplate = TemplateDict<int, WingCardLevelTemplate>.GetTemplate(level);
		// At the top level no level+1 template exists, so the next stats read 0.
		nextWingCardLevelTemplate = !TemplateDict<int, WingCardLevelTemplate>.HasTemplate(level + 1) ? null : TemplateDict<int, WingCardLevelTemplate>.GetTemplate(level + 1);
		// Wing stats feed hero properties, so all of them are rebuilt for the main player.
		if (Player.mainPlayer != null) Player.mainPlayer.BuildAllProperty(null);
	}
	
	protected void OnChangeRank() {
		wingCardRankTemplate = TemplateDict<int, WingCardRankTemplate>.GetTemplate(rank);
		nextWingCardRankTemplate = !TemplateDict<int, WingCardRankTemplate>.HasTemplate(rank + 1) ? null :TemplateDict<int, WingCardRankTemplate>.GetTemplate(rank + 1);
		// The displayed wing name follows rank.
		_wingName = GameLocalization.GetWingName(rank);
	}

	protected void OnChangeBlessPoint() {
	}

	protected void OnChangeWingDan() {
	}
}
