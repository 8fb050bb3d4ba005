// The button of a helper hero of the team.
public class FightPanelHelperSpellBtn : FightPanelSpellBtn
{
    /// <summary>
    /// Locks the button when the warrior has no ultimate spell or is dead; otherwise a click asks
    /// that warrior's controller to cast the spell captured here.
    /// </summary>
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
