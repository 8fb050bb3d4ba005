// Message types of the binary protocol.
namespace msg
{
    /// <summary>
    /// Values written to MsgHead.usType by the Create methods, such as LUAINTER for Lua text,
    /// GVE_BATTLE for the team stage and KEEPLIFE_REQ for pings.
    /// </summary>
    public enum MsgType
    {
        ACTIVE = 1,
        PLAYER_INFO = 2,
        WALK = 3,
        CHAT = 10,
        BATTLE = 11,
        LUAINTER = 14,
        SKILL_CMD = 15,
        GVE_BATTLE = 16,
        MSG_PK = 18,
        KEEPLIFE_REQ = 19,
        MSG_WORLD_BOSS = 20,
        MSG_WORLD_BATTLE = 21,
        MSG_WORLD_BATTLE_MIME = 22,
        MSG_ROLE_3V3 = 23,
        MSG_CLUB_STAGE = 24,
    }
}
