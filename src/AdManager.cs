/*
 * Loads a custom native ad and applies it to an ad cube. Awake picks the cube mode from the
 * platform, the Android API level and the settings, then either sets up a demo cube or requests an
 * ad. The load callback can request again, send a pixel URL, hand panoramic ads to the event
 * system, or set adLoaded, which Update consumes to swap textures. A failed load plays the hide
 * animation; OnAdFailed then either reports the failure to reward listeners or destroys the cube.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections;
using System.Text;

public class AdManager : MonoBehaviour {

    CustomNativeTemplateAd nativeAd;
    CubeManager cubeManager;
    CubeSettings cubeSettings;
    /// <summary>
    /// Set by the load callback and cleared by Update right after the textures are swapped, so each
    /// loaded ad's textures are applied once.
    /// </summary>
    bool adLoaded = false;
    const string DEMO_APP_NAME = "A Time in Space VR";
    const string DEMO_APP_URL_IOS = "https://play.google.com/store/apps/details?id=com.example.demoapp&hl=en";
    const string DEMO_APP_URL_ANDROID = "https://play.google.com/store/apps/details?id=com.example.demoapp&hl=en";

    public string productName;
    public string productUrl;
    /// <summary>
    /// True on Android API 19 or lower; it forces notification mode and skips the video setup in
    /// the load callback.
    /// </summary>
    private bool fallbackMode = false;

    private int hideAdHash = Animator.StringToHash("hideTrigger");

    AdvrEventSystem eventSystem;
    // Use this for initialization
    void Start () {
	}

    void Awake()
    {
        cubeManager = GetComponent<CubeManager>();
        cubeSettings = GetComponentInParent<CubeSettings>();
        eventSystem = GetComponent<AdvrEventSystem>();

        if (Application.platform == RuntimePlatform.Android)
        {
            int apiLevel = NativeUtils.getAndroidSDKInt();

            // Level 19 takes this branch and level 21 does not; the cube mode is overwritten
            // before either path below reads it.
            if(apiLevel <= 19)
            {
                cubeSettings.cubeMode = CubeSettings.CubeMode.Notification;
                fallbackMode = true;
            }
        }

        // Demo cubes use fixed product data and the default cube, and never request an ad.
        if (cubeSettings.isDemo)
        {
            productName = DEMO_APP_NAME;
            productUrl = DEMO_APP_URL_ANDROID;
            cubeManager.LoadDefaultCube();

            //Initialize Cube Mode
            ICubeMode cubeMode;
            switch (cubeSettings.cubeMode)
            {
                case CubeSettings.CubeMode.Video:
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        Debug.Log("Switching to Notification Mode. Video mode not supported on iOS");
                        cubeMode = gameObject.AddComponent<NotificationCubeMode>();
                    }
                    else
                    {
                        cubeMode = gameObject.AddComponent<VideoCubeMode>();
                    }
                    break;
                case CubeSettings.CubeMode.Notification:
                    cubeMode = gameObject.AddComponent<NotificationCubeMode>();
                    break;
                default:
                    cubeMode = gameObject.AddComponent<VideoCubeMode>();
                    break;
            }
            cubeManager.setCubeMode(cubeMode);
        }
        else
        {
            //Initialize Cube Mode
            ICubeMode cubeMode;
            // Outside demo mode the configured mode is ignored: only Android without fallback gets
            // video, which the load callback relies on when it casts cubeManager.cubeMode to
            // VideoCubeMode.
            if (Application.platform == RuntimePlatform.Android && !fallbackMode)
            {
                cubeMode = gameObject.AddComponent<VideoCubeMode>();
            }
            else
            {
                cubeMode = gameObject.AddComponent<NotificationCubeMode>();
            }
            cubeManager.setCubeMode(cubeMode);
            RequestNativeAd();
        }
    }

    // Update is called once per frame
    void Update () {

        if (adLoaded)
        {
            LoadAdTextures();
            adLoaded = false;
        }
    }

    /// <summary>
    /// Each call builds a new loader with both handlers attached, so a re-request from the load
    /// callback starts a fresh load.
    /// </summary>
    private void RequestNativeAd()
    {
        string adUnit = CubeSettings.Get().NativeAdUnitId;
        Debug.Log("AdScript: Requesting Native Ad");

        // Create a native ad loader.
        AdLoader loader = new AdLoader.Builder(adUnit)
        .ForCustomNativeAd(CubeSettings.Get().TemplateId, HandleCustomNativeAdClicked).Build();

        // Register for ad loaded events.
        loader.OnCustomNativeTemplateAdLoaded += HandleCustomNativeAdLoaded;

        // Register for ad failed to load events.
        loader.OnAdFailedToLoad += HandleNativeAdFailedToLoad;

        // Request the loader to load an ad.
        loader.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleCustomNativeAdClicked(CustomNativeTemplateAd customNativeTemplateAd, string assetName)
    {
        Debug.Log("Native ad asset with name " + assetName + " was clicked.");
    }

    private void HandleCustomNativeAdLoaded(object sender, CustomNativeEventArgs args)
    {
        Debug.Log("AdScript: Loaded Success");
        nativeAd = args.nativeAd;

        // If the advertised package is already installed, this ad is dropped and another is
        // requested, which can repeat as long as installed packages come back.
        string package_name = nativeAd.GetText("package_name");
        if (package_name != null && NativeUtils.IsPackageInstalled(package_name))
        {
            RequestNativeAd();
            return;
        }
        productName = nativeAd.GetText("product_name");
        productUrl = nativeAd.GetText("product_url");

        string pixelURL = nativeAd.GetText("pixel_url");
        if (pixelURL != null)
        {
            RequestAdPixel(pixelURL);
        }

        // Panoramic video ads go to the event system with their video URL and return before
        // adLoaded is set, so no textures are swapped and no impression is recorded for them.
        if(nativeAd.GetText("cube_type") == "PANO_VIDEO"){
            eventSystem.NotifyPanoAdLoaded(nativeAd.GetText("video_url"));
            return;
        }

        if (Application.platform == RuntimePlatform.Android && !fallbackMode)
        {
            ((VideoCubeMode)cubeManager.cubeMode).InitAdData(nativeAd.GetText("video_url"));
        }
        
        adLoaded = true;

    }
    //Additional code for handling ad failed to load events
    private void HandleNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        GetComponent<Animator>().SetTrigger(hideAdHash);
        Debug.Log("AdScript: Ad failed to load, hiding Cube Ad.");
    }

    public void OnAdFailed()
    {
        // Reward cubes report the failure to listeners; any other cube destroys its parent object,
        // removing the whole ad.
        if(cubeSettings.isReward){
            eventSystem.NotifyAdLoadFailed();
        }else{
            Destroy(transform.parent.gameObject);
        }
    }

    private void LoadAdTextures()
    {
        // The cube is shown first, and the impression is recorded only after all three textures
        // are applied.
        cubeManager.SetCubeVisible();
        Debug.Log("AdScript: Swapping Textures");
        Texture2D imageFrontImage = nativeAd.GetTexture2D("image_front");
        Texture2D imageSideImage = nativeAd.GetTexture2D("image_side");
        Texture2D imageTopImage = nativeAd.GetTexture2D("image_top");
        cubeManager.ChangeAllTextures(imageFrontImage, imageSideImage, imageTopImage);
        
        nativeAd.RecordImpression();
    }

    void RequestAdPixel(string pixelURL)
    {

        // The pixel is sent only when the advertising id arrives; nativeAd is read inside the
        // callback, so it reflects whichever ad is held at that moment.
        Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) =>
        {
            // dc_lat receives 0 when tracking is enabled and 1 when it is not.
            int tracking = trackingEnabled ? 0 : 1;

            string creativeID = nativeAd.GetText("creative_id");
            string creativeType = nativeAd.GetText("cube_type");

            if (creativeID == null)
            { 
                creativeID = string.Empty;
            }

            // Each Replace acts only when the exact placeholder text is present, and a URL without
            // it passes through unchanged; "dc_rdid=" becomes "dc_rdid=" followed by the id.
            pixelURL = pixelURL.Replace("dc_rdid=", "dc_rdid=" + advertisingId);
            pixelURL = pixelURL.Replace("dc_lat=", "dc_lat=" + tracking);

            pixelURL = pixelURL.Replace("ord=[timestamp]", "ord=" + BuildPixelToken());

            pixelURL = pixelURL.Replace("tag_for_child_directed_treatment=?", "tag_for_child_directed_treatment=0");

            // App id, product name, creative id and cube type are joined with colons and appended
            // twice, as the kw and u parameters.
            string customData = Application.identifier + ":" + Application.productName + ":" + creativeID + ":" + creativeType;

            pixelURL = pixelURL + ";kw=" + customData;
            pixelURL = pixelURL + ";u=" + customData;

            StartCoroutine(RequestPixelURL(pixelURL));
        });
    }

    /// <summary>
    /// Waits for the request to finish and disposes it; the response is ignored.
    /// </summary>
    IEnumerator RequestPixelURL(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        www.Dispose();

    }

    /// <summary>
    /// Builds the 13-digit value that replaces the timestamp placeholder; each digit comes from
    /// Random.Range(0, 9), so 0 to 8, for example "4071826350012".
    /// </summary>
    private string BuildPixelToken()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < 13; i++)
        {
            builder.Append(UnityEngine.Random.Range(0, 9));
        }
        return builder.ToString();
    }
}
