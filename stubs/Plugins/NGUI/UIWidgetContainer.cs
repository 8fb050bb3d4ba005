// Stands in for NGUI's UIWidgetContainer: the base NGUI gives to buttons, toggles, sliders and grids; nothing here reads it beyond registering it with Lua, so it has no members.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
