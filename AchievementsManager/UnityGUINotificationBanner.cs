/*
 * Shows an achievement, leaderboard or message as a top-centered GUI box: each Show activates the
 * object, stores the strings OnGUI draws, and schedules Hide to deactivate it after three seconds.
 */
using UnityEngine;

public class UnityGUINotificationBanner : AchievementsManager.NotificationBanner
{
    string title = string.Empty;
    string desc = string.Empty;

    public override void Show(AchievementsManager.Achievement achievement)
    {
        gameObject.SetActive(true);
        // Cancelling first restarts the timer, so a banner shown soon after another isn't hidden
        // early by the earlier pending Hide.
        CancelInvoke();
        title = achievement.Title;
        desc = achievement.Description;
        Invoke("Hide", 3.0f);
    }

    public override void Show(AchievementsManager.Leaderboard leaderboard)
    {
        gameObject.SetActive(true);
        CancelInvoke();
        title = leaderboard.ID;
        desc = leaderboard.Score.ToString();
        Invoke("Hide", 3.0f);
    }

    public override void Show(string message)
    {
        gameObject.SetActive(true);
        CancelInvoke();
        title = message;
        desc = string.Empty;
        Invoke("Hide", 3.0f);
    }

    void OnGUI()
    {
        // Subtracting 128 (half the 256 width) from the screen midpoint centers the box.
        GUI.Box(new Rect(Screen.width * 0.5f - 128.0f, 10, 256, 55), title);
        GUI.Label(new Rect(Screen.width * 0.5f - 128.0f, 45, 256, 55), desc);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
