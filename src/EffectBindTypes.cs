// How an effect made from an EffectTemplate follows the unit it is made on (EffectCreator).
public enum EffectBindTypes
{
    BindPosition,
    BindPositionAndYaw,
    BindAll,
}
