// The kind of a special buff that a skill message asks the server for (MsgSkill).
namespace msg
{
    public enum BuffTypes
    {
        transparent,
    }
}
