
/*
 * Keep-alive actions; MsgKeepLife acts only on CMD_PING.
 */
namespace msg
{
    public enum KEEPLIFE_CMD
    {
        CMD_LIFE = 1, //保活
        CMD_PING = 2, //ping 
    }
}
