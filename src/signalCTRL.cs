/*
 * On Start, initializes OneSignal with an app id and registers a static handler for opened
 * notifications.
 */
using UnityEngine;

public class signalCTRL : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID").HandleNotificationOpened(HandleNotificationOpened).EndInit();

    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
