/*
 * Polls a web address with the WWW class and publishes the result in GD._isInternetAvailable. A
 * failed request sets it false and retries after 2 seconds; a success sets it true and checks
 * again after 10. The list index wraps to 0 at the end.
 */
using UnityEngine;
using System.Collections;

public class InternetCheck : MonoBehaviour {

	private string uri;
	int _index = 0;
	string[] _uris = new string[]{"http://google.com/"};
	void Awake ()
	{
		uri = _uris[_index];
		Invoke("_CheckInternet",0f);
	}

	void _CheckInternet(){
		StartCoroutine ("checkInternetConnection");
	}

	IEnumerator checkInternetConnection() {
		WWW www = new WWW(uri);
		yield return www;
		if (www.error != null) {
			_index = _index >= (_uris.Length - 1) ? 0 : _index + 1;
			uri = _uris [_index];
			GD._isInternetAvailable = false;
			Invoke ("_CheckInternet", 2f);
		} else {
			GD._isInternetAvailable = true;
			uri = _uris[Random.Range(0,_uris.Length-1)];
			Invoke ("_CheckInternet", 10f);
			Debug.Log ("Internet  Found");
		}
		www.Dispose ();
	}
}
