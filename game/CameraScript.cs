/*
 * Drives a 2D follow camera: each unpaused LateUpdate it eases toward the player or a fixed point
 * on each axis, clamps the result into a limit box, adds a shake offset and pins z. Other scripts
 * reconfigure it through public setters and coroutines. CameraSwitch snaps these settings on the
 * first trigger of a scene and animates zoom and limits after that. Screen fades are forwarded by
 * SendMessage to fadeOut.
 */
using System;
using System.Collections;
using LanleLia;
using UnityEngine;

[Serializable]
public class CameraScript : MonoBehaviour
{
	private GameObject player;
	private PlayerController linkToPlayerScript;
	private PauseMenu linkToPauseMenu;
	public GameObject fadeOut;
	public bool closing;
	public bool opening;
	public float vel;
	public Transform target;
	public float smoothTime;
	public float smoothTimeZoom;
	public float ortoStart;
	public float ortoFinish;
	public bool isZooming;
	public float currentOrto;
	public float currentFov;
	/// <summary>
	/// Smooth time saved by SetSmoothTimeBarrel so that ResetSmoothTime can restore it.
	/// </summary>
	public float smoothTimeOld;
	public Transform startTarget;
	public float limitright;
	public float limitleft;
	public float limitup;
	public float limitdown;
	public bool moveX;
	public bool moveY;
	/// <summary>
	/// When an axis's flag is false, LateUpdate aims at staticX or staticY on that axis instead of
	/// the player.
	/// </summary>
	public bool followPlayerX;
	public bool followPlayerY;
	public float staticX;
	public float staticY;
	public Vector3 targetPosition;
	/// <summary>
	/// Shake offset, added after clamping, so a shake can push the view past the limits.
	/// </summary>
	public Vector2 newPosition;
	/// <summary>
	/// isInfiniteShaking also makes CameraShake return at once.
	/// </summary>
	private bool isShaking;
	private bool isInfiniteShaking;
	private Transform thisTransform;
	private Camera thisCamera;
	private Vector2 velocity;
	/// <summary>
	/// Camera position before the shake offset. It persists between frames, so during a timed shake
	/// LateUpdate reuses the last base position.
	/// </summary>
	private Vector3 tempPosition;
	/// <summary>
	/// Set by CameraSwitch on the first trigger entered in a scene. It is cleared on level load and
	/// by ResetCameraScene, so the next trigger snaps instead of animating.
	/// </summary>
	public bool sceneStart;
	public AnimationCurve vibrationCurve;
	public float vibrationTime;

	/// <summary>
	/// Finds the objects named "Player" and "PauseMenu", so both must exist when the camera wakes.
	/// It also records the starting orthographic size.
	/// </summary>
	public virtual void Awake()
	{
		player = GameObject.Find("Player");
		linkToPlayerScript = (PlayerController)player.GetComponent("PlayerController");
		linkToPauseMenu = (PauseMenu)GameObject.Find("PauseMenu").GetComponent(typeof(PauseMenu));
		target = player.transform;
		startTarget = player.transform;
		thisTransform = transform;
		thisCamera = (Camera)thisTransform.GetComponent(typeof(Camera));
		thisTransform.position = new Vector3(startTarget.position.x, startTarget.position.y, -65f);
		moveX = false;
		moveY = false;
		followPlayerX = false;
		followPlayerY = false;
		isInfiniteShaking = false;
		ortoStart = thisCamera.orthographicSize;
		// SendMessage calls a method named FadeIn on any script attached to fadeOut.
		fadeOut.SendMessage("FadeIn");
	}

	public virtual void Start()
	{
		fadeOut.SendMessage("FadeIn");
	}

	public virtual void Init()
	{
		startTarget = player.transform;
		thisTransform.position = new Vector3(startTarget.position.x, startTarget.position.y, -65f);
		thisTransform.eulerAngles = new Vector3(0f, 0f, 0f);
		// A saved NewStart of 0 hides the overlay at once; any other value plays the fade.
		switch (SaveClass.GetInt("NewStart"))
		{
		case 0:
			fadeOut.SendMessage("Hide");
			break;
		default:
			fadeOut.SendMessage("FadeIn");
			break;
		}
	}

	public virtual void OnLevelWasLoaded()
	{
		sceneStart = false;
		thisTransform.eulerAngles = new Vector3(0f, 0f, 0f);
	}

