
/*
 * One player's score, name and icon, as read in 3v3 results.
 */
namespace msg
{
    public struct GameData
    {
        public int score;
        public string name;
        public int icon;
    }
}
