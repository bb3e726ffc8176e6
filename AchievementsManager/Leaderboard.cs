/*
 * Base component for one leaderboard. ReportScore stores the score and passes this leaderboard to
 * the manager, which sends Score to each authenticated platform and may show the banner.
 */
namespace AchievementsManager {
    using UnityEngine;

    [AddComponentMenu("Achievement Manager/Leaderboard")]
    public abstract class Leaderboard : MonoBehaviour {
        public long Score { get; private set; }

        private MonoBehaviour _owner;

        public MonoBehaviour Owner {
            get { return _owner; }
            set {
                _owner = value;
                Initialize(_owner);
            }
        }

        public abstract void Initialize(MonoBehaviour owner);
        public abstract string ID { get; }

        public void ReportScore(long newScore) {
            Score = newScore;
            AchievementsServiceManager.Instance.ReportScore(this);
        }
    }
}
