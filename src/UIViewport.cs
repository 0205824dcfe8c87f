using UnityEngine;

/// <summary>
/// This script makes it possible to show off a rectangular region of your scene that's currently being rendered by some camera,
/// without having to constantly reparent the object. Attach this script to a camera that you don't want to be used for
/// rendering, then link it to a transform representing the top-left and bottom-right corner of the rectangle you want to
/// show off. The results will be similar to having a secondary camera render into a texture, and then have that texture
/// applied to a Quad in order to control its depth, except this approach doesn't actually re-render the scene, so it's
/// much faster.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;

	void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		// If either corner is unset, the camera's enabled state is left as it was.
		if (topLeft != null && bottomRight != null)
		{
			if( topLeft.gameObject.activeInHierarchy){
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right corner has the lower y and sets the rect
			// origin. On an 800x800 screen, tl (100,600) and br (300,200) give a rect of (0.125,
			// 0.25, 0.25, 0.5).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// The ortho size scales with the rect's screen fraction, so a half-height rect with
			// fullSize 1 gives 0.5.
			float h = fullSize * rect.height;
			
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != h) mCam.orthographicSize = h;
			
			mCam.enabled = true;
			}else{
				mCam.enabled = false;
			}
		}
	}
}
