using System.Text.RegularExpressions;
using AchievementsManager;
using UnityEngine;
using Xunit;

// The manager and the engine's stand-in hold static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AchievementTests {
    private readonly StringWriter _log = new();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every one of them.
    /// </summary>
    public AchievementTests() {
        Engine.Clear();
        // PlayerPrefs writes to a file that outlives the process, so a SAVE key left by an earlier
        // run would otherwise be loaded as progress.
        PlayerPrefs.DeleteKey("SAVE");
        Social.Progress.Clear();
        Social.Scores.Clear();
        Social.localUser.SignInAccepted = true;
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        // From here on, Debug.Log output and every GUI.Box and GUI.Label line land in _log, which
        // the asserts search.
        Console.SetOut(_log);
    }

    private static GameObject StartScene() {
        var manager = Scene.Manager();
        Engine.RunFrame(0);
        return manager;
    }

    [Fact]
    public void StartWithNoSaveWritesCleanListAndFillsAchievements() {
        StartScene();

        // Two achievements, walker and explorer, so a fresh save holds two zero entries.
        Assert.Equal(2, Regex.Count(PlayerPrefs.GetString("SAVE"), "<Progress>0</Progress>"));
        Assert.Equal(new[] { "explorer", "walker" }, AchievementsServiceManager.Achievements.Keys.Cast<string>().Order());
    }

    [Fact]
    public void SecondManagerDestroysItself() {
        var first = StartScene();
        var second = StartScene();
        Engine.RunFrame(0.2f);

        Assert.True(second == null);
        Assert.Same(first.GetComponent<AchievementsServiceManager>(), AchievementsServiceManager.Instance);
        Assert.Contains("Only one instance", _log.ToString());
    }

    // 12 ticks of 100 / 12 reach 100 neither in integers nor in summed doubles.
    [Fact]
    public void CompletingSavesReportsAndShowsBannerForThreeSeconds() {
        var walker = StartScene().GetComponent<Walker>();
        walker.TargetProgress = 12;
        // Eleven of the twelve steps, which leaves the achievement one short of completion and no
        // banner up.
        for (var i = 1; i < walker.TargetProgress; i++) { walker.AddProgress(); }
        Assert.Null(GameObject.Find("Notification Banner"));

        walker.AddProgress();
        // This one-second frame runs OnGUI, which logs the banner; its box x of 832 is (1920 −
        // 256) / 2, centred on the stub's screen width.
        Engine.RunFrame(1);

        Assert.Matches(@"<ID>walker</ID>\s*<Progress>100</Progress>", PlayerPrefs.GetString("SAVE"));
        Assert.Equal(100, Social.Progress["walker"]);
        Assert.Contains("(x:832, y:10, width:256, height:55) Walker", _log.ToString());
        Assert.Contains("Take four walks", _log.ToString());
        // Three seconds after completion in total, and the banner is gone.
        Engine.RunFrame(2);
        Assert.Null(GameObject.Find("Notification Banner"));
    }

    [Fact]
    public void NewManagerRestoresSavedProgress() {
        // With TargetProgress 4, one step is 25%, and it is stored in SAVE.
        StartScene().GetComponent<Walker>().AddProgress();
        // Clear empties the scene but not PlayerPrefs, so the next manager loads the saved 25.
        Engine.Clear();

        Assert.Equal(25, StartScene().GetComponent<Walker>().PercentCompleted);
    }

    [Fact]
    public void OwnerSetsOwnershipAndUnknownIdIsIgnored() {
        var walker = StartScene().GetComponent<Walker>();
        var player = Scene.Player();
        // An owner naming an ID that no achievement has must not disturb the real owner.
        new GameObject("Stranger").AddComponent<AchievementOwner>().Achievement = "unknown";
        Engine.RunFrame(0);

        Assert.Same(player, walker.Owner);
        Assert.Contains("[walker] Initialize, owner: Player", _log.ToString());
    }

    [Fact]
    public void ResetDeletesSaveAndResetsGameCenter() {
        StartScene().GetComponent<Walker>().AddProgress();

        AchievementsServiceManager.Reset();

        Assert.False(PlayerPrefs.HasKey("SAVE"));
        Assert.Empty(Social.Progress);
        Assert.Contains("Achievements Reset: True", _log.ToString());
    }

    [Fact]
    public void UnauthenticatedPlatformIsSkipped() {
        // The sign-in is refused, so nothing reaches Game Center, yet the local save still records
        // completion.
        Social.localUser.SignInAccepted = false;
        StartScene().GetComponent<Explorer>().Complete();

        Assert.Empty(Social.Progress);
        Assert.Contains("<Progress>100</Progress>", PlayerPrefs.GetString("SAVE"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MissingBannerIsSkippedAndReportsStillGoOnline(bool prefabWithoutBanner) {
        var manager = Scene.Manager();
        // Null when the flag is false, and otherwise a prefab that lacks a banner component.
        manager.GetComponent<AchievementsServiceManager>().NotificationBannerPrefab = prefabWithoutBanner ? new GameObject("Plain Prefab") : null;
        Engine.RunFrame(0);
        manager.GetComponent<Explorer>().Complete();

        // The missing-prefab message is expected only for null; a plain prefab is passed over
        // silently.
        Assert.NotEqual(prefabWithoutBanner, _log.ToString().Contains("A notification banner prefab must be provided."));
        Assert.Equal(100, Social.Progress["explorer"]);
    }

    [Fact]
    public void ReportedScoreReachesGameCenterAndBanner() {
        StartScene().GetComponent<HighScore>().ReportScore(1200);
        Engine.RunFrame(1);

        Assert.Equal(1200, Social.Scores["high_score"]);
        Assert.Contains("GUI.Box (x:832, y:10, width:256, height:55) high_score", _log.ToString());
        // The label sits 35 below the box's y of 10.
        Assert.Contains("GUI.Label (x:832, y:45, width:256, height:55) 1200", _log.ToString());
    }

    [Fact]
    public void LeaderboardOwnerSetsOwnership() {
        var highScore = StartScene().GetComponent<HighScore>();
        var owner = Scene.Player().GetComponent<LeaderboardOwner>();
        Engine.RunFrame(0);

        Assert.Same(owner, highScore.Owner);
        Assert.Contains("[high_score] Initialize, owner: Player", _log.ToString());
    }

    [Fact]
    public void RootCheckOffAndroidStaysFalse() {
        var rootCheck = isRooted.Instance;
        Engine.RunFrame(0);

        Assert.False(rootCheck.isRoot);
        Assert.Contains("[isRooted] This asset works on android devices only.", _log.ToString());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RootCheckOnAndroidFindsSu(bool withSu) {
        // A temporary folder plays the device's file system, with su placed under system/xbin only
        // when withSu is true.
        var device = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(device, "system/xbin"));
        if (withSu) { File.WriteAllText(Path.Combine(device, "system/xbin/su"), ""); }
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        Environment.SetEnvironmentVariable("ANDROID_DEVICE_ROOT", device);

        var rootCheck = isRooted.Instance;
        Engine.RunFrame(0);

        Assert.Equal(withSu, rootCheck.isRoot);
        Assert.Contains(withSu ? "device is rooted" : "device is clean", _log.ToString());
    }
}
