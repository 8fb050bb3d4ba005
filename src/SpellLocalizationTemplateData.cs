/*
 * Binds SpellLocalizationTemplate rows to the TemplateDict base with string keys, adding nothing.
 */
using UnityEngine;

public class SpellLocalizationTemplateData : TemplateDict<string, SpellLocalizationTemplate>
{ }
