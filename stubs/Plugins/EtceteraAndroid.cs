// Stand-in for the Etcetera phone plug-in for Android (mail composer, store review, photo pickers): it records and logs what it is asked and shows nothing.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public record Email(string To, string Subject, string Body, bool IsHTML, string Attachment);
	public record Review(string Title, string Message, string Url);
	public record PictureRequest(string Source, int Width, int Height, string Name);

	/// <summary>The last mail, review prompt and picture asked for.</summary>
	public static Email LastEmail { get; set; }
	public static Review LastReview { get; set; }
	public static PictureRequest LastPictureRequest { get; set; }

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		showEmailComposer(toAddress, subject, text, isHTML, null);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath)
	{
		LastEmail = new Email(toAddress, subject, text, isHTML, attachmentFilePath);
		Debug.Log("EtceteraAndroid.showEmailComposer: " + LastEmail);
	}

	public static void askForReviewNow(string title, string message, string url)
	{
		LastReview = new Review(title, message, url);
		Debug.Log("EtceteraAndroid.askForReviewNow: " + LastReview);
	}

	/// <summary>The host answers with a picture path through EtceteraAndroidManager.photoChooserSucceededEvent.</summary>
	public static void promptToTakePhoto(int desiredWidth, int desiredHeight, string name)
	{
		LastPictureRequest = new PictureRequest("camera", desiredWidth, desiredHeight, name);
		Debug.Log("EtceteraAndroid.promptToTakePhoto: " + LastPictureRequest);
	}

	/// <summary>The host answers with a picture path through EtceteraAndroidManager.albumChooserSucceededEvent.</summary>
	public static void promptForPictureFromAlbum(int desiredWidth, int desiredHeight, string name)
	{
		LastPictureRequest = new PictureRequest("album", desiredWidth, desiredHeight, name);
		Debug.Log("EtceteraAndroid.promptForPictureFromAlbum: " + LastPictureRequest);
	}
}

/// <summary>The plug-in's events; the host raises them with the path of the picture chosen.</summary>
public static class EtceteraAndroidManager
{
	public static Action<string> photoChooserSucceededEvent;
	public static Action<string> albumChooserSucceededEvent;
}
