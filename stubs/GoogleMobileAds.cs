// Stand-in for the Google Mobile Ads plug-in (an ad service): it serves custom native ads from files.
// An ad is a text file of asset=value lines under ADS_DIR/<ad unit id>/; an image asset names a PNG
// beside it. A unit's ads are served in turn; none gives "No fill". Results come on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			/// <summary>
			/// Build gives an empty request, and the loader here ignores it.
			/// </summary>
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class CustomNativeEventArgs : EventArgs
	{
		public CustomNativeTemplateAd nativeAd;
	}

	public class CustomNativeTemplateAd
	{
		readonly Dictionary<string, string> assets;
		readonly string folder;

		internal CustomNativeTemplateAd (string file)
		{
			folder = Path.GetDirectoryName (file);
			assets = File.ReadAllLines (file).Where (l => l.Contains ('=')).ToDictionary (l => l.Substring (0, l.IndexOf ('=')).Trim (), l => l.Substring (l.IndexOf ('=') + 1).Trim ());
		}

		public string GetText (string key) { return assets.TryGetValue (key, out string value) ? value : null; }

		/// <summary>Width and height come from the PNG header.</summary>
		public Texture2D GetTexture2D (string key)
		{
			string file = GetText (key);
			if (file == null)
				return null;
			byte[] png = File.ReadAllBytes (Path.Combine (folder, file));
			var texture = new Texture2D (BigEndian (png, 16), BigEndian (png, 20));
			texture.name = file;
			return texture;
		}

		static int BigEndian (byte[] b, int at) { return b [at] << 24 | b [at + 1] << 16 | b [at + 2] << 8 | b [at + 3]; }

		/// <summary>
		/// RecordImpression only logs in this stub, unlike the plug-in, which reports the
		/// impression.
		/// </summary>
		public void RecordImpression () { Debug.Log ("[ads] impression recorded: " + GetText ("product_name")); }
	}

	public class AdLoader
	{
		readonly IAdLoaderClient client;

		public event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		AdLoader (Builder builder)
		{
			client = new FileAdLoaderClient (builder.adUnitId);
			client.OnCustomNativeTemplateAdLoaded += (sender, args) => OnCustomNativeTemplateAdLoaded?.Invoke (this, args);
			client.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke (this, args);
		}

		public void LoadAd (AdRequest request) { client.LoadAd (request); }

		public class Builder
		{
			internal readonly string adUnitId;
			public Builder (string adUnitId) { this.adUnitId = adUnitId; }
			/// <summary>
			/// This stub ignores both the template id and the click handler, unlike the plug-in,
			/// which registers them, so any ad file is served whatever the template.
			/// </summary>
			public Builder ForCustomNativeAd (string templateId, Action<CustomNativeTemplateAd, string> onClick) { return this; }
			public AdLoader Build () { return new AdLoader (this); }
		}
	}

	class FileAdLoaderClient : IAdLoaderClient
	{
		static readonly Dictionary<string, int> served = new Dictionary<string, int> ();
		readonly string adUnitId;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		public FileAdLoaderClient (string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd (AdRequest request)
		{
			string folder = Path.Combine (Environment.GetEnvironmentVariable ("ADS_DIR") ?? "ads", adUnitId);
			string[] ads = Directory.Exists (folder) ? Directory.GetFiles (folder, "*.txt").OrderBy (f => f).ToArray () : new string[0];
			if (ads.Length == 0) {
				Engine.Post (() => OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "No fill" }));
				return;
			}
			served.TryGetValue (folder, out int next);
			served [folder] = next + 1;
			var ad = new CustomNativeTemplateAd (ads [next % ads.Length]);
			Engine.Post (() => OnCustomNativeTemplateAdLoaded?.Invoke (this, new CustomNativeEventArgs { nativeAd = ad }));
		}
	}
}
