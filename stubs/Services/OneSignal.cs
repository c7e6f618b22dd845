// Stand-in for the OneSignal push service: Init keeps the opened-notification handler, and the
// host delivers an opened notification to it with Open.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    static NotificationOpened opened;

    public class Builder
    {
        NotificationOpened handler;
        public Builder HandleNotificationOpened(NotificationOpened h) { handler = h; return this; }
        public void EndInit() { opened = handler; Debug.Report("push", "registered"); }
    }

    public static Builder StartInit(string appId, string projectNumber) { return new Builder(); }

    /// <summary>Host side: the user opens a notification carrying this data; false before Init.</summary>
    public static bool Open(Dictionary<string, object> additionalData, string body = "")
    {
        if (opened == null) return false;
        Engine.Guard("push", () => opened(new OSNotificationOpenedResult
        {
            notification = new OSNotification { payload = new OSNotificationPayload { additionalData = additionalData, body = body } },
            action = new OSNotificationAction { actionID = "" }
        }));
        return true;
    }
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
    public OSNotificationAction action;
}

public class OSNotification { public OSNotificationPayload payload; }

public class OSNotificationPayload
{
    public Dictionary<string, object> additionalData;
    public string body;
}

public class OSNotificationAction { public string actionID; }
