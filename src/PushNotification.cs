/*
 * Sets up OneSignal and reacts to opened notifications: a notification whose additional data holds
 * a bonusCredits key grants 25 units of VIRTUAL_CURRENCY, plays the unlock sound and shows a
 * 25-coin pop-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushNotification : MonoBehaviour 
{
	public static string appId="YOUR_ONESIGNAL_APP_ID";
	public static string googleProjectNumber="YOUR_GOOGLE_PROJECT_NUMBER";

	public static void Init()
	{
		// Init must run before any opened notification can be handled, since this call registers
		// the handler.
		OneSignal.StartInit(appId, googleProjectNumber)
			.HandleNotificationOpened(HandleNotificationOpened)
			.EndInit();
	}

	private static void HandleNotificationOpened(OSNotificationOpenedResult result)
	{
		//use additional data for checking click fuction from your one signal server compose message
		OSNotificationPayload payload = result.notification.payload;

		Dictionary<string, object> additionalData = payload.additionalData;
		string message = payload.body;
		string actionID = result.action.actionID;

		if (additionalData != null)
		{
			// Only the key's presence counts; its value is not read, and each opening of such a
			// notification grants the coins again.
			if (additionalData.ContainsKey("bonusCredits"))
			{
				SoundManager.Instance.PlaySound (SoundManager.Instance.unlock);

				StoreManager.GiveProduct("VIRTUAL_CURRENCY",25);

				IncentivePopUp.Instance.Open ("25 COINS!", "OK", false, (isButtonClicked) =>
					{
						
					});
			}
		}
	}

}
