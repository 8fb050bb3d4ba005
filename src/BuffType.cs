/*
 * Four buff kinds numbered 1 to 4, so a default zero value matches none of them.
 */
using UnityEngine;

enum BuffType
{
    Stun = 1,
    Frozen = 2,
    Wind = 3,
    Shiled = 4,
}
