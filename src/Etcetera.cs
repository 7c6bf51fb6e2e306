/*
 * Android-side extras: a prefilled "tell a friend" email and a review prompt, both shown through
 * EtceteraAndroid.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class Etcetera : MonoBehaviour {
	
	string currLanguage;
	
	string emailSubject;
	string emailBody;
	string emailLink;
	
	public bool review_ask_for; //turn on in inspector
	 
	
	public virtual void Start (){
		// The prompt opens three seconds after Start, and only when review_ask_for is set.
		if(review_ask_for)
		StartCoroutine(AskForReview());
	}
	
	public virtual void TellChoice () {
		TellAFriend();
	}
	
	public virtual void TellAFriend () {
		
		currLanguage = "en";
		emailSubject = "en";
		Debug.Log("'SUBJECT' localized: "+emailSubject);

		emailBody = "en";
		Debug.Log("'SUBJECT' localized: "+emailSubject);
		
		Debug.Log("current launguage: "+currLanguage);

		emailLink = "http://www.bowlingstudio.example/";
		
		// The body uses <br> tags for its line breaks, and the link goes on the last line.
		emailSubject = "Check out Gutterball - Golden Pin Bowling";
		emailBody = "Hi!<br><br>I just played Gutterball: Golden Pin Bowling and thought you should check it out. It's an amazing bowling game with golden pins!!";
		emailBody = emailBody + "<br><br>Here's the link to get it for your iPad, iPhone, or iPod touch!<br>" + emailLink;
		EtceteraAndroid.showEmailComposer(string.Empty, emailSubject, emailBody, true);
		
		Debug.Log ("Tell A Friend");
	}
	
	public virtual void ReviewStart () {
		StartCoroutine(AskForReview());
	}
	
	public virtual IEnumerator  AskForReview (){
		// The delay happens inside the coroutine, so ReviewStart returns at once and the prompt
		// appears three seconds later.
		yield return new WaitForSeconds(3);
		
		var reviewTitle = "en";
		
		var reviewBody = "en";
		
		var reviewURL = "en";
		
		EtceteraAndroid.askForReviewNow(reviewTitle, reviewBody, reviewURL);
	}
	
	public virtual void OpenForum () {
	}
	
}
