/*
 * The button of a helper hero of the team: it shows the helper's ultimate spell and its
 * cool-down, is locked while the helper is dead, and a click has the helper cast it.
 */
public class FightPanelHelperSpellBtn : FightPanelSpellBtn
{
    public void UpdateByWarrior(Warrior war)
    {
        NormalSpellBase spell = war.spellFilter != null ? war.spellFilter.ultimateSpell : null;
        if (spell == null)
        {
            SetLock(true);
            return;
        }
        UpdateSpellIcon(spell.icon, spell.tagIcon, false);
        UpdateCD(spell.cdRemain, spell.CD);
        SetLock(war.isDead);
        SetOnClickPro(() => war.GetWarriorController().SetSpell(spell));
    }
}
