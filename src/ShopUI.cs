using UnityEngine;

/// <summary>
/// The shop window. Nothing is sold here.
/// </summary>
public class ShopUI : WindowUI<ShopUI>
{
	public void Show()
	{
		Open();
	}
}
