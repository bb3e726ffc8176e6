/*
 * Banner contract: the manager calls the Achievement overload on completion and the Leaderboard
 * overload after each score report.
 */
namespace AchievementsManager {
    using UnityEngine;

    [AddComponentMenu("Achievement Manager/Notification Banner")]
    public abstract class NotificationBanner : MonoBehaviour {
        public abstract void Show(Achievement achievement);
        public abstract void Show (Leaderboard leaderboard);
        public abstract void Show(string message);
    }
}
