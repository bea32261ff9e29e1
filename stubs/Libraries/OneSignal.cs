/*
 * Stand-in for the OneSignal push SDK (a device service): StartInit(appId)
 * .HandleNotificationOpened(handler).EndInit() records the app id and the handler.
 */
public class OSNotificationOpenedResult { }

public static class OneSignal
{
	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public static string appId;
	public static NotificationOpened openedHandler;
	public static bool initialized;

	public static Builder StartInit(string id) { return new Builder { id = id }; }

	public class Builder
	{
		internal string id;
		NotificationOpened handler;
		public Builder HandleNotificationOpened(NotificationOpened h) { handler = h; return this; }
		public void EndInit()
		{
			appId = id;
			openedHandler = handler;
			initialized = true;
		}
	}
}
