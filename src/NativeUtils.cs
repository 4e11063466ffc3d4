/*
 * Static helpers that call into Android through the JNI bridge. Each one gets the Unity player's
 * current activity, builds a native helper with it and calls one method on it. The nested using
 * blocks release every Java reference even on an early return.
 */
using UnityEngine;

public class NativeUtils {

	public static bool IsPackageInstalled(string packageName)
	{
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					using (AndroidJavaObject nativeUtils = new AndroidJavaObject ("com.zallanor.utils.NativeUtils", activity)) {
						bool isInstalled = nativeUtils.Call<bool> ("isPackageInstalled", packageName);
						return isInstalled;
					}
				}
			}
		}
		// Any platform other than Android reports the package as not installed.
		return false;
	}

	public static void SendNotification(string productName, string productUrl)
	{
		// On any platform other than Android, nothing is sent.
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
					using (AndroidJavaObject nativeUtils = new AndroidJavaObject ("com.zallanor.utils.NativeUtils", activity)) {
						nativeUtils.Call ("SendNotification", productName, productUrl);
					}
				}
			}
		}
	}

	/// <summary>
	/// There is no platform check here, so this needs the Android Java runtime to be present.
	/// </summary>
	public static int getAndroidSDKInt()
	{
		using (AndroidJavaClass version = new AndroidJavaClass ("android.os.Build$VERSION")) {
			return version.GetStatic<int> ("SDK_INT");
		}
	}
}
