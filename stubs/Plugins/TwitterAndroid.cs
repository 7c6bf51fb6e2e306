// Stand-in for the Twitter phone plug-in for Android: no network, so not signed in unless a test signs in; it records and logs what it is asked.
using System;
using UnityEngine;

public static class TwitterAndroid
{
	static bool signedIn;

	/// <summary>How many times the login dialog was asked for, and the last update posted (with its image, or null).</summary>
	public static int LoginDialogsAsked { get; set; }
	public static string LastUpdate { get; set; }
	public static byte[] LastImage { get; set; }

	/// <summary>For tests only: nothing else signs in.</summary>
	public static void SignInForTest() { signedIn = true; }
	public static void SignOutForTest() { signedIn = false; }

	public static bool isLoggedIn() { return signedIn; }

	public static void showLoginDialog()
	{
		LoginDialogsAsked++;
		Debug.Log("TwitterAndroid.showLoginDialog");
		TwitterAndroidManager.loginDidFailEvent?.Invoke("Twitter login failed: no network");
	}

	public static void postUpdate(string update) { postUpdateWithImage(update, null); }

	public static void postUpdateWithImage(string update, byte[] image)
	{
		LastUpdate = update;
		LastImage = image;
		Debug.Log("TwitterAndroid.postUpdate: " + update + (image != null ? " (image, " + image.Length + " bytes)" : ""));
		if (signedIn) TwitterAndroidManager.requestSucceededEvent?.Invoke(null);
		else TwitterAndroidManager.requestFailedEvent?.Invoke("Not logged in to Twitter");
	}
}

/// <summary>The plug-in's events.</summary>
public static class TwitterAndroidManager
{
	public static Action<string> loginDidSucceedEvent;
	public static Action<string> loginDidFailEvent;
	public static Action<object> requestSucceededEvent;
	public static Action<string> requestFailedEvent;
}
