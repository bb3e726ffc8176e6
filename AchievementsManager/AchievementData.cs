/*
 * Saved form of one achievement, one element per achievement in the stored array.
 */
namespace AchievementsManager {
    public struct AchievementData {
        public string ID;
        public double Progress;
        public bool Hidden;
    }
}
