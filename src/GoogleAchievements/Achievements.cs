/*
 * Holds achievement ID constants for three areas (island, jungle, south pole), each with beginner,
 * expert and master levels, nine in all. Being const, the values are copied into code that uses
 * them when that code compiles, so changing one means rebuilding the code that reads it.
 */
namespace GoogleAchievements
{
    public static class Achievements
    {
        public const string achievement_island_beginner = "YOUR_ACHIEVEMENT_ID_ISLAND_BEGINNER";
        public const string achievement_southpole_master = "YOUR_ACHIEVEMENT_ID_SOUTHPOLE_MASTER";
        public const string achievement_island_master = "YOUR_ACHIEVEMENT_ID_ISLAND_MASTER";
        public const string achievement_island_expert = "YOUR_ACHIEVEMENT_ID_ISLAND_EXPERT";
        public const string achievement_jungle_expert = "YOUR_ACHIEVEMENT_ID_JUNGLE_EXPERT";
        public const string achievement_southpole_expert = "YOUR_ACHIEVEMENT_ID_SOUTHPOLE_EXPERT";
        public const string achievement_jungle_master = "YOUR_ACHIEVEMENT_ID_JUNGLE_MASTER";
        public const string achievement_jungle_beginner = "YOUR_ACHIEVEMENT_ID_JUNGLE_BEGINNER";
        public const string achievement_southpole_beginner = "YOUR_ACHIEVEMENT_ID_SOUTHPOLE_BEGINNER";
    }
}
