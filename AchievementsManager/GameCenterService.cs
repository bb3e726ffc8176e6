/*
 * Game Center adapter over Unity's Social API. Authentication sets IsAuthenticated from its
 * callback, and progress and scores are sent by ID, with results only logged. Sync does nothing.
 */
namespace AchievementsManager {
    using UnityEngine.SocialPlatforms.GameCenter;
    using UnityEngine.SocialPlatforms;
    using UnityEngine;
    using System.Collections;

    public sealed class GameCenterService : AchievementServicePlatform {        
        public override void Authenticate() {
            // The callback may run later, and until then IsAuthenticated stays false, so reports
            // made in between are skipped by the manager.
            Social.localUser.Authenticate((authenticated) => {
                IsAuthenticated = authenticated;
            });
            // Game Center's own completion banner is enabled only when the custom banner is off,
            // so one banner appears.
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(!AchievementsServiceManager.Instance.ShowCustomNoficationBanner);                
        }

        public override void Sync(Hashtable achievements) {}

        public override void Reset() {
            // This clears progress on the service only; the manager's Reset deletes the local save
            // itself.
            GameCenterPlatform.ResetAllAchievements((result) => {
                Debug.Log("Achievements Reset: " + result);
            } );
        }

        public override void ReportAchievement(Achievement achievement) {        
            Social.ReportProgress(achievement.ID, achievement.PercentCompleted, (result) => {
                Debug.Log(string.Format("[{0}] {1}", achievement.ID, result ? "Reported" : "Not Reported"));
            });
        }

        public override void ReportScore(Leaderboard leaderboard) {
            Social.ReportScore(leaderboard.Score, leaderboard.ID, (result) => {
                Debug.Log(string.Format("[{0}] {1}", leaderboard.ID, result ? "Reported" : "Not Reported"));
            });
        }
    }
}
