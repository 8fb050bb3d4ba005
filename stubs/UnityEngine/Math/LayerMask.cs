// Stand-in for the Unity engine (UnityEngine.LayerMask): bit mask of layers, with the layer table
// of Unity's built-in layers and the layers the project names.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_LayerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Doodad", "Floor", "GameUnit", "Invisible", "Missile", "PPEffect", "Scenarios", "UI2D",
            "UIDisable", "UIInvisible", "UISceneBox",
        };

        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_LayerNames, layerName);
        }
    }
}
