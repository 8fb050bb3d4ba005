
/// <summary>
/// Kinds of auto-battle goal. AutoObjectiveManager never picks NoAuto ones.
/// </summary>
public enum AutoObjectiveTypes
{
    Kill,
    Move,
    NoAuto,
    KillWarrior
}