	public virtual void ResetCameraScene()
	{
		sceneStart = false;
		thisTransform.eulerAngles = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Snaps without easing: applies zoom, fov and colour, stores the limits, then places the
	/// camera at the clamped target. Follow flags and static points must be set before this call,
	/// because it reads them.
	/// </summary>
	public virtual void SetStartParameters(float zoom, float setlimitright, float setlimitleft, float setlimitup, float setlimitdown, float fov, Color col)
	{
		thisCamera.fieldOfView = fov;
		thisCamera.orthographicSize = zoom;
		thisCamera.backgroundColor = col;
		limitright = setlimitright;
		limitleft = setlimitleft;
		limitup = setlimitup;
		limitdown = setlimitdown;
		if (followPlayerX)
		{
			targetPosition.x = target.position.x;
		}
		else
		{
			targetPosition.x = staticX;
		}
		if (followPlayerY)
		{
			targetPosition.y = target.position.y;
		}
		else
		{
			targetPosition.y = staticY;
		}
		tempPosition = new Vector3(targetPosition.x, targetPosition.y, -65f);
		// Example: a target x of 30 with limitleft -10 and limitright 20 puts the camera at x 20.
		tempPosition.x = Mathf.Clamp(tempPosition.x, limitleft, limitright);
		tempPosition.y = Mathf.Clamp(tempPosition.y, limitdown, limitup);
		thisTransform.position = tempPosition;
		currentOrto = thisCamera.orthographicSize;
		currentFov = thisCamera.fieldOfView;
	}

	public virtual void SetPerspective(bool val)
	{
		// true makes the camera orthographic; false makes it perspective.
		thisCamera.orthographic = val;
	}

	public virtual void SetClearFlags(bool val)
	{
		if (val)
		{
			thisCamera.clearFlags = CameraClearFlags.Depth;
			return;
		}
		thisCamera.clearFlags = CameraClearFlags.SolidColor;
	}

	/// <summary>
	/// Each frame it eases from the current value rather than the start. Once i reaches 1,
	/// SmoothStep returns Cfinish exactly, so the loop ends on the target.
	/// </summary>
	public virtual IEnumerator SetCameraFov(float Cfinish, float time)
	{
		float i = 0f;
		float rate = 1f / time;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			thisCamera.fieldOfView = Mathf.SmoothStep(thisCamera.fieldOfView, Cfinish, i);
			if (!(i >= 1f))
			{
				yield return null;
			}
		}
	}

	public virtual IEnumerator SetCameraZoom(float Cfinish, float time)
	{
		float i = 0f;
		float rate = 1f / time;
		while (i < 1f)
		{
			// Progress halts while GameClass.paused is set, so the zoom resumes after a pause.
			if (!GameClass.paused)
			{
				i += Time.deltaTime * rate;
				thisCamera.orthographicSize = Mathf.SmoothStep(thisCamera.orthographicSize, Cfinish, i);
			}
			if (!(i >= 1f))
			{
				yield return null;
			}
		}
	}

	public virtual void SetCameraFollow(bool setfollowPlayerX, bool setfollowPlayerY)
	{
		followPlayerX = setfollowPlayerX;
		followPlayerY = setfollowPlayerY;
	}

