// Stand-in for the StartApp ad SDK: loads nothing and shows no ad; onBackPressed answers false,
// so the caller handles the back button itself.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void loadAd()
		{
			Debug.Log("StartApp.loadAd: no ads here");
		}

		/// <summary>False: no ad was shown for the back press.</summary>
		public static bool onBackPressed(string gameObjectName)
		{
			return false;
		}
	}
}
