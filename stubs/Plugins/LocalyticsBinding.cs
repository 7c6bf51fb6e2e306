// Stand-in for the Localytics analytics plug-in: sessions and events are recorded and logged, nothing is sent.
using UnityEngine;

public static class LocalyticsBinding
{
	/// <summary>The last session key and the last event tagged.</summary>
	public static string LastSessionKey { get; set; }
	public static string LastEvent { get; set; }

	public static void startSession(string applicationKey)
	{
		LastSessionKey = applicationKey;
		Debug.Log("LocalyticsBinding.startSession: " + applicationKey);
	}

	public static void tagEvent(string eventName)
	{
		LastEvent = eventName;
		Debug.Log("LocalyticsBinding.tagEvent: " + eventName);
	}
}
