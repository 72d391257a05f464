using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Queue of the notifications that slide in at the top (mission complete, rank up, trophy found).
/// They are shown one at a time through the UINotification on the "notification" child of the
/// UIController, made on first use; UINotification reports back when one has slid out.
/// </summary>
public static class UINotificationManager
{
	const string NOTIFICATION_NAME = "notification";

	private struct Notification
	{
		public string header;
		public string subHeader;
	}

	private static Queue<Notification> _queue = new Queue<Notification>();
	private static UINotification _notification;
	private static bool _isShowing;

	#region ENQUEUE
	public static void EnqueueMissionCompleteNotification(string missionObjectiveText, bool rewardIsXp, int rewardAmount)
	{
		StringID rewardText = rewardIsXp ? StringID.LEVELEND_GIFT_XP : StringID.LEVELEND_GIFT_COINS;
		Enqueue(missionObjectiveText,
			Strings.Get(StringID.MISSION_DONE) + " " + string.Format(Strings.Get(rewardText), rewardAmount));
	}

	public static void EnqueueRankUpNotification(int newRank)
	{
		Enqueue(Strings.Get(StringID.NOTIFICATION_RANK_UP), string.Format(Strings.Get(StringID.RANK), newRank));
	}

	public static void EnqueueTrophyFoundNotification(TrophyID trophyId)
	{
		Enqueue(Strings.Get(StringID.NOTIFICATION_TROPHY_FOUND), Strings.Get(TrophyData.GetTrophyName(trophyId)));
	}
	#endregion // ENQUEUE

	public static void UINotificationWasHidden(UINotification notification)
	{
		_isShowing = false;
		ShowNext();
	}

	private static void Enqueue(string header, string subHeader)
	{
		Notification notification = new Notification();
		notification.header = header;
		notification.subHeader = subHeader;
		_queue.Enqueue(notification);
		ShowNext();
	}

	private static void ShowNext()
	{
		// Without a UIController (before the start has made it) the notifications wait in the queue.
		if (_isShowing || _queue.Count == 0 || UIController.instance == null)
		{
			return;
		}

		Notification next = _queue.Dequeue();
		_isShowing = true;
		Debug.Log("UINotificationManager: Showing " + next.header + " / " + next.subHeader);
		GetNotification().Show(next.header, next.subHeader);
	}

	private static UINotification GetNotification()
	{
		if (_notification == null)
		{
			Transform parent = UIController.instance.transform;
			Transform existing = parent.Find(NOTIFICATION_NAME);
			if (existing != null)
			{
				_notification = existing.GetComponent<UINotification>();
			}
			else
			{
				GameObject notificationObject = new GameObject(NOTIFICATION_NAME);
				notificationObject.transform.parent = parent;
				_notification = notificationObject.AddComponent<UINotification>();
			}
		}
		return _notification;
	}
}
