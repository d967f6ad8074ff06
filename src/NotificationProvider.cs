/*
 * Schedules and cancels local Android reminder notifications for the game, set for one, three and
 * seven days ahead, plus a daily-level notification. Init reads the enabled setting and the stored
 * fire times from the game database. It then clears the OS bar, cancels pending reminders and
 * registers OnPause with SceneAttachment. From then on, pausing schedules fresh reminders and
 * resuming cancels them. Destroy unregisters the listener, reschedules the reminders and writes
 * the three fire times back, so the next Init can cancel them.
 */
using Area730.Notifications;
using BrataRen.Framework;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services;
using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Notification provider class, scheduling and cancelling local reminder notifications
/// </summary>
public class NotificationProvider : Notification
{
	/// <summary>
	/// Backing field for isEnabled, set in Init and ToggleNotifications. OnPause,
	/// SendDayNotifications and SetDailyLevelNotifications read the database flag directly instead.
	/// </summary>
	private bool _isEnabled;
    
	// UID for android notifications
	const int ID_1D_NOTIFICATION = 1;
	const int ID_3D_NOTIFICATION = 3;
	const int ID_7D_NOTIFICATION = 7;
    const int DAILY_CHALLENGE_NOTIFICATION = 100;

	// DB KEYS
	const string KEY_INITED = "n_initialized";

	/// <summary>
	/// Database keys under which Destroy saves, and Init reloads, the fire times of the three day
	/// reminders.
	/// </summary>
	const string KEY_D1_TIMESTAMP = "n_day1timestamp";
	const string KEY_D3_TIMESTAMP = "n_day3timestamp";
	const string KEY_D7_TIMESTAMP = "n_day7timestamp";
    const string KEY_DAILY_CHALLENGE_TIMESTAMP = "n_dailychallengetimestamp";

    const string KEY_ENABLED_SETTING = "notifications_enabled";

	// Notification Schedules
    const double dailyChallengeNotificationMinutes = 24 * 60;
    /// <summary>
    /// Delays in minutes: 24*60 = 1440 (one day), 72*60 = 4320 (three days) and 168*60 = 10080
    /// (seven days).
    /// </summary>
    const double d1NotificationMinutes = 24 * 60;
    const double d3NotificationMinutes = 72 * 60;
    const double d7NotificationMinutes = 168 * 60;

    private long dailychallengestamp = 0;
	/// <summary>
	/// Fire time of each scheduled day reminder, as returned by Util.GetTimestampFromDateTime, or 0
	/// once CancelAll has cancelled it. CancelAll compares these against Util.GetTime.
	/// </summary>
	private long day1timestamp = 0;
	private long day3timestamp = 0;
	private long day7timestamp = 0;

	// Notification texts
	private string[] day1Strings = new string[] {
		"You haven't played Six! today",
		"Six! it like yesterday",
		"Play Six! Now!"
	};

	private string[] day3Strings = new string[] {
		"It's been a while :(",
		"It has been 3 days since you played Six!"
	};

	private string[] day7Strings = new string[] {
		"It has been a long time since you played Six!",
		"A week has past since you last played Six!",
        "Someone somewhere achieved more score than you"
	};

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="NotificationProvider"/> is enabled
    /// </summary>
    public bool isEnabled
    {
        get
        {
            return _isEnabled;
        }
        set
        {
            UnityEngine.Debug.Log(value + " " + isEnabled);
            // The database is written only when the value actually changes.
            if (value != _isEnabled)
            {
                UnityEngine.Debug.Log("[NotificationProvider] " + (value ? "Enabling" : "Disabling") + " notifications!");
                _isEnabled = value;
                GameServices.GetDB().SetBool(SettingsType.NOTIFICATIONS_ENABLED, value, true);
            }
        }
    }

    #region Service methods

    /// <summary>
    /// Register service defined by class
    /// </summary>
    public void RegisterNotificationService()
	{
	}

	/// <summary>
	/// Awake, called from SceneAttachment on game scene started. Used to defined assets and services
	/// used class.
	/// </summary>
	public void Awake()
	{
	}

