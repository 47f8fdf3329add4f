using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Where a notification sits on the screen and whether it is small or big.
/// </summary>
public enum UINotificationParameters
{
	TopSmall,
	TopBig,
	MiddleSmall,
	MiddleBig,
	BottomSmall,
	BottomBig
}

/// <summary>
/// A message made from the Resources prefab "UINotification". A tap runs its action and closes it.
/// </summary>
public class UINotification : MonoBehaviour, IPointerClickHandler
{
	public Image icon;
	public Text text;
	public GameObject closeButton;

	private Action onClick;

	/// <summary>
	/// Shows icon (hidden when null) and text placed by where; closes by itself after seconds when
	/// they are more than 0.
	/// </summary>
	public static UINotification ShowNotification(Sprite icon, string text, float seconds, bool closeButton, Action onClick, UINotificationParameters where)
	{
		UINotification notification = Instantiate(Resources.Load<UINotification>("UINotification"));
		notification.icon.sprite = icon;
		notification.icon.gameObject.SetActive(icon != null);
		notification.text.text = text;
		notification.closeButton.SetActive(closeButton);
		notification.onClick = onClick;

		// In screen pixels: a small one is a tenth of the screen high, a big one a quarter; it sits
		// at the top, the middle or the bottom.
		RectTransform rect = (RectTransform)notification.transform;
		float height = Screen.height * ((int)where % 2 == 0 ? 0.1f : 0.25f);
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
		rect.position = new Vector3(Screen.width / 2f, Screen.height - height / 2 - (int)where / 2 * (Screen.height - height) / 2, 0);

		if (seconds > 0)
		{
			Destroy(notification.gameObject, seconds);
		}
		return notification;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null)
		{
			onClick();
		}
		Close();
	}

	public void Close()
	{
		// Callers may close a notification that is already gone.
		if (this)
		{
			Destroy(gameObject);
		}
	}
}
