/*
 * At Start, hands this GameObject to the achievement whose ID is in Achievement, which runs that
 * achievement's Initialize; an unmatched ID changes nothing.
 */
namespace AchievementsManager {
    using UnityEngine;

    [AddComponentMenu("Achievement Manager/Achievement Owner")]
    public class AchievementOwner : MonoBehaviour {
        public string Achievement;
        // Use this for initialization
        private void Start() {
            AchievementsServiceManager.Instance.SetAchievementOwnership(Achievement, this.gameObject);
        }
    }
}