	/// <summary>
	/// Start, called from SceneAttachment after all providers awake has been successfully triggered.
	/// Used to defined assets and services used class. 
	/// </summary>
	public void Start()
	{
	}

	public void Init()
	{
        // The flag defaults to true when nothing is stored yet.
        _isEnabled = GameServices.GetDB().GetBool(SettingsType.NOTIFICATIONS_ENABLED, true);
        if (GameServices.GetDB().GetBool(SettingsType.NOTIFICATIONS_ENABLED, true))
        {
            // Loading these lets CancelAll, called through StartService, cancel reminders from an
            // earlier session that have not fired yet.
            day1timestamp = GameServices.GetDB().GetLong(KEY_D1_TIMESTAMP, 0);
            day3timestamp = GameServices.GetDB().GetLong(KEY_D3_TIMESTAMP, 0);
            day7timestamp = GameServices.GetDB().GetLong(KEY_D7_TIMESTAMP, 0);

            // Clear all notifications from OS bar.
            AndroidNotifications.clearAll();

            StartService();
        }
	}

    /// <summary>
    /// Toggles the notifications on and off.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> value.</param>
    public void ToggleNotifications(bool enabled)
    {
        // The setting is persisted first, because SendDayNotifications checks the database flag
        // rather than _isEnabled.
        GameServices.GetDB().SetBool(SettingsType.NOTIFICATIONS_ENABLED, enabled, true);
        _isEnabled = enabled;
        if(enabled)
        {
			// Enabling schedules fresh day reminders, then asks the daily challenge manager, when
			// one exists, to revoke its daily notification.
			SetNotifications();
            if (GameServices.GetDailyChallengeManager() != null)
            {
                GameServices.GetDailyChallengeManager().RevokeDailyNotification();
            }
        }
		else
        {
			CancelAll();
        }
    }

    /// <summary>
    /// Launches this service.
    /// </summary>
    private void StartService()
	{
		// Pending reminders are cancelled while the game is running. They are only scheduled again
		// on pause or Destroy.
		CancelAll();

        SceneAttachment.AddPauseListener(OnPause);
    }

    /// <summary>
    /// Destroy this instance.
    /// </summary>
    public void Destroy()
	{
		SceneAttachment.RemovePauseListener(OnPause);
		CancelAll();
		// The reminders are cancelled and then rescheduled, so they count from the moment of
		// Destroy. The resulting fire times are then saved.
		SetNotifications();
		GameServices.GetDB().SetLong(KEY_D1_TIMESTAMP, day1timestamp, true);
		GameServices.GetDB().SetLong(KEY_D3_TIMESTAMP, day3timestamp, true);
		GameServices.GetDB().SetLong(KEY_D7_TIMESTAMP, day7timestamp, true);
	}

	private void SetNotifications()
	{
		SendDayNotifications();
	}

	/// <summary>
	/// Raises the play state event.
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> is paused.</param>
	public void OnPause(bool pauseStatus)
	{
        // A pause with notifications enabled schedules reminders. A resume, or a pause while
        // disabled, cancels them instead.
        if (pauseStatus && GameServices.GetDB().GetBool(SettingsType.NOTIFICATIONS_ENABLED, true))
        {
            SetNotifications();
        }
		else
		{
			CancelAll();
            if(GameServices.GetDailyChallengeManager() != null && GameServices.GetDB().GetBool(SettingsType.NOTIFICATIONS_ENABLED, true))
            {
                GameServices.GetDailyChallengeManager().RevokeDailyNotification();
            }
		}
	}

	private void SendDayNotifications()
	{
        if (GameServices.GetDB().GetBool(SettingsType.NOTIFICATIONS_ENABLED, true))
        {
            Send1dNotification();
            Send3dNotification();
            Send7dNotification();
        }
	}

