// 3v3 arena messages.
namespace msg
{
    /// <summary>
    /// Applies 3v3 arena updates to whichever of ControllerPKBattle and PK3v3InfoPanel exist;
    /// either may be absent, so each is checked for null before it is written.
    /// </summary>
    public class Msg3v3PK : CMsg
    {
        public override void Process()
        {
            // Skips the head's two ushorts (size, type); the third short is the command, and an
            // unknown command reads nothing more.
            ParseShort();
            ParseShort();
            PK3_CMD cmd = (PK3_CMD)ParseShort();

            switch (cmd)
            {
                case PK3_CMD.PK3_SCORE:
                {
                    int score1 = ParseInt();
                    int score2 = ParseInt();
                    if (ControllerPKBattle.Instance != null)
                    {
                        ControllerPKBattle.Instance.camp13v3Score = score1;
                        ControllerPKBattle.Instance.camp23v3Score = score2;
                    }
                    if (PK3v3InfoPanel.Instance != null)
                    {
                        PK3v3InfoPanel.Instance.camp13v3Score = score1;
                        PK3v3InfoPanel.Instance.camp23v3Score = score2;
                    }
                    break;
                }
                case PK3_CMD.PK3_TIME:
                {
                    int time = ParseInt();
                    if (ControllerPKBattle.Instance != null)
                    {
                        ControllerPKBattle.Instance.timer3v3 = time;
                    }
                    if (PK3v3InfoPanel.Instance != null)
                    {
                        PK3v3InfoPanel.Instance.timer3v3 = time;
                    }
                    break;
                }
                case PK3_CMD.PK3_BEGIN:
                {
                    if (ControllerPKBattle.Instance != null)
                    {
                        ControllerPKBattle.Instance.isGameStart = true;
                    }
                    if (PK3v3InfoPanel.Instance != null)
                    {
                        PK3v3InfoPanel.Instance.isGameStart = true;
                    }
                    break;
                }
                case PK3_CMD.PK3_GAMEOVER:
                {
                    // Reads in wire order: camp 1, its score and its players, then the same for
                    // camp 2. The first side is stored as win and the second as lose.
                    GAMEOVER_SCROE score = new GAMEOVER_SCROE();
                    score.camp1 = ParseInt();
                    score.score1 = ParseInt();
                    score.win = ParseGameData();
                    score.camp2 = ParseInt();
                    score.score2 = ParseInt();
                    score.lose = ParseGameData();
                    PK3v3SummaryPanel.Show(score);
                    break;
                }
            }
        }

        // [u16 count] then count times [int score][32-byte name][int icon]
        private GameData[] ParseGameData()
        {
            // The signed short is cast to ushort, so 0xFFFF gives 65535 entries rather than a
            // negative size, and 0 gives an empty array.
            GameData[] list = new GameData[(ushort)ParseShort()];
            for (int i = 0; i < list.Length; i++)
            {
                list[i].score = ParseInt();
                // With the fixed 32-byte name, each entry takes 4 + 32 + 4 = 40 bytes.
                list[i].name = ParseString(32);
                list[i].icon = ParseInt();
            }
            return list;
        }
    }
}
