// Stands in for NGUI's UIPlayTween: plays the tweens of a target when its object is clicked; nothing here reads it beyond registering it with Lua, so it has no members.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
}
