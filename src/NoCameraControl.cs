/*
 * An empty marker component listed in the component menu, with no behaviour.
 */
using UnityEngine;

[AddComponentMenu("RPG Kit/Controls/No Camera Control")]
public class NoCameraControl : MonoBehaviour
{
}
