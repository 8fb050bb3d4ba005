/*
 * Holds the two textures of a minimap icon; the minimap sets foreground to the unit's icon.
 */
using UnityEngine;

public class Pvp2MiniMapUnitIcon : MonoBehaviour
{
    public UITexture foreground;
    public UITexture background;
}
