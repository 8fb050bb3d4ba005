// Depth layers of the panels of a screen, lowest first.
public enum UIPanelLayers
{
    fixed_wnd = 0,
    Top = 10,
}
