// Stand-in for the Facebook phone plug-in for Android (FacebookAndroid, Facebook, FacebookManager, Prime31.HTTPVerb): no network, so
// not signed in unless a test signs in; it records and logs what it is asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { POST }
}

public static class FacebookAndroid
{
	static bool signedIn;

	/// <summary>The permissions of the last login asked for.</summary>
	public static string[] LastRequestedPermissions { get; set; }

	/// <summary>For tests only: nothing else signs in.</summary>
	public static void SignInForTest() { signedIn = true; }
	public static void SignOutForTest() { signedIn = false; }

	public static bool isSessionValid() { return signedIn; }

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		LastRequestedPermissions = permissions;
		Debug.Log("FacebookAndroid.loginWithRequestedPermissions: " + string.Join(",", permissions));
		FacebookManager.loginFailedEvent?.Invoke("Facebook login failed: no network");
	}
}

/// <summary>Posts answer through their completion handler: no error when signed in, else an error.</summary>
public class Facebook
{
	public static Facebook instance { get; } = new Facebook();

	/// <summary>The last message, image and graph request posted.</summary>
	public static string LastMessage { get; set; }
	public static byte[] LastImage { get; set; }
	public static string LastGraphPath { get; set; }
	public static Prime31.HTTPVerb LastGraphVerb { get; set; }
	public static Dictionary<string, object> LastGraphParameters { get; set; }

	Facebook() { }

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		LastMessage = message;
		Debug.Log("Facebook.postMessage: " + message);
		Answer(completionHandler);
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		LastImage = image;
		LastMessage = message;
		Debug.Log("Facebook.postImage: " + message + " (" + image?.Length + " bytes)");
		Answer(completionHandler);
	}

	public void graphRequest(string graphPath, Prime31.HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		LastGraphPath = graphPath;
		LastGraphVerb = httpMethod;
		LastGraphParameters = parameters;
		Debug.Log("Facebook.graphRequest: " + httpMethod + " " + graphPath);
		Answer(completionHandler);
	}

	static void Answer(Action<string, object> completionHandler)
	{
		if (FacebookAndroid.isSessionValid()) completionHandler?.Invoke(null, null);
		else completionHandler?.Invoke("Not logged in to Facebook", null);
	}
}

/// <summary>The plug-in's events.</summary>
public static class FacebookManager
{
	public static Action loginSucceededEvent;
	public static Action<string> loginFailedEvent;
}
