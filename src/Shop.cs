using UnityEngine;

/// <summary>
/// Shop settings, on the ShopUI object.
/// </summary>
public class Shop : MonoBehaviour
{
	public static Shop Instance;

	/// <summary>
	/// Whether the profile window shows the shop button.
	/// </summary>
	public bool useShop;

	void Awake()
	{
		// A later copy of the shop object destroys itself, so the first instance stays.
		if (Instance == null)
		{
			Instance = this;
		}
	}
}
