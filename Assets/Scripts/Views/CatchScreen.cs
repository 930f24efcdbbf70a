/*
 * Copies a screen rectangle from the active render target into a new RGB24 texture.
 */
using UnityEngine;


public class CatchScreen:MonoBehaviour {

	public static Texture2D CaptureScreenshot(Rect rect) {
		Texture2D screenShot = new Texture2D ((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		screenShot.ReadPixels (rect, 0, 0);
		screenShot.Apply ();
		return screenShot;
	}

}
