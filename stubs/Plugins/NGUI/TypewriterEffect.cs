// Stands in for NGUI's TypewriterEffect: shows a label's text one character after another; nothing here reads it beyond registering it with Lua, so it has no members.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
}
