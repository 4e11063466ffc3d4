/*
 * Drives the ad-cube and interstitial demo scenes through Scene's text commands. It checks the
 * results through renderers, components, the captured "[event]" and impression lines, the recorded
 * phone notifications and the requests a local Listener receives. Each fact first sets whatever
 * the scene load depends on: installed packages, ad files, platform or a listening proxy. Then it
 * runs "scene", and then advances time with "wait" before asserting, so the expected timings are
 * cumulative sums of those waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdKitTests : Scene
{
	[Fact]
	public void AdCubeShowsTheAdSkippingOneWhosePackageIsInstalled ()
	{
		// The second listed package matches a1's package_name, so that ad is passed over. The cube
		// shows a2, and only Space Racer's impression is logged.
		Environment.SetEnvironmentVariable ("ANDROID_INSTALLED_PACKAGES", "com.example.other,com.example.installed");
		Ad ("a1.txt", "product_name=Installed|package_name=com.example.installed|image_front=front.png");
		Ad ("a2.txt", FullAd);
		Run ("scene AdCubeDemo", "wait 0.1");
		Renderer front = Get<Renderer> ("AdCubeFront");
		Assert.True (front.enabled);
		// 64x32 is the size Ad writes for front.png, so this proves the image file was loaded and
		// not just named.
		Assert.Equal ((64, 32), (front.material.mainTexture.width, front.material.mainTexture.height));
		Assert.Equal ("top.png", Get<Renderer> ("AdCubeTop").material.mainTexture.name);
		Assert.Equal ("https://example.com/racer", Get<AdManager> ("AdCube").productUrl);
		Assert.Equal ("http://videos.example/racer.mp4", Get<GvrVideoPlayerTexture> ("AdCubeScreen").videoURL);
		Assert.Contains ("impression recorded: Space Racer", log.ToString ());
		Assert.DoesNotContain ("impression recorded: Installed", log.ToString ());
	}

	[Fact]
	public void PanoVideoAdIsAnnouncedAndLeavesTheCubeHidden ()
	{
		// This ad has no images, and its cube_type is PANO_VIDEO. The test expects an announcement
		// event rather than a shown cube.
		Ad ("a1.txt", "product_name=Pano|cube_type=PANO_VIDEO|video_url=http://videos.example/pano.mp4");
		Run ("scene AdCubeDemo", "wait 0.2");
		Assert.Contains ("[event] AdCube pano ad loaded http://videos.example/pano.mp4", log.ToString ());
		Assert.False (Get<Renderer> ("AdCubeFront").enabled);
	}

	[Fact]
	public void FailedAdRemovesItsCubeOrReportsARewardFailure ()
	{
		// No Ad call here, so the folder holds no ad and loading fails. One tap hides the menu,
		// and the cube is sent hideTrigger. By 1.0 s its holder is gone, and by 1.1 s the menu is
		// back, with a fresh RewardCubeHolder(Clone) ready.
		Run ("scene AdCubeDemo", "tap", "wait 0.1");
		Assert.False (Find ("RewardMenu").activeSelf);
		Assert.Contains ("hideTrigger", Get<Animator> ("AdCube").triggers);
		Run ("wait 0.9");
		Assert.True (Find ("AdCubeHolder") == null);
		Run ("wait 0.1");
		Assert.True (Find ("RewardMenu").activeSelf);
		Assert.Contains ("[event] RewardCube ad failed", log.ToString ());
		Assert.NotNull (Find ("RewardCubeHolder(Clone)"));
	}

	[Fact]
	public void TrackingPixelCarriesTheFilledInParameters ()
	{
		// The Listener must exist before the scene loads, because its constructor repoints
		// HTTP_PROXY. The pixel request is only recorded if it goes there.
		using var pixel = new Listener (200);
		// The pixel URL leaves dc_rdid, dc_lat and the child flag empty or unset and carries an
		// [timestamp] placeholder. The expected line shows each one filled in and kw and u
		// appended.
		Ad ("a1.txt", FullAd + "|pixel_url=http://pixel.example/ad?dc_rdid=;dc_lat=;ord=[timestamp];tag_for_child_directed_treatment=?");
		Run ("scene AdCubeDemo", "wait 0.1");
		// The values come from FullAd: package_name, product_name with its space escaped as %20,
		// creative_id and cube_type, joined by colons.
		string data = "com.example.vrbike:VR%20Bike:77:CUBE";
		Assert.Matches ("^GET http://pixel.example/ad\\?dc_rdid=" + AndroidJavaObject.advertisingId + ";dc_lat=0;ord=[0-8]{13};tag_for_child_directed_treatment=0;kw=" + data + ";u=" + data + " HTTP/1.1$", Assert.Single (pixel.requests));
	}

	[Fact]
	public void CubeModeFollowsTheSettingsPlatformAndApiLevel ()
	{
		// Each row is platform, SDK level and the expected modes for AdCube and VideoCube. Only
		// Android at API 26 gives VideoCubeMode to both. Android 19 and IPhonePlayer give
		// NotificationCubeMode to both. LinuxPlayer splits them. The scene is reloaded per row
		// because the platform is set before each load.
		foreach (var (platform, sdk, adCube, videoCube) in new[] {
			("Android", "26", typeof(VideoCubeMode), typeof(VideoCubeMode)),
			("Android", "19", typeof(NotificationCubeMode), typeof(NotificationCubeMode)),
			("IPhonePlayer", "26", typeof(NotificationCubeMode), typeof(NotificationCubeMode)),
			("LinuxPlayer", "26", typeof(NotificationCubeMode), typeof(VideoCubeMode)) }) {
			Platform (platform, sdk);
			Run ("scene AdCubeDemo");
			// DemoCube keeps NotificationCubeMode and its built-in product name on every row,
			// whatever the platform.
			Assert.IsType (adCube, Get<CubeManager> ("AdCube").cubeMode);
			Assert.IsType (videoCube, Get<CubeManager> ("VideoCube").cubeMode);
			Assert.IsType<NotificationCubeMode> (Get<CubeManager> ("DemoCube").cubeMode);
			Assert.Equal ("A Time in Space VR", Get<AdManager> ("DemoCube").productName);
		}
	}

	[Fact]
	public void GazeReportsFirstViewThenRepeatsAndAFullGazeEntersTheMode ()
	{
		Platform ("LinuxPlayer", "26");
		Ad ("a1.txt", FullAd);
		Run ("scene AdCubeDemo", "wait 0.1");
		var events = Get<AdvrEventSystem> ("AdCube");
		var heard = new List<string> ();
		// Math.Sign reduces the handler's argument to -1, 0 or 1. The comparison on the last line
		// then treats a first enter of 0 or 1 alike, and expects -1 on the repeat.
		events.OnCubeGazeEnter += t => heard.Add ("enter " + Math.Sign (t));
		events.OnCubeGazeExit += t => heard.Add ("exit");
		events.OnGazeClick += () => heard.Add ("click");
		// The rotation is captured before the gaze so the test can show the cube turned while
		// gazed at.
		Quaternion turning = Find ("AdCube").transform.rotation;
		Run ("gaze AdCube enter", "wait 1", "gaze AdCube exit");
		Assert.NotEqual (turning, Find ("AdCube").transform.rotation);
		// The second gaze is held for 1.9 s without entering the mode, and 2.1 s enters it. That
		// puts the full-gaze threshold between the two, and it also fires the click event.
		Run ("wait 0.5", "gaze AdCube enter", "wait 1.9");
		Assert.False (Get<CubeManager> ("AdCube").cubeMode.IsActive ());
		Run ("wait 0.2");
		Assert.True (Get<CubeManager> ("AdCube").cubeMode.IsActive ());
		Assert.Equal (new[] { "enter 0", "exit", "enter -1", "click" }, heard.Select (h => h.Replace ("enter 1", "enter 0")));
	}

	[Fact]
	public void NotificationModeNotifiesThePhoneThenExitsAtTheAnimationsEnd ()
	{
		Run ("scene AdCubeDemo", "gaze DemoCube trigger");
		Assert.True (Get<Renderer> ("PlayBadge").enabled);
		Assert.Contains ("notificationTrigger", Get<Animator> ("DemoCube").triggers);
		// A notification is recorded as the product name and the store URL joined by " | ".
		Assert.Equal ("A Time in Space VR | https://play.google.com/store/apps/details?id=com.example.demoapp&hl=en", Assert.Single (AndroidJavaObject.notifications));
		// The mode is still active 2.9 s after the trigger and off by 3.1 s, when the badge is
		// hidden too.
		Run ("wait 2.9");
		Assert.True (Get<CubeManager> ("DemoCube").cubeMode.IsActive ());
		Run ("wait 0.2");
		Assert.False (Get<Renderer> ("PlayBadge").enabled || Get<CubeManager> ("DemoCube").cubeMode.IsActive ());
	}

	[Fact]
	public void VideoModeStartsByItselfAndClosesAtTheVideosEnd ()
	{
		// No gaze or tap is run: the video cube starts playing as soon as the scene loads.
		Run ("scene AdCubeDemo");
		Assert.Contains ("[event] VideoCube video started", log.ToString ());
		Assert.True (Get<CubeManager> ("VideoCube").cubeMode.IsActive ());
		// Still active at 4.9 s and closed at 5.0 s. The "ended" event carries 5000 for that
		// five-second run.
		Run ("wait 4.9");
		Assert.True (Get<CubeManager> ("VideoCube").cubeMode.IsActive ());
		Run ("wait 0.1");
		Assert.Contains ("[event] VideoCube video ended 5000", log.ToString ());
		Assert.False (Get<CubeManager> ("VideoCube").cubeMode.IsActive ());
	}

	[Fact]
	public void RewardCubeHidesTheMenuStartsByItselfAndShowsItGreenWhenDone ()
	{
		Ad ("a1.txt", FullAd);
		Run ("scene AdCubeDemo", "tap", "wait 0.2");
		Assert.False (Find ("RewardMenu").activeSelf);
		Assert.Contains ("[event] RewardCube video started", log.ToString ());
		// The second tap, while the reward video plays, must not add a holder: after 5 s there is
		// still exactly one. Only the tap after the video has finished creates a second one.
		Run ("tap", "wait 5");
		Assert.Single (Engine.FindAll ("RewardCubeHolder(Clone)"));
		Assert.True (Find ("RewardMenu").activeSelf);
		Assert.Equal (Color.green, Get<Renderer> ("RewardMenu").material.color);
		Assert.True (Find ("RewardCube") == null);
		Run ("tap", "wait 0.1");
		Assert.Equal (2, Engine.FindAll ("RewardCubeHolder(Clone)").Length);
	}

	[Fact]
	public void Interstitial360ButtonNotifiesAndGoesBack4SecondsAfterItsGazeFills ()
	{
		// The "send" command calls LoadVideoAd on the button. A 2.1 s gaze on Button360 fills it:
		// the bar hides, the texture swaps, the scale doubles and one notification is sent.
		Run ("scene InterstitialDemoScene", "send InterstitialButton LoadVideoAd", "wait 0.1", "gaze Button360 enter", "wait 2.1");
		Assert.False (Find ("Button360Bar").activeSelf);
		Assert.Equal ("Triggered360", Get<Renderer> ("Button360").material.mainTexture.name);
		Assert.Equal (2, Find ("Button360").transform.localScale.x);
		Assert.Single (AndroidJavaObject.notifications);
		// Button360 is still there at 5.9 s after the gaze began and replaced by
		// InterstitialButton at 6.1 s. That is about four seconds after the fill completed.
		Run ("wait 3.8");
		Assert.NotNull (Find ("Button360"));
		Run ("wait 0.2");
		Assert.NotNull (Find ("InterstitialButton"));
	}

	[Fact]
	public void VideoPanelPlaysOnAndroidAndOnlyTogglesThePanelElsewhere ()
	{
		// Each row pairs a platform with the expected playback position after 1 s. Android reaches
		// 1000, while LinuxPlayer stays at 0 and only hides and shows TopPanel.
		foreach (var (platform, played) in new[] { ("Android", 1000), ("LinuxPlayer", 0) }) {
			Platform (platform, "26");
			Run ("scene InterstitialScene", "send VideoPanel StartVideo", "wait 1");
			Assert.False (Find ("TopPanel").activeSelf);
			Assert.Equal (played, Get<GvrVideoPlayerTexture> ("VideoPanel").CurrentPosition);
			Run ("send VideoPanel StopVideo", "wait 0.1");
			Assert.True (Find ("TopPanel").activeSelf);
			Assert.Equal (0, Get<GvrVideoPlayerTexture> ("VideoPanel").CurrentPosition);
		}
	}

	[Fact]
	public void TwoHundredCubesLieOnASphereOfRadius80 ()
	{
		Run ("scene AdCubeDemo");
		GameObject[] cubes = Engine.FindAll ("SpaceCube(Clone)");
		Assert.Equal (200, cubes.Length);
		// Assert.Equal's precision argument 3 compares each distance from the origin to 80 at
		// three decimal places.
		Assert.All (cubes, c => Assert.Equal (80, c.transform.position.magnitude, 3));
	}

	[Fact]
	public void NativeUtilsReachesThePhoneOnAndroidOnly ()
	{
		Environment.SetEnvironmentVariable ("ANDROID_INSTALLED_PACKAGES", "com.example.a,com.example.b");
		// On Android the package list comes from ANDROID_INSTALLED_PACKAGES and the SDK level from
		// ANDROID_SDK_INT. Both are set just above.
		Platform ("Android", "21");
		Assert.True (NativeUtils.IsPackageInstalled ("com.example.b"));
		Assert.False (NativeUtils.IsPackageInstalled ("com.example.c"));
		Assert.Equal (21, NativeUtils.getAndroidSDKInt ());
		NativeUtils.SendNotification ("Racer", "https://example.com/racer");
		// After switching to LinuxPlayer, the listed package reads as not installed. The second
		// notification is dropped, so only Racer's is recorded.
		Platform ("LinuxPlayer", "21");
		Assert.False (NativeUtils.IsPackageInstalled ("com.example.b"));
		NativeUtils.SendNotification ("Other", "https://example.com/other");
		Assert.Equal ("Racer | https://example.com/racer", Assert.Single (AndroidJavaObject.notifications));
	}
}
