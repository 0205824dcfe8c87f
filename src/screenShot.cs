/*
 * Renders this object's camera into an off-screen texture sized from the BoxCollider on the same
 * object. LateUpdate saves a PNG when K is pressed or TakeHiResShot has set the flag;
 * takeScreenShot does the same at once and returns a Sprite, and takeScreenShotTexture2d returns
 * the texture without writing a file. The camera is enabled only for the render.
 */
using UnityEngine;
using System.IO;
using System;

public class screenShot : MonoBehaviour
{
    private int resWidth = 2550;
    private int resHeight = 3300;
	
    private bool takeHiResShot = false;
	private static string fName;

    public static string ScreenShotName(int width, int height)
    {
        // Names go to the persistent data folder, stamped to the second, so same-size captures
        // within one second share a name.
        return string.Format("{0}/screen_{1}x{2}_{3}.png", Application.persistentDataPath, width, height, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public void TakeHiResShot()
    {
        takeHiResShot = true;
    }

    void LateUpdate()
    {
        // Once raised the flag stays set until a capture runs, so a TakeHiResShot call is served
        // on the next LateUpdate.
        takeHiResShot |= Input.GetKeyDown("k");
        if (takeHiResShot)
        {
            BoxCollider rendererBounds = GetComponent<BoxCollider>();
            // Collider size is read as pixels and truncated: 1024.7 by 768.2 gives a 1024x768
            // image.
            resWidth = (int)rendererBounds.size.x;
            resHeight = (int)rendererBounds.size.y;
            GetComponent<Camera>().enabled = true;
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            GetComponent<Camera>().targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            GetComponent<Camera>().Render();
            // ReadPixels copies from the active RenderTexture, so rt is made active after
            // rendering and before the read.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            // Camera target and active texture are restored before rt is destroyed.
            GetComponent<Camera>().targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            string filename = ScreenShotName(resWidth, resHeight);
            System.IO.File.WriteAllBytes(filename, bytes);
            Destroy(screenShot);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
            takeHiResShot = false;
			GetComponent<Camera>().enabled = false;
        }
    }
	public Sprite takeScreenShot(){
		BoxCollider rendererBounds = GetComponent<BoxCollider>();
		resWidth = (int)rendererBounds.size.x;
		resHeight = (int)rendererBounds.size.y;
		GetComponent<Camera>().enabled = true;
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		GetComponent<Camera>().targetTexture = rt;
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		GetComponent<Camera>().Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		byte[] bytes = screenShot.EncodeToPNG();
		string filename = ScreenShotName(resWidth, resHeight);
		System.IO.File.WriteAllBytes(filename, bytes);
		Debug.Log(string.Format("Took screenshot to: {0}", filename));
		GetComponent<Camera>().enabled = false;
		// The texture isn't destroyed because the returned sprite uses it.
		return UnityEngine.Sprite.Create(screenShot, new Rect(0,0, resWidth, resHeight), new Vector2(0.5F, 0.5F));
	}
	public Texture2D takeScreenShotTexture2d(){
		BoxCollider rendererBounds = GetComponent<BoxCollider>();
		resWidth = (int)rendererBounds.size.x;
		resHeight = (int)rendererBounds.size.y;
		GetComponent<Camera>().enabled = true;
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		GetComponent<Camera>().targetTexture = rt;
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		GetComponent<Camera>().Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		GetComponent<Camera>().enabled = false;
		// Returned without being saved or destroyed; releasing it is left to the caller.
		return screenShot;
	}
}
