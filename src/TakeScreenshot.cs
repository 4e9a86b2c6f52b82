/*
 * Start launches one coroutine that waits for the frame to end, then renders the main camera into
 * a RenderTexture. It reads the pixels back into an RGB texture, encodes them as PNG and writes
 * the file beside the data folder. The file name takes a random number from 0 to 1023, so a later
 * shot can overwrite an earlier one.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Screenshot());
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private IEnumerator ss(){
		yield return new WaitForEndOfFrame();
		
		Texture2D sshot = new Texture2D(Screen.width, Screen.height);
		sshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		sshot.Apply();
		
		byte[] pngShot = sshot.EncodeToPNG();
		
		Destroy(sshot);
		File.WriteAllBytes(Application.dataPath+"/../screenshot__"+Random.Range (0,1024).ToString()+".png", pngShot);

	}

	private IEnumerator Screenshot()
	{
		// Waiting for the end of the frame lets the scene finish updating before the extra render.
		yield return new WaitForEndOfFrame();
		
		int resWidth = Camera.main.pixelWidth; 
		int resHeight = Camera.main.pixelHeight;
	
	
		Camera camera = Camera.main;
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 32);
		camera.targetTexture = rt;
		//we use this texture for reading.
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		camera.Render();
		// ReadPixels reads from the active RenderTexture, so rt must be active at this point.
		RenderTexture.active = rt;
		//and we read this texture for saving.
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		screenShot.Apply();
		// Both are reset so the camera draws to the screen again and later reads use the default
		// target.
		camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
	
		byte[] pngShot = screenShot.EncodeToPNG();
		Destroy(screenShot);
		
		File.WriteAllBytes(Application.dataPath+"/../screenshot__"+Random.Range (0,1024).ToString()+".png", pngShot);

	}
}
