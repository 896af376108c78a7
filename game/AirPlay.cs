/*
 * Every two seconds from Start, routes the cameras to displays. With a second display attached,
 * the map camera draws to the main display while the HUD and main cameras draw to the second
 * display at 1280x720. Otherwise all three draw to the main display.
 */
using System;

[Serializable]
public class AirPlay : UnityEngine.MonoBehaviour
{
	public UnityEngine.Camera mainCamera = null;
	public UnityEngine.Camera hudCamera = null;
	public UnityEngine.Camera mapCamera = null;
	public bool autoEnable = false;
	public bool dualEnabled = false;
	public UnityEngine.Vector2 displayRes;
	public UnityEngine.Transform cameraMap = null;
	public AirPlay() {}
	public virtual void Start() => InvokeRepeating("DualDisplay",0f,2f);
	public virtual void DualDisplay()
	{
		if (UnityEngine.Display.displays.Length > 1)
		{
			UnityEngine.Display screen2 = UnityEngine.Display.displays[1];
			// This runs on every poll while two displays exist, so cameraMap receives Show
			// repeatedly.
			cameraMap.SendMessage("Show");
			UnityEngine.Display.displays[1].SetRenderingResolution(1280,720);
			// The displayRes components are truncated to int, e.g. 1920.7 becomes 1920.
			UnityEngine.Display.displays[0].SetRenderingResolution((int)displayRes.x,(int)displayRes.y);
			mapCamera.SetTargetBuffers(UnityEngine.Display.main.colorBuffer,UnityEngine.Display.main.depthBuffer);
			hudCamera.SetTargetBuffers(screen2.colorBuffer,screen2.depthBuffer);
			mainCamera.SetTargetBuffers(screen2.colorBuffer,screen2.depthBuffer);
		}
		else
		{
			UnityEngine.Display.displays[0].SetRenderingResolution((int)displayRes.x,(int)displayRes.y);
			mapCamera.SetTargetBuffers(UnityEngine.Display.main.colorBuffer,UnityEngine.Display.main.depthBuffer);
			hudCamera.SetTargetBuffers(UnityEngine.Display.main.colorBuffer,UnityEngine.Display.main.depthBuffer);
			mainCamera.SetTargetBuffers(UnityEngine.Display.main.colorBuffer,UnityEngine.Display.main.depthBuffer);
		}
	}
}
