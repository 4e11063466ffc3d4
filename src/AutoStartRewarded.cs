/*
 * Enters the sibling VideoCubeMode on the first Update, and never again.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AutoStartRewarded : MonoBehaviour {

    private bool mustStart = true;

    void Update()
    {

        if(mustStart)
        {
            GetComponent<VideoCubeMode>().Enter();
            mustStart = false;
        }
    }
}
