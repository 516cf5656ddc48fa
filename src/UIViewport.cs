using UnityEngine;

/// <summary>
/// Attaching a viewport script to a camera will make it update its rect and orthographic size
/// every update based on the screen positions of the top-left and bottom-right Transforms.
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

	void Start ()
	{
		mCam = GetComponent<Camera>();
		
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{

			// Only topLeft's active state decides whether this camera renders.
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
				// Screen y grows upward, so br.y is the bottom edge. Example: 1000x800 screen, tl
				// (100,600), br (500,200) gives rect (0.1, 0.25, 0.4, 0.5).
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
				// Orthographic size shrinks with the rect's height fraction, so a half-height rect
				// uses fullSize * 0.5.
				float size = fullSize * rect.height;
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
			
		}
	}

}
