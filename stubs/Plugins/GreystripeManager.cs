// Stand-in for the Greystripe ads plug-in: fetches and displays are recorded and logged, nothing is fetched or shown.
using System;
using UnityEngine;

public static class GreystripeManager
{
	/// <summary>The plug-in's events; nothing here raises them.</summary>
	public static Action fetchedAdEvent;
	public static Action<string> failedToFetchAdEvent;

	public static int FetchCalls { get; set; }
	public static int DisplayCalls { get; set; }

	public static void fetchAd()
	{
		FetchCalls++;
		Debug.Log("GreystripeManager.fetchAd");
	}

	public static void displayAd()
	{
		DisplayCalls++;
		Debug.Log("GreystripeManager.displayAd");
	}
}
