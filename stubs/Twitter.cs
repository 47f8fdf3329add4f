// Stand-in for the Twitter service: PostTweet logs the text it would post and calls back with
// true. No sign-in, no network.
using UnityEngine;

namespace Twitter
{
	public delegate void PostTweetCallback(bool success);

	public static class API
	{
		public static void PostTweet(string text, PostTweetCallback callback)
		{
			Debug.Log("Twitter.PostTweet: " + text);
			if (callback != null)
				callback(true);
		}
	}
}
