/*
 * Binds ScenarioTemplate rows to the TemplateDict base with int keys, adding no members.
 */
using UnityEngine;

public class ScenarioTemplateData  : TemplateDict<int, ScenarioTemplate>{

}
