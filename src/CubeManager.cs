using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the cube's current mode and its faces. The faces stay hidden until SetCubeVisible.
/// </summary>
public class CubeManager : MonoBehaviour {

	public ICubeMode cubeMode;
	public Renderer front, side, top;
	public Texture defaultFront, defaultSide, defaultTop;

	public void setCubeMode (ICubeMode mode) {
		cubeMode = mode;
	}

	public void LoadDefaultCube () {
		ChangeAllTextures (defaultFront, defaultSide, defaultTop);
		SetCubeVisible ();
	}

	public void SetCubeVisible () {
		front.enabled = side.enabled = top.enabled = true;
		StartCoroutine ("NotifyAdLoaded");
	}

	public void ChangeAllTextures (Texture frontTexture, Texture sideTexture, Texture topTexture) {
		front.material.mainTexture = frontTexture;
		side.material.mainTexture = sideTexture;
		top.material.mainTexture = topTexture;
	}

	IEnumerator NotifyAdLoaded () {
		// One frame later, so the Start of every script on the cube has subscribed first.
		yield return null;
		GetComponent<AdvrEventSystem> ().NotifyAdLoaded ();
	}
}
