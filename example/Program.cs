// Plays Unity's part for the game's scripts: sets up the scene as the game does in the editor, runs
// the engine's frames through the stand-in in stubs/, and makes the game's calls.
using AchievementsManager;
using UnityEngine;

var manager = Scene.Manager();
// A zero-second frame wakes and starts the manager's behaviours without moving the clock, so the
// loop below already sees the loaded achievements.
Engine.RunFrame(0);
foreach (Achievement achievement in AchievementsServiceManager.Achievements.Values) {
    Debug.Log($"Manager started: [{achievement.ID}] loaded at {achievement.PercentCompleted}%");
}
// The player arrives after the manager has started. Its owner components run on the next frame,
// where the tests show them making the player the owner of Walker and HighScore.
Scene.Player();
Engine.RunFrame(0);

var walker = manager.GetComponent<Walker>();
// TargetProgress is 4 and one step gives 25%, so four calls take Walker from 0% to 100%.
for (var i = 0; i < walker.TargetProgress; i++) { walker.AddProgress(); }
// The first one-second frame draws the completion banner. The tests show it gone three seconds
// after completion, so it is down by the fourth.
Scene.Frames(4);
manager.GetComponent<Explorer>().Complete();
Scene.Frames(4);
manager.GetComponent<HighScore>().ReportScore(1200);
Scene.Frames(4);

foreach (var report in Social.Progress) { Debug.Log($"Game Center holds [{report.Key}] at {report.Value}%"); }
foreach (var score in Social.Scores) { Debug.Log($"Game Center holds [{score.Key}] score {score.Value}"); }

// The check answers only after a frame has run its Start. Off Android it logs a warning and isRoot
// stays false.
var rootCheck = isRooted.Instance;
Engine.RunFrame(0);
Debug.Log("isRoot: " + rootCheck.isRoot);

/// <summary>
/// The game's scene, as it is set up in the editor.
/// </summary>
public static class Scene {
    public static GameObject Manager() {
        var bannerPrefab = new GameObject("Banner Prefab");
        bannerPrefab.AddComponent<UnityGUINotificationBanner>();
        bannerPrefab.SetActive(false);

        var manager = new GameObject("Achievements Manager");
        manager.AddComponent<AchievementsServiceManager>().NotificationBannerPrefab = bannerPrefab;
        manager.AddComponent<GameCenterService>();
        var walker = manager.AddComponent<Walker>();
        walker.Title = "Walker";
        walker.Description = "Take four walks";
        // Four steps to completion, so each AddProgress is a quarter.
        walker.TargetProgress = 4;
        var explorer = manager.AddComponent<Explorer>();
        explorer.Title = "Explorer";
        explorer.Description = "Find the hidden room";
        manager.AddComponent<HighScore>();
        return manager;
    }

    public static GameObject Player() {
        var player = new GameObject("Player");
        player.AddComponent<AchievementOwner>().Achievement = "walker";
        player.AddComponent<LeaderboardOwner>().Leaderboard = "high_score";
        return player;
    }

    /// <summary>
    /// Each frame advances the clock by one second, so timers that fall due, such as a banner's
    /// removal, fire within these frames.
    /// </summary>
    public static void Frames(int seconds) {
        for (var i = 1; i <= seconds; i++) {
            Engine.RunFrame(1);
            Debug.Log($"-- frame at {i} s --");
        }
        // Find sees only active, undestroyed objects, so this reports whether a banner is still
        // up.
        Debug.Log("Banner showing after " + seconds + " s: " + (GameObject.Find("Notification Banner") != null));
    }
}

public class Walker : Achievement {
    public override string ID => "walker";
    public override void Initialize(GameObject owner) => Debug.Log($"[{ID}] Initialize, owner: {owner.name}");
}

public class Explorer : Achievement {
    public override string ID => "explorer";
    public override void Initialize(GameObject owner) => Debug.Log($"[{ID}] Initialize, owner: {owner.name}");
}

public class HighScore : Leaderboard {
    public override string ID => "high_score";
    public override void Initialize(MonoBehaviour owner) => Debug.Log($"[{ID}] Initialize, owner: {owner.gameObject.name}");
}
