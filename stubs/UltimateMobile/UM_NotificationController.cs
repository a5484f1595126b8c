// Stand-in for the mobile plug-in's local notifications: plain; scheduled notifications are kept on this
// object for the run and printed (the phone would show them later).
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_NotificationController : Singleton<UM_NotificationController> {

	private int lastId;
	private readonly List<int> scheduled = new List<int>();

	public int ScheduleLocalNotification(string title, string message, int seconds) {
		lastId++;
		scheduled.Add(lastId);
		string shown = string.IsNullOrEmpty(title) ? message : title + ": " + message;
		Debug.Log("Notification #" + lastId + " scheduled in " + seconds + " s: " + shown);
		return lastId;
	}

	public void CancelAllLocalNotifications() {
		Debug.Log("Notifications: " + scheduled.Count + " scheduled cancelled");
		scheduled.Clear();
	}
}
