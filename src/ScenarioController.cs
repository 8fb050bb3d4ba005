// Base of the actors that a scenario moves about (ScenarioCreatureController).
using UnityEngine;

public class ScenarioController : MonoBehaviour
{
}
