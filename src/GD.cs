/*
 * Static values shared across scenes: an internet-availability flag, a game counter and an ad
 * counter.
 */
using UnityEngine;

public static  class GD
{

	public static bool _isInternetAvailable;

	public static int _gameCount=0;
	public static int AD_COUNT;
	
}
