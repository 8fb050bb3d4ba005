/*
 * A trigger totem that, on apply, runs each configured spell effect on the unit and passes the
 * totem's source; removal does nothing.
 */
using UnityEngine;

public class SimpleTriggerTotem : TriggerTotem
{
	
	public SpellEffectBase[] spellEffects;  //定时道具可以有多种效果
	
	protected override void DoEffect(GameUnit unit, bool apply)
	{ 
		//多个效果对目标释放
		if (spellEffects != null)
		{
			if (apply)
			{
				foreach (SpellEffectBase spellEffect in spellEffects)
				{
					spellEffect.DoEffect(unit , source);
				}
			}
		}
	}
}
