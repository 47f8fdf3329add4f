using System;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Twitter;

/// <summary>
/// The share window: a title and a Facebook and a Twitter button, each labelled with its text.
/// </summary>
public class SharingUI : WindowUI<SharingUI>
{
	public Text titleText, facebookText, twitterText;

	private string message;
	private FacebookDelegate<IShareResult> onFacebook;
	private PostTweetCallback onTwitter;

	/// <summary>
	/// Opens the window. message is what the buttons share; the callbacks get the outcome and
	/// may be null.
	/// </summary>
	public void Show(string title, string facebookText, string twitterText, string message, FacebookDelegate<IShareResult> onFacebook, PostTweetCallback onTwitter)
	{
		titleText.text = title;
		this.facebookText.text = facebookText;
		this.twitterText.text = twitterText;
		this.message = message;
		this.onFacebook = onFacebook;
		this.onTwitter = onTwitter;
		Open();
	}

	/// <summary>
	/// Shares message through Facebook; the result goes to onFacebook (the SDK skips a null one).
	/// </summary>
	public void FacebookButton()
	{
		string url = string.IsNullOrEmpty(AppInfo.Instance.AppUrl) ? "https://example.com/" : AppInfo.Instance.AppUrl;
		FB.ShareLink(new Uri(url), titleText.text, message, null, onFacebook);
		Close();
	}

	public void TwitterButton()
	{
		API.PostTweet(message, onTwitter);
		Close();
	}
}
