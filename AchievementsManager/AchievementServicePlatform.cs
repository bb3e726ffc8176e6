/*
 * Contract for one online service. The manager authenticates and syncs each attached platform, and
 * sends achievements and scores only while IsAuthenticated is true.
 */
namespace AchievementsManager {
    using UnityEngine;
    using System.Collections;

    public abstract class AchievementServicePlatform : MonoBehaviour {
        public bool IsAuthenticated { get; protected set; }

        public abstract void Authenticate();
        public abstract void Sync(Hashtable achievements);
        public abstract void Reset();
        public abstract void ReportAchievement(Achievement achievement);
        public abstract void ReportScore(Leaderboard leaderboard);
    }
}
