// Stand-in for Game Center through Unity's Social API, a sign-in and achievement service that is not
// rebuilt: it signs in and keeps what is reported, which Social.Progress and Social.Scores show.
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
    public sealed class LocalUser {
        // Stand-in only: a test sets it false to play a refused sign-in.
        public bool SignInAccepted = true;

        public void Authenticate(Action<bool> callback) => callback(SignInAccepted);
    }
}

namespace UnityEngine {
    public static class Social {
        public static readonly LocalUser localUser = new();
        public static readonly Dictionary<string, double> Progress = new();
        public static readonly Dictionary<string, long> Scores = new();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Progress[achievementID] = progress;
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback) {
            Scores[board] = score;
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter {
    public sealed class GameCenterPlatform {
        public static bool DefaultBannerShown { get; private set; }

        public static void ShowDefaultAchievementCompletionBanner(bool value) => DefaultBannerShown = value;

        public static void ResetAllAchievements(Action<bool> callback) {
            Social.Progress.Clear();
            callback(true);
        }
    }
}
