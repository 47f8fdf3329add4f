/*
 * Button hooks that each show the same test notification with icon through UINotification,
 * differing only in the UINotificationParameters preset that sets position and size. OpenShop
 * shows ShopUI.Instance instead.
 */
using UnityEngine;

public class NotificationDebug : MonoBehaviour
{
    public Sprite icon;

    public void TopSmall()
    {
        UINotification.ShowNotification(icon, "Test notification", 0, true, null, UINotificationParameters.TopSmall);
    }

    public void TopBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0, true, null, UINotificationParameters.TopBig);
    }

    public void MiddleSmall()
    {
        UINotification.ShowNotification(icon, "Test notification", 0, true, null, UINotificationParameters.MiddleSmall);
    }

    public void MiddleBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0, true, null, UINotificationParameters.MiddleBig);
    }

    public void BottomSmall()
    {
        UINotification.ShowNotification(icon, "Test notification", 0, true, null, UINotificationParameters.BottomSmall);
    }

    public void BottomBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0, true, null, UINotificationParameters.BottomBig);
    }

    public void OpenShop()
    {
        ShopUI.Instance.Show();
    }
}
