using UnityEngine;

namespace Multiplayer
{
	/// <summary>
	/// The player's score and the names of made-up opponents (Resources "users", one name a line).
	/// </summary>
	public class Users
	{
		private static Users instance;

		private string[] names;

		public static int ScoreRealUser
		{
			get
			{
				return GameInfo.rating;
			}
		}

		public static Users Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Users();
				}
				return instance;
			}
		}

		Users()
		{
			names = Resources.Load<TextAsset>("users").text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// A random opponent name.
		/// </summary>
		public string GetPlayer()
		{
			return names[Random.Range(0, names.Length)];
		}
	}
}
