// Battle-room messages (BATTLE_CMD). No part of this client reads them: they are taken off the
// stream and dropped.
namespace msg
{
    public class MsgBattle : CMsg
    {
    }
}
