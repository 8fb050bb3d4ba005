// Stands in for NGUI's UIWrapContent: reuses the children of a scroll view as it scrolls; nothing here reads it beyond registering it with Lua, so it has no members.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
}
