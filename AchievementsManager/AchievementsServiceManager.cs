namespace AchievementsManager {
    using UnityEngine;
    using System.Collections;

    /// <summary>
    /// MonoBehavior that lives in the first scene of the game, which handles all communications to the
    /// Achievement Service Platforms that the player is logged into
    /// </summary>
    [AddComponentMenu("Achievement Manager/Achievement Service Manager")]
    public sealed class AchievementsServiceManager : MonoBehaviour {
        /// <summary>
        /// Hashtable containing all achievements known to the Service Manager, which can be manipulated at run time
        /// </summary>
        public static Hashtable Achievements { get; private set; }
        public static Hashtable Leaderboards { get; private set; }
            
        public GameObject NotificationBannerPrefab;
        public bool ShowCustomNoficationBanner = true;

        private static AchievementsServiceManager _instance;
        private static AchievementServicePlatform[] _onlineServices;
        private static NotificationBanner _notificationBanner;
            
        public static AchievementsServiceManager Instance {
            get { return _instance; }
        }

        /// <summary>
        /// Any manager that finds another manager in the scene destroys itself after a short delay.
        /// Otherwise it becomes the singleton.
        /// </summary>
        private void Awake() {
            DontDestroyOnLoad(gameObject);
            if (HasMultipleInstances()) {
                Destroy(gameObject, 0.15f);
            } else {
                // _instance is set first because GameCenterService.Authenticate reads Instance.
                // Load must come before SyncWithLocalData, which passes Achievements to the
                // platforms.
                _instance = this;
                Load();
                CreateNotificationPrefab();
                SignIn();
                SyncWithLocalData();
            }
        }

        /// <summary>
        /// Authenticates each attached platform.
        /// </summary>
        private void SignIn() {
            // This fills _onlineServices. ReportProgress and ReportScore iterate it, so it must
            // run before any report.
            LoadAttachedOnlineServices();
            foreach (AchievementServicePlatform service in _onlineServices) {
                service.Authenticate();
            }
        }

        /// <summary>
        /// Loads achievements from PlayerPrefs save file, which are loaded from the attached
        /// Achievement MonoBehaviours
        /// </summary>
        public void Load() {
            // With no save, a zero-progress list is written first so that LoadAchievements always
            // has a SAVE string to deserialize.
            if (!(PlayerPrefs.HasKey("SAVE"))) {
                CreateCleanList();
                LoadAchievements();
            } else {
                LoadAchievements();                
            }

            Leaderboards = new Hashtable();
            foreach (var leaderboard in GetComponents<Leaderboard>()) {
                Leaderboards.Add(leaderboard.ID, leaderboard);
            }
        }

        private void LoadAchievements() {
            var attachedAchievements = GetComponents<Achievement>();
            var localData = StringSerializer.Deserialize<AchievementData[]>(PlayerPrefs.GetString("SAVE"));
            
            if (Achievements != null) {
                Achievements.Clear();                
            } else {
                Achievements = new Hashtable();
            }

            // Only achievements attached to this GameObject enter the table, and saved entries
            // without a matching component are dropped. Hashtable.Add throws ArgumentException if
            // two components share an ID.
            foreach (var attachedAchievement in attachedAchievements) {
                var notSaved = true;
                foreach (var achievement in localData) {
                    if (string.Compare(attachedAchievement.ID, achievement.ID) == 0) {
                        // Restoring a value that differs from the initial 0 leaves ProgressChanged
                        // true until its first read.
                        attachedAchievement.PercentCompleted = achievement.Progress;
                        Achievements.Add(achievement.ID, attachedAchievement);
                        notSaved = false;
                        break;
                    }
                }
                if (notSaved) {
                    Achievements.Add(attachedAchievement.ID, attachedAchievement);
                }
            }
        }

        private void SyncWithLocalData() {
            foreach (AchievementServicePlatform service in _onlineServices) {
                service.Sync(Achievements);
            }
        }

        /// <summary>
        /// The banner is created once as a child of the manager and left inactive here.
        /// </summary>
        private void CreateNotificationPrefab() {
            if (!ShowCustomNoficationBanner) { return; }
            if (NotificationBannerPrefab == null) {
                Debug.LogError("A notification banner prefab must be provided.");
                return;
            }

            var notificationBannerGameObject = (GameObject)Instantiate(NotificationBannerPrefab);
            notificationBannerGameObject.transform.parent = gameObject.transform;
            notificationBannerGameObject.transform.localPosition = Vector3.zero;
            notificationBannerGameObject.name = "Notification Banner";
            // This is null if the prefab lacks a NotificationBanner. The reporting methods check
            // it before use.
            _notificationBanner = notificationBannerGameObject.GetComponent<NotificationBanner>();
            notificationBannerGameObject.SetActive(false);
        }

        /// <summary>
        /// Saves achievements to the PlayerPrefs save file using a serialized struct of AchievementData
        /// </summary>
        private void Save() {            
            // Hashtable order is unspecified. Loading matches entries by ID, so the order does not
            // matter.
            var data = new AchievementData[Achievements.Count];
            var index = 0;

            foreach (Achievement achievement in Achievements.Values) {
                data[index++] = new AchievementData { ID = achievement.ID, Progress = achievement.PercentCompleted, Hidden = achievement.Hidden };
            }

            var serialized = StringSerializer.Serialize(data);
            PlayerPrefs.SetString("SAVE", serialized);
        }

        /// <summary>
        /// Creates a blank list of achievements when PlayerPrefs isn't found
        /// </summary>
        private void CreateCleanList() {
            Achievements = new Hashtable();
            var attachedAchievements = GetComponents<Achievement>();
            AchievementData[] data = new AchievementData[attachedAchievements.Length];

            for (int i = 0; i < attachedAchievements.Length; i++) {
                data[i] = new AchievementData { ID = attachedAchievements[i].ID, Hidden = attachedAchievements[i].Hidden, Progress = 0d };
            }

            var serialized = StringSerializer.Serialize(data);
            PlayerPrefs.SetString("SAVE", serialized);
        }

        /// <summary>
        /// Clears the save file. Will invoke Reset on any attached platform
        /// </summary>
        public static void Reset() {
            // Only the stored key and the platforms are cleared. The in-memory table keeps its
            // values.
            PlayerPrefs.DeleteKey("SAVE");           
            // Reset is static and can run before any manager has loaded its services.
            if (_onlineServices != null) {
                foreach (AchievementServicePlatform service in _onlineServices) {
                    service.Reset();
                }
            }
        }

        private void LoadAttachedOnlineServices() {
            _onlineServices = GetComponents<AchievementServicePlatform>();
        }

        private bool HasMultipleInstances() {
            // FindObjectsOfType includes this instance, so a count above one means another manager
            // exists.
            var managersInScene = (AchievementsServiceManager[])FindObjectsOfType(typeof(AchievementsServiceManager));
            if (managersInScene.Length > 1) {
                Debug.LogError("Only one instance of Achievement Manager must exist. Please delete any additional instances.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports the progress of an achievement to achievements in memory, Achievement MonoBehaviours, save file and sends updates to online services.
        /// </summary>
        /// <param name="achievement">Achievement.</param>
        public void ReportProgress(Achievement achievement) {
            // The change flag is read exactly once per report. An unchanged report skips saving
            // but still shows the banner and reports online.
            if (achievement.ProgressChanged) { Save(); }

            // Shows the custom notification banner once the achievement is completed
            if (achievement.Completed && ShowCustomNoficationBanner && _notificationBanner) {
                _notificationBanner.Show(achievement);            
            }       

            foreach (var platform in _onlineServices) {            
                // Unauthenticated platforms are skipped, and nothing is queued for them.
                if (platform.IsAuthenticated) {
                    platform.ReportAchievement(achievement);
                }
            }
        }

        /// <summary>
        /// Reports the score of a leaderboard to online mode
        /// </summary>
        public void ReportScore(Leaderboard leaderboard) {
            foreach (var platform in _onlineServices) {
                if (platform.IsAuthenticated) {
                    platform.ReportScore(leaderboard);
                }
            }

            if (ShowCustomNoficationBanner && _notificationBanner) {
                _notificationBanner.Show(leaderboard);
            }
        }

        /// <summary>
        /// Sets the achievement owner. Used so achievements don't to be attached to 
        /// MonoBehaviors and instantiated on Awake, rather they can do meaningful work
        /// on another script coming online
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="requester">Requester.</param>
        public void SetAchievementOwnership(string id, GameObject requester) {
            // The Hashtable indexer returns null for an unknown ID, so that request is ignored.
            var achievement = (Achievement)Achievements[id];

            if (achievement) {
                achievement.Owner = requester;
            }
        }

        /// <summary>
        /// Sets the leaderboard owner, as SetAchievementOwnership does for achievements
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="requester">Requester.</param>
        public void SetLeaderboardOwnership(string id, MonoBehaviour requester) {
            var leaderboard = (Leaderboard)Leaderboards[id];

            if (leaderboard) {
                leaderboard.Owner = requester;
            }
        }
    }
}
