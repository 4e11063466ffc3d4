/// <summary>
/// Static state carried into the interstitial scene: the scene to go back to.
/// </summary>
public static class InterstitialAdData
{
	public static string ReturnScene;
}
