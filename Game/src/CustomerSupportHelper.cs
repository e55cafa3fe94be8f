/*
 * Runs only on handheld devices, where it keeps a static singleton and a list of notification
 * badges that are all given one cached count. Adding a badge restarts a repeating timer that calls
 * CheckNotificationCount every _checkNotificationCountRepeatRate seconds, and removing the last
 * badge stops it. ClearInAppNotificationBadge resets the count to zero and pushes it to every
 * badge with animation. OpenCustomerSupportWebsite opens the support page where the platform has a
 * browser and logs an error otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

// This script is for any helper methods that are relevant to our customer support / feedback channel, eg. anything relating to popups

public class CustomerSupportHelper : MonoBehaviour
{
	[Header("Settings")]
	[SerializeField] protected float _checkNotificationCountRepeatRate = 5f;
	

	/// <summary>
	/// Every registered badge receives the same count; a badge added later is set to
	/// _lastNotificationCount straight away.
	/// </summary>
	protected List<NotificationBadge> _badgeList = new List<NotificationBadge>();
	protected int _lastNotificationCount = 0;
	protected bool _conversationActive = false;
	public bool conversationActive { get { return _conversationActive; } }


	/// <summary>
	/// Assigned in Awake only after the device check passes, so on other devices Singleton() never
	/// gets this instance.
	/// </summary>
	private static CustomerSupportHelper _singleton;


	void Awake()
	{
		//Feedback is only available on handheld devices
		if (SystemInfo.deviceType != DeviceType.Handheld)
		{
			// The return stops the rest of Awake from running on an object that is being
			// destroyed.
			Destroy(gameObject);
			return;
		}
		else
		{
			_singleton = this;
		}

		PauseDisplayOfInAppNotifications(true);
		CheckIfConversationActive();
	}



	public void AddToBadgeList(NotificationBadge badge)
	{
		_badgeList.Add(badge);
		// Refreshes every badge, not only the new one, without animation, so joining the list
		// causes no visible pulse.
		UpdateBadgeNotificationCounts(_lastNotificationCount, false);

		// CancelInvoke with no name clears every pending Invoke on this behaviour, so adding
		// several badges never stacks extra timers.
		CancelInvoke();
		// The first check runs at once (delay 0). The method is found by its string name, so
		// renaming CheckNotificationCount would quietly stop the polling.
		InvokeRepeating("CheckNotificationCount", 0f, _checkNotificationCountRepeatRate);
	}



	public void UpdateBadgeNotificationCounts()
	{
		UpdateBadgeNotificationCounts(_lastNotificationCount, true);
	}

	public void UpdateBadgeNotificationCounts(int count, bool animateBadge)
	{
		for (int i = 0; i < _badgeList.Count; i++)
		{
			_badgeList[i].SetBadgeCount(count, animateBadge);
		}
	}



	public void PauseDisplayOfInAppNotifications(bool pause)
	{
	}





	protected void CheckNotificationCount()
	{
		//if we can't see inapp messages async, then we should call this once per repeat rate
		CheckIfConversationActive();
	}


	protected void CheckIfConversationActive()
	{
	}



	public void RemoveFromBadgeList(NotificationBadge badge)
	{
		_badgeList.Remove(badge);

		// Polling stops only once no badges remain; the next AddToBadgeList starts it again.
		if (_badgeList.Count == 0) {
			CancelInvoke();
		}
	}




	public static void OpenCustomerSupportWebsite()
	{
		if (PlatformDetectionHelper.InternetBrowserSupportedOnThisPlatform() == true)
		{
			Application.OpenURL("https://www.support.example/in-app-support-feedback");
		}
		else
		{
			Debug.LogError("Cannot open urls on " + SOLBEZO.GetIntendedProductType());
		}
	}




	public void ScheduleGiveUsFeedbackNotification() {
		Debug.Log("Can only schedule notifications on iOS!");
	}
	public void ClearInAppNotificationBadge() {
		// The cached count is zeroed first, so badges added later also start at zero.
		_lastNotificationCount = 0;
		UpdateBadgeNotificationCounts(_lastNotificationCount, true);
	}


	protected void CancelFeedbackRequestNotification() {
	}


	//Accessor
	public static CustomerSupportHelper Singleton() { return _singleton; }
}