	/// <summary>
	/// Eases all four limits together and does not pause. LateUpdate clamps to the moving values on
	/// every frame.
	/// </summary>
	public virtual IEnumerator SetCameraLimit(float setlimitright, float setlimitleft, float setlimitup, float setlimitdown, float time)
	{
		float i = 0f;
		float rate = 1f / time;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			limitright = Mathf.SmoothStep(limitright, setlimitright, i);
			limitleft = Mathf.SmoothStep(limitleft, setlimitleft, i);
			limitup = Mathf.SmoothStep(limitup, setlimitup, i);
			limitdown = Mathf.SmoothStep(limitdown, setlimitdown, i);
			if (!(i >= 1f))
			{
				yield return null;
			}
		}
	}

	public virtual void SetStaticPointX(float setstaticX)
	{
		staticX = setstaticX;
	}

	public virtual void SetStaticPointY(float setstaticY)
	{
		staticY = setstaticY;
	}

	public virtual void SetSmoothTime(float smooth)
	{
		smoothTime = smooth;
	}

	/// <summary>
	/// A second call before ResetSmoothTime replaces the saved value with the first call's smooth.
	/// </summary>
	public virtual void SetSmoothTimeBarrel(float smooth)
	{
		smoothTimeOld = smoothTime;
		smoothTime = smooth;
	}

	public virtual void ResetSmoothTime()
	{
		smoothTime = smoothTimeOld;
	}

	public virtual void SetCameraLimit1(bool setfollowPlayerX, bool setfollowPlayerY, float setstaticX, float setstaticY, float setlimitright, float setlimitleft, float setlimitup, float setlimitdown)
	{
		followPlayerX = setfollowPlayerX;
		followPlayerY = setfollowPlayerY;
		staticX = setstaticX;
		staticY = setstaticY;
		limitright = setlimitright;
		limitleft = setlimitleft;
		limitup = setlimitup;
		limitdown = setlimitdown;
	}

	public virtual void OpenCamera()
	{
		fadeOut.SendMessage("FadeIn");
	}

	public virtual void CloseCamera()
	{
		fadeOut.SendMessage("FadeOut");
	}

	public virtual void CloseCameraTeleport()
	{
		fadeOut.SendMessage("FadeOut");
	}

	public virtual void LateUpdate()
	{
		Debug.DrawLine(new Vector3(limitleft, limitup, 0f), new Vector3(limitright, limitup, 0f), Color.red);
		Debug.DrawLine(new Vector3(limitleft, limitdown, 0f), new Vector3(limitright, limitdown, 0f), Color.red);
		Debug.DrawLine(new Vector3(limitright, limitup, 0f), new Vector3(limitright, limitdown, 0f), Color.red);
		Debug.DrawLine(new Vector3(limitleft, limitup, 0f), new Vector3(limitleft, limitdown, 0f), Color.red);
		if (GameClass.paused)
		{
			return;
		}
		// Both clauses reduce to !isShaking, so the target is recomputed only while no timed shake
		// runs.
		if (!isShaking && isInfiniteShaking || !isShaking && !isInfiniteShaking)
		{
			tempPosition = target.position;
			if (followPlayerX)
			{
				targetPosition.x = tempPosition.x;
			}
			else
			{
				targetPosition.x = staticX;
			}
			if (followPlayerY)
			{
				targetPosition.y = tempPosition.y;
			}
			else
			{
				targetPosition.y = staticY;
			}
			tempPosition = thisTransform.position;
			// The factor is deltaTime times smoothTime. With smoothTime 5 and a 0.02 s frame, the
			// camera covers 10% of the remaining distance.
			tempPosition = Vector3.Lerp(tempPosition, new Vector3(targetPosition.x, targetPosition.y, tempPosition.z), Time.deltaTime * smoothTime);
		}
		tempPosition.x = Mathf.Clamp(tempPosition.x, limitleft, limitright);
		tempPosition.y = Mathf.Clamp(tempPosition.y, limitdown, limitup);
		thisTransform.position = tempPosition + (Vector3)newPosition;
		Vector3 position = thisTransform.position;
		// z is forced to -70 on every unpaused frame, overriding the -65 set elsewhere.
		position.z = -70f;
		thisTransform.position = position;
		currentOrto = thisCamera.orthographicSize;
	}

	/// <summary>
	/// The radius shrinks by deltaTime times duration on each unpaused frame, so intensity 1 with
	/// duration 2 lasts about half a second. This checks pause on the PauseMenu, not GameClass.
	/// </summary>
	public virtual IEnumerator CameraShake(float intensity, float duration, bool vibration)
	{
		if (isInfiniteShaking)
		{
			yield break;
		}
		isShaking = true;
		if (vibration)
		{
			LanleLiaManager.controllerManagerInstance.DoVibrate(vibrationCurve, vibrationTime);
		}
		while (intensity > 0f)
		{
			if (!linkToPauseMenu.paused)
			{
				newPosition = UnityEngine.Random.insideUnitCircle * intensity;
				intensity -= Time.deltaTime * duration;
			}
			yield return null;
		}
		newPosition = new Vector2(0f, 0f);
		isShaking = false;
	}

	/// <summary>
	/// Once StopInfiniteCameraShake clears the flag, the loop exits after its next yield without
	/// writing newPosition again.
	/// </summary>
	public virtual IEnumerator InfiniteCameraShake(float intensity)
	{
		isInfiniteShaking = true;
		LanleLiaManager.controllerManagerInstance.DoInfiniteVibrate();
		while (isInfiniteShaking)
		{
			if (!linkToPauseMenu.paused)
			{
				newPosition = UnityEngine.Random.insideUnitCircle * intensity;
			}
			yield return null;
		}
	}

	public virtual void StopInfiniteCameraShake()
	{
		isInfiniteShaking = false;
		newPosition = new Vector2(0f, 0f);
		LanleLiaManager.controllerManagerInstance.StopInfiniteVibration();
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = new Color(0f, 0f, 0.7f, 0.7f);
		Gizmos.DrawLine(new Vector3(limitleft, limitup, 0f), new Vector3(limitright, limitup, 0f));
		Gizmos.DrawLine(new Vector3(limitleft, limitdown, 0f), new Vector3(limitright, limitdown, 0f));
		Gizmos.DrawLine(new Vector3(limitright, limitup, 0f), new Vector3(limitright, limitdown, 0f));
		Gizmos.DrawLine(new Vector3(limitleft, limitup, 0f), new Vector3(limitleft, limitdown, 0f));
	}
}
