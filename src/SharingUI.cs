using System;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Twitter;

/// <summary>
/// The share window: a title and a Facebook and a Twitter button, each labelled with its text.
/// </summary>
public class SharingUI : MonoBehaviour
{
	public static SharingUI Instance;

	public GameObject window;
	public Text titleText, facebookText, twitterText;

	private Canvas canvas;
	private string message;
	private FacebookDelegate<IShareResult> onFacebook;
	private PostTweetCallback onTwitter;

	void Awake()
	{
		// Only the first instance survives scene loads, and later copies destroy themselves.
		if (Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		canvas = GetComponent<Canvas>();
	}

	/// <summary>
	/// Opens the window. message is what the buttons share; the callbacks get the outcome and
	/// may be null.
	/// </summary>
	public void Show(string title, string facebookText, string twitterText, string message, FacebookDelegate<IShareResult> onFacebook, PostTweetCallback onTwitter)
	{
		window.SetActive(true);
		titleText.text = title;
		this.facebookText.text = facebookText;
		this.twitterText.text = twitterText;
		this.message = message;
		this.onFacebook = onFacebook;
		this.onTwitter = onTwitter;
		UIManager.SetToFront(canvas);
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

	public void Close()
	{
		window.SetActive(false);
		UIManager.Remove(canvas);
	}
}
