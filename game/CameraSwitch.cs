/*
 * A trigger zone that reconfigures the shared CameraScript when something enters it. Awake turns
 * the zone's extents into limits for the camera centre by insetting each side by half the view. It
 * uses ortoZoom as half the height and ortoZoom times the camera aspect as half the width. The
 * first zone entered in a scene snaps the camera through SetStartParameters. Later zones animate
 * zoom and limits over zoomSpeed seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraSwitch : MonoBehaviour
{
	public bool cameraFollowX;
	public bool cameraFollowY;
	public bool cameraLimit;
	public bool cameraStaticX;
	public bool cameraStaticY;
	public bool cameraSmooth;
	public bool useCameraPosition;
	public float limitLeft;
	public float limitRight;
	public float limitUp;
	public float limitDown;
	public float cameraX;
	public float cameraY;
	public float smoothTime;
	public float limitleft;
	public float limitright;
	public float limitup;
	public float limitdown;
	private Transform thisTransform;
	public GameObject targetCamera;
	public CameraScript linkToCameraScript;
	public float aspectRatioX;
	public float aspectRatioY;
	public float ortoZoom;
	public float zoomSpeed;
	public float cameraAreaHeight;
	public float cameraAreaWidth;
	public float cameraBiasWidth;
	public float cameraBiasHeight;
	/// <summary>
	/// w and h are the screen size divided by its greatest common divisor; for example, 1920x1080
	/// gives 16 and 9.
	/// </summary>
	public int gcd;
	public float w;
	public float h;
	public float cameraAspect;
	public bool selected;
	public bool perspective;
	public bool depthOnly;
	public float cameraFov;
	public Color cameraColor;
	/// <summary>
	/// Static, so shared by every CameraSwitch: entering any zone stops transitions started by
	/// another zone.
	/// </summary>
	private static Coroutine zoomCoroutine;
	private static Coroutine limitCoroutine;

	public virtual void Awake()
	{
		gcd = gcdcalc(Screen.width, Screen.height);
		w = (float)(Screen.width / gcd);
		h = (float)(Screen.height / gcd);
		cameraAspect = GameClass.FindCameraAspect();
		cameraAreaHeight = ortoZoom;
		cameraAreaWidth = ortoZoom * cameraAspect;
		thisTransform = transform;
		Vector3 position = thisTransform.position;
		// Example: a zone at x 0 with limitLeft 20, ortoZoom 5 and cameraAspect 2 gives limitleft
		// 0 - 20 + 10 = -10.
		limitleft = position.x - limitLeft + cameraAreaWidth;
		limitright = position.x + limitRight - cameraAreaWidth;
		limitup = position.y + limitUp - cameraAreaHeight;
		limitdown = position.y - limitDown + cameraAreaHeight;
		targetCamera = GameObject.Find("mainCamera");
		linkToCameraScript = (CameraScript)targetCamera.GetComponent(typeof(CameraScript));
		// The zone's own centre then replaces the inspector's static points.
		if (useCameraPosition)
		{
			cameraX = position.x;
			cameraY = position.y;
		}
	}

	public virtual void Start()
	{
		if (perspective)
		{
			// perspective true passes false, which turns orthographic off.
			linkToCameraScript.SetPerspective(false);
		}
		else
		{
			linkToCameraScript.SetPerspective(true);
		}
		if (depthOnly)
		{
			linkToCameraScript.SetClearFlags(true);
		}
		else
		{
			linkToCameraScript.SetClearFlags(false);
		}
	}

	/// <summary>
	/// Reacts to any collider, without checking which one entered.
	/// </summary>
	public virtual void OnTriggerEnter2D()
	{
		Debug.Log("CameraTrigger Entered");
		if (!linkToCameraScript.sceneStart)
		{
			if (zoomCoroutine != null) linkToCameraScript.StopCoroutine(zoomCoroutine);
			if (limitCoroutine != null) linkToCameraScript.StopCoroutine(limitCoroutine);
			Debug.Log("CameraTrigger Scene Start");
			// Static points and smooth time come before SetStartParameters, which reads them to
			// place the camera.
			if (cameraStaticX)
			{
				linkToCameraScript.SetStaticPointX(cameraX);
			}
			if (cameraStaticY)
			{
				linkToCameraScript.SetStaticPointY(cameraY);
			}
			if (cameraSmooth)
			{
				linkToCameraScript.SetSmoothTime(smoothTime);
			}
			linkToCameraScript.SetCameraFollow(cameraFollowX, cameraFollowY);
			// On the first entry, limits are applied whatever cameraLimit holds.
			linkToCameraScript.SetStartParameters(ortoZoom, limitright, limitleft, limitup, limitdown, cameraFov, cameraColor);
			linkToCameraScript.sceneStart = true;
		}
		else
		{
			Debug.Log("CameraTrigger Scene already started");
			if (cameraStaticX)
			{
				linkToCameraScript.SetStaticPointX(cameraX);
			}
			if (cameraStaticY)
			{
				linkToCameraScript.SetStaticPointY(cameraY);
			}
			if (cameraSmooth)
			{
				linkToCameraScript.SetSmoothTime(smoothTime);
			}
			if (zoomCoroutine != null) linkToCameraScript.StopCoroutine(zoomCoroutine);
			if (limitCoroutine != null) linkToCameraScript.StopCoroutine(limitCoroutine);
			zoomCoroutine = linkToCameraScript.StartCoroutine(linkToCameraScript.SetCameraZoom(ortoZoom, zoomSpeed));
			linkToCameraScript.SetCameraFollow(cameraFollowX, cameraFollowY);
			// Later zones change the limits only when cameraLimit is set.
			if (cameraLimit)
			{
				limitCoroutine = linkToCameraScript.StartCoroutine(linkToCameraScript.SetCameraLimit(limitright, limitleft, limitup, limitdown, zoomSpeed));
			}
		}
	}

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset. It links the camera
	/// and moves the zone to z 0.
	/// </summary>
	public virtual void Reset()
	{
		targetCamera = GameObject.Find("mainCamera");
		linkToCameraScript = (CameraScript)targetCamera.GetComponent(typeof(CameraScript));
		Vector3 position = base.transform.position;
		position.z = 0f;
		base.transform.position = position;
	}

	public virtual void OnDrawGizmos()
	{
		// The blue box is the raw zone extent, before the inset applied in Awake.
		Gizmos.DrawIcon(base.transform.position, "CameraLimit.png");
		float x = base.transform.position.x - limitLeft;
		float x2 = base.transform.position.x + limitRight;
		float y = base.transform.position.y + limitUp;
		float y2 = base.transform.position.y - limitDown;
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(new Vector3(x, y, 0f), new Vector3(x2, y, 0f));
		Gizmos.DrawLine(new Vector3(x, y2, 0f), new Vector3(x2, y2, 0f));
		Gizmos.DrawLine(new Vector3(x2, y, 0f), new Vector3(x2, y2, 0f));
		Gizmos.DrawLine(new Vector3(x, y, 0f), new Vector3(x, y2, 0f));
	}

	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.DrawIcon(base.transform.position, "CameraLimit.png");
		float x = base.transform.position.x - limitLeft;
		float x2 = base.transform.position.x + limitRight;
		float y = base.transform.position.y + limitUp;
		float y2 = base.transform.position.y - limitDown;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(x, y, -5f), new Vector3(x2, y, -5f));
		Gizmos.DrawLine(new Vector3(x, y2, -5f), new Vector3(x2, y2, -5f));
		Gizmos.DrawLine(new Vector3(x2, y, -5f), new Vector3(x2, y2, -5f));
		Gizmos.DrawLine(new Vector3(x, y, -5f), new Vector3(x, y2, -5f));
	}

	/// <summary>
	/// Euclid's algorithm: (1920, 1080) steps through (1080, 840), (840, 240), (240, 120) and (120,
	/// 0), then returns 120.
	/// </summary>
	public virtual int gcdcalc(int a, int b)
	{
		return (b != 0) ? gcdcalc(b, a % b) : a;
	}
}
