/*
 * How an effect made from an EffectTemplate follows the unit it is made on (EffectCreator): by
 * position only, by position and yaw, or wholly.
 */
public enum EffectBindTypes
{
    BindPosition,
    BindPositionAndYaw,
    BindAll,
}
