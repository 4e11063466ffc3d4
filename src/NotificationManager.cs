using UnityEngine;

/// <summary>
/// Sends the phone a notification of the product of the AdManager it serves.
/// </summary>
public class NotificationManager : MonoBehaviour {

	public AdManager adManager;

	public void Notify () {
		NativeUtils.SendNotification (adManager.productName, adManager.productUrl);
	}
}
