/*
 * Where an effect made from an EffectTemplate is placed (EffectCreator): at the position with no
 * rotation, or at the position with the given rotation.
 */
public enum EffectCreateTypes
{
    CreateOnPositionWithIdentity,
    CreateOnPositionWithRotation,
}
