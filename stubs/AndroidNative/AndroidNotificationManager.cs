// Stand-in for the Android Native plugin's local notifications (AndroidNotificationManager): a plain stand-in for a service,
// not the real plugin. Scheduled notifications are kept in the public list `notifications`; nothing is delivered.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScheduledNotification
{
	public int id;
	public string message;
	public int delay;	// seconds from scheduling
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public List<ScheduledNotification> notifications = new List<ScheduledNotification>();

	int _lastId;

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		ScheduledNotification n = new ScheduledNotification();
		n.id = ++_lastId;
		n.message = message;
		n.delay = seconds;
		notifications.Add(n);
		Console.WriteLine("[phone] notification in " + seconds + " s: " + title + ": " + message);
		return n.id;
	}

	public void CancelAllLocalNotifications()
	{
		if (notifications.Count > 0)
			Console.WriteLine("[phone] notifications cancelled: " + notifications.Count);
		notifications.Clear();
	}
}
