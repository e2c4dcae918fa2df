// Stand-in for Prime31 Etcetera's EtceteraAndroid: toasts and local notifications, recorded in lists a test can read.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Android's native toasts and local notifications. Nothing is shown on a device: each toast is
/// logged and kept in Toasts, and the notifications waiting to fire are kept in ScheduledNotifications.
/// </summary>
public class EtceteraAndroid
{
	/// <summary>
	/// A local notification waiting to fire.
	/// </summary>
	public class Notification
	{
		public long secondsFromNow;
		public string title;
		public string subtitle;
		public string tickerText;
		public string extraData;
		public int requestCode;
	}

	/// The toasts shown, oldest first.
	public static readonly List<string> Toasts = new List<string>();
	/// The notifications scheduled and not cancelled, in the order scheduled.
	public static readonly List<Notification> ScheduledNotifications = new List<Notification>();

	/// Shows a toast message.
	public static void showToast(string text, bool useShortDuration)
	{
		Debug.Log("Toast: " + text);
		Toasts.Add(text);
	}

	/// Schedules a notification; one with the same request code is replaced, as Android does. Returns the request code.
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		cancelNotification(requestCode);
		Notification notification = new Notification();
		notification.secondsFromNow = secondsFromNow;
		notification.title = title;
		notification.subtitle = subtitle;
		notification.tickerText = tickerText;
		notification.extraData = extraData;
		notification.requestCode = requestCode;
		ScheduledNotifications.Add(notification);
		return requestCode;
	}

	/// Cancels the notification with this request code.
	public static void cancelNotification(int requestCode)
	{
		ScheduledNotifications.RemoveAll(n => n.requestCode == requestCode);
	}

	/// Cancels every scheduled notification.
	public static void cancelAllNotifications()
	{
		ScheduledNotifications.Clear();
	}
}
