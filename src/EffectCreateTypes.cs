// Where an effect made from an EffectTemplate is placed (EffectCreator).
public enum EffectCreateTypes
{
    CreateOnPositionWithIdentity,
    CreateOnPositionWithRotation,
}
