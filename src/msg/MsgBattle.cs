// Battle-room messages (BATTLE_CMD).
namespace msg
{
    public class MsgBattle : CMsg
    {
    }
}