    /// <summary>
    /// Sets a notification for the next daily level
    /// </summary>
    /// <param name="time">Time when it will arrive.</param>
    public void SetDailyLevelNotifications(double time)
    {
        if (GameServices.GetDB().GetBool(SettingsType.NOTIFICATIONS_ENABLED, true))
        {
            const string body = "New Levels are available";

            // time is in minutes; for example, 1440 gives a target one day from now. This
            // notification uses ID 100, which CancelAll does not touch.
            DateTime targetTime = DateTime.Now.AddMinutes(time);

            dailychallengestamp = Util.GetTimestampFromDateTime(targetTime);

            SendTimedNotification(targetTime, body, DAILY_CHALLENGE_NOTIFICATION);
        }
    }

    /// <summary>
    /// Calls to this method compile only when UNITY_IPHONE is defined.
    /// </summary>
    [Conditional("UNITY_IPHONE")]
	private void ClearBadge()
	{

	}

	private void CancelAll()
	{
		// Only reminders whose fire time is still in the future are cancelled and reset to 0. A
		// time already passed keeps its stored value.
		if (day1timestamp > Util.GetTime())
		{
			AndroidNotifications.cancelNotification(ID_1D_NOTIFICATION);
			day1timestamp = 0;
		}

		if (day3timestamp > Util.GetTime())
		{
			AndroidNotifications.cancelNotification(ID_3D_NOTIFICATION);
			day3timestamp = 0;
		}

		if (day7timestamp > Util.GetTime())
		{
			AndroidNotifications.cancelNotification(ID_7D_NOTIFICATION);
			day7timestamp = 0;
		}
	}

	private void Send1dNotification()
	{
		// Range with integer arguments excludes the upper bound, so with three strings rnd is 0 to
		// 3. A value of 3 (a 1 in 4 chance) selects the high-score text. Any other value leads to
		// a second, independent draw that picks one of the three texts.
		int rnd = UnityEngine.Random.Range(0, day1Strings.Length + 1);
		string strBody = string.Empty;

		if (rnd == day1Strings.Length)
		{
			strBody = "Beat your score " + GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0);
		}
		else {
			strBody = day1Strings[UnityEngine.Random.Range(0, day1Strings.Length)];
		}

        // The reminder fires 1440 minutes after now, and that same target becomes day1timestamp.
        DateTime targetTime = DateTime.Now.AddMinutes(d1NotificationMinutes);

		day1timestamp = Util.GetTimestampFromDateTime(targetTime);

        SendTimedNotification(targetTime, strBody, ID_1D_NOTIFICATION);
	}

	private void Send3dNotification()
	{
		string strBody = day3Strings[UnityEngine.Random.Range(0, day3Strings.Length)];

        DateTime targetTime = DateTime.Now.AddMinutes(d3NotificationMinutes);

		// As with the one-day reminder, the stored fire time matches the scheduled target of 4320
		// minutes ahead.
		day3timestamp = Util.GetTimestampFromDateTime(targetTime);

        SendTimedNotification(targetTime, strBody, ID_3D_NOTIFICATION);
	}

	private void Send7dNotification()
	{
		string strBody = day7Strings[UnityEngine.Random.Range(0, day7Strings.Length)];

        DateTime targetTime = DateTime.Now.AddMinutes(d7NotificationMinutes);

		// The target lies 10080 minutes ahead and is recorded for CancelAll.
		day7timestamp = Util.GetTimestampFromDateTime(targetTime);

        SendTimedNotification(targetTime, strBody, ID_7D_NOTIFICATION);
	}

    /// <summary>
    /// Builds and schedules one notification with the fixed title "Six!". The id passed in is the
    /// one CancelAll later hands to cancelNotification.
    /// </summary>
    private void SendTimedNotification(DateTime targetTime, string body, int id)
    {
        string title = "Six!";

		var builder = new NotificationBuilder(id, title, body);
        // The delay is the span from now to targetTime. Because DateTime.Now is read again here,
        // the span falls slightly short of the configured minutes.
        builder.setDefaults(-1)
            .setAlertOnlyOnce(true)
            .setAutoCancel(true)
            .setDelay(targetTime.Subtract(DateTime.Now))
            .setTicker(body)
            .setLargeIcon("ic_launcher")
			.setSmallIcon("ic_stat_white_icon");

        AndroidNotifications.scheduleNotification(builder.build());
    }

    #endregion
}
