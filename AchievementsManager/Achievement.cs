/*
 * Base component for one achievement. Progress is kept as a percentage, changed through
 * AddProgress or Complete, and each change is handed to the service manager's ReportProgress. The
 * PercentCompleted setter records whether the last assignment changed the value, and
 * ProgressChanged returns that flag once and clears it, so the manager saves only after a real
 * change. Setting Owner passes the new owner to the subclass's Initialize.
 */
namespace AchievementsManager {
    using UnityEngine;

    [AddComponentMenu("Achievement Manager/Achievement")]
    public abstract class Achievement : MonoBehaviour {
        public bool Hidden;
        public string IconId;
        public int TargetProgress = 1; // represents the number of ticks to complete achievement if multi progress
        public string Title;
        public string Description;
        public bool ShowNotification = true;

        private GameObject _owner;
        private double _percentCompleted;
        private bool _progressChanged;

        public abstract string ID { get; }

        public abstract void Initialize(GameObject owner);

        public void AddProgress() {
            // Once progress is at 100 or more, further ticks are ignored and nothing is reported.
            // Rounding the recovered tick count absorbs floating-point error: with TargetProgress
            // 3, the stored 33.33... times 3 / 100 rounds back to tick 1.
            if (!this.Completed) {
                // Progress moves to the next of TargetProgress equal steps, worked out from the tick
                // count so that the last tick reaches exactly 100 (TargetProgress 4 adds 25 per call).
                PercentCompleted = (System.Math.Round(PercentCompleted * TargetProgress / 100) + 1) * 100.0 / TargetProgress;
                Debug.Log(string.Format("[{0}] Progress:{1}", ID, PercentCompleted));
                AchievementsServiceManager.Instance.ReportProgress(this);
            }
        }

        public void Complete() {
            // This reports even when the achievement was already complete; ProgressChanged is then
            // false, so the manager skips saving.
            PercentCompleted = 100.0;
            AchievementsServiceManager.Instance.ReportProgress(this);
        }

        public GameObject Owner {
            get { return _owner; }

            set {
                _owner = value;
                Initialize(_owner);
            }
        }

        public double PercentCompleted {
            get { return _percentCompleted; }
            set {
                // Assigning the current value clears the flag, so a change made earlier but never
                // read is lost.
                if (value != _percentCompleted) {
                    _percentCompleted = value;
                    _progressChanged = true;
                }
                else {
                    _progressChanged = false;
                }
            }
        }

        public bool ProgressChanged {
            get {
                // The flag is consumed here, so a second read without a new change returns false.
                var hasChanged = _progressChanged;
                _progressChanged = false;
                return hasChanged;
            }
        }

        public bool Completed {
            get { return PercentCompleted >= 100; }
        }
    }
}
