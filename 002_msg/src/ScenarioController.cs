/*
 * Base of the actors that a scenario moves about (ScenarioCreatureController); it holds nothing
 * of its own.
 */
using UnityEngine;

public class ScenarioController : MonoBehaviour
{
}
