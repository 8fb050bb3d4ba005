/*
 * Depth layers of the panels of a screen, lowest first; a panel's depth starts at its layer times
 * 100. The panel template gives other layers by number; Top lies above them all.
 */
public enum UIPanelLayers
{
    fixed_wnd = 0,
    Top = 10,
}
