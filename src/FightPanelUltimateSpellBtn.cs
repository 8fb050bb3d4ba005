// The fight panel's button for the active hero's ultimate spell.
public class FightPanelUltimateSpellBtn : FightPanelSpellBtn
{
}
