// Stand-in for the Facebook SDK: never initialized here; LogAppEvent only logs; ShareLink logs what
// it would post and calls back with a result that has no error and is not cancelled. No sign-in,
// no network.
using System;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public interface IShareResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public static class FB
	{
		/// <summary>Always false: the SDK is never set up here.</summary>
		public static bool IsInitialized
		{
			get { return false; }
		}

		public static void LogAppEvent(string logEvent)
		{
			Debug.Log("FB.LogAppEvent: " + logEvent);
		}

		public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("FB.ShareLink: " + contentURL + " | " + contentTitle + " | " + contentDescription);
			if (callback != null)
				callback(new ShareResult());
		}

		class ShareResult : IShareResult
		{
			public string Error
			{
				get { return null; }
			}

			public bool Cancelled
			{
				get { return false; }
			}

			public string RawResult
			{
				get { return "{}"; }
			}
		}
	}
}
