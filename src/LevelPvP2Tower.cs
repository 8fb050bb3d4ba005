/*
 * Runs a defensive tower with a simple targeting AI: it keeps a valid enemy within attackRadius,
 * otherwise takes the nearest one, and casts whatever its spell rule selects when the target is in
 * spell range. Damage events can hand it an attacker as a target and release staged monsters at hp
 * thresholds. Optionally, a coroutine shows a hostile circle while the active warrior is near.
 * Start subscribes the damage handler and OnDestroy unsubscribes it. OnDead disables the tower's
 * nav obstacle and clears the warning and its coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class TowerHpCallMonster
{
	/// <summary>
	/// A fraction of max hp, compared against hp divided by maxHp.
	/// </summary>
	public float fHpPercent;
	/// <summary>
	/// Its child objects are the monsters released when the threshold is reached.
	/// </summary>
	public GameObject StageCreature;
};

public class LevelPvP2Tower : LevelPvP2Building
{
    public SpellCastRuleBase spellCastRule = null;
    public float attackRadius = 5.0f;
    public bool showWarning = false;
	
	public TowerHpCallMonster[] vecTowerHpCallMonster = null;

    public GameObject objObstacle = null;

    private System.Func<GameUnit> curTargetRefGetter = null;
    private GameUnit curTarget
    {
        get { return curTargetRefGetter == null ? null : curTargetRefGetter(); }
        set { curTargetRefGetter = value == null ? null : value.MakeSafeRef(); }
    }
    private GameUnitWarningIndicatorBase warningIndicator = null;

    protected override void Start()
    {
        base.Start();

        if (objObstacle != null)
        {
			// Unparenting leaves the obstacle at its world position, independent of the tower's
			// hierarchy.
			objObstacle.transform.parent = null;
            objObstacle.SetActive(true);
        }

        LevelScript.ReportGameUnitSpawn(this);

        // AI
        if (spellCastRule == null) 
        {
            // Falls back to DefaultSpellCastRule when no rule is assigned, so UpdateSimpleAI
            // always has a rule to ask.
            spellCastRule = gameObject.AddComponent<DefaultSpellCastRule>();
        }

        if (showWarning)
        {
            StartCoroutine(ShowWarningCheck());
        }

        this.onGetDamage += OnGetDamage;
    }
    private void OnDestroy()
    {
        this.onGetDamage -= OnGetDamage;
    }
    private IEnumerator ShowWarningCheck()
    {
        // Waits until an active warrior exists before measuring distances.
        while (FightMgr.Instance.activeWarrior == null)
        {
            yield return null;
        }
        while (true)
        {
            float mag = (FightMgr.Instance.activeWarrior.transform.position - transform.position).magnitude;
            // The extra 0.5 makes the circle appear slightly before the warrior is actually in
            // range.
            if (mag < attackRadius+0.5f)
            {
                ShowCircleWarning(attackRadius, SpellWarningType.Hostile);
            }
            else
            {
                RemoveWarning();
            }

            // Exits once the tower is dead; OnDead's StopAllCoroutines also ends this loop.
            if (isDead) yield break;
            yield return null;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (LoadingPanel.isLoading) return;
        UpdateSimpleAI();
    }

    private void UpdateSimpleAI()
    {
        if (isDead) return;
        // No new target or cast is chosen while a spell is still processing.
        if (isSpellProcessing) return;

        if (!IsValidTarget(curTarget))
        {
            GameUnit gameunit = FindNearestEnemy(attackRadius);
            curTarget = gameunit;
        }
        if (curTarget == null) return;
        int spellId = spellCastRule.SelectSpell(this, curTarget);
        // A result of -1 means the rule picked no spell this frame.
        if (spellId != -1)
        {
            GameUnit target = SelectTarget(spellId, curTarget);
            if (IsTargetInSpellRange(spellId, target))
            {
                Cast(spellId, target);
            }
        }
    }

	public void RemoveWarning()
	{
		if (warningIndicator != null)
		{
			if (!warningIndicator.destroyed) Destroy(warningIndicator.gameObject);
			warningIndicator = null;
		}
	}

	protected void ShowCircleWarning(float radius, SpellWarningType warningType)
	{
		// Only one indicator exists at a time, so calling this every frame is cheap.
		if (warningIndicator != null) return;
        GameObject indicator = new GameObject("indicator");
        // The indicator is attached under Avatar to take its position, then unparented so it stays
        // at that world point.
        indicator.transform.AttachTo(transform.Find("Avatar"), true);
        indicator.transform.localPosition = new Vector3(0, 0.1f, 0);
        indicator.transform.parent = null;
		indicator.transform.localScale = Vector3.one;
		
		Color color0, color1, outlineColor;
		NormalSpellBase.GetDefaultWarningColor(warningType, out color0, out color1, out outlineColor);
		
		GameUnitCircleIndicator ind = indicator.AddComponent<GameUnitCircleIndicator>();
		ind.radius = radius;
		ind.color = color0;
        ind.outlineColor = outlineColor;
		ind.width = 0.0f;
		
		GameUnitWarningIndicatorTween tween = indicator.AddComponent<GameUnitWarningIndicatorTween>();
		tween.color0 = color0;
		tween.color1 = color1;
        tween.tweenTime = 0.5f;
		
		warningIndicator = ind;
	}

    protected void OnGetDamage(GetDamageEventParam getDmgEventParam)
    {
        // An attacker is adopted only when the tower has no target and the attacker is within
        // range.
        if (curTarget == null && IsValidTarget(getDmgEventParam.source))
        {
            curTarget = getDmgEventParam.source;
        }

		// 塔到一定hp后 有怪物出来
		if (vecTowerHpCallMonster != null && vecTowerHpCallMonster.Length >0)
		{
			float curHp = hp/maxHp;
			for(int i = 0;i < vecTowerHpCallMonster.Length;i++)
			{
				// Example: at 40 of 100 hp the fraction is 0.4, so entries of 0.5 and above fire.
				// Their children are unparented, so a later hit finds no children left and
				// releases nothing twice.
				if (curHp <= vecTowerHpCallMonster[i].fHpPercent 
					&& vecTowerHpCallMonster[i].StageCreature != null
					)
				{
					List<Transform> vecMonster=new List<Transform>();
					for (int j = 0;j < vecTowerHpCallMonster[i].StageCreature.transform.childCount;j++)
					{
						Transform tran = vecTowerHpCallMonster[i].StageCreature.transform.GetChild(j);
						vecMonster.Add(tran);
					}
					vecMonster.ForEach(delegate(Transform tran)
					                   {
						tran.transform.parent = null;
					});
				}
			}
		}
    }

    bool IsValidTarget(GameUnit target)
    {
        return GameUnit.IsValidEnemy(this, target) && (target.transform.position - transform.position).magnitude < attackRadius;
    }
    protected override void OnDead()
    {
        NavMeshObstacle obstacle = gameObject.GetComponent<NavMeshObstacle>();
        // Disabling the obstacle frees the dead tower's space for navigation.
        if (obstacle != null) obstacle.enabled = false;
        base.OnDead();
        RemoveWarning();
		StopAllCoroutines();
    }
}
