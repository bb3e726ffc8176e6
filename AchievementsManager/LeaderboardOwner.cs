/*
 * At Start, passes this component to the leaderboard whose ID is in Leaderboard; an unknown ID
 * leaves every leaderboard unchanged.
 */
namespace AchievementsManager {
    using UnityEngine;

    [AddComponentMenu("Achievement Manager/Leaderboard Owner")]
    public sealed class LeaderboardOwner : MonoBehaviour {
        public string Leaderboard;

        // Use this for initialization
        private void Start() {
            Debug.Log("Setting ownership");
            AchievementsServiceManager.Instance.SetLeaderboardOwnership(Leaderboard, this);
        }
    }
}
