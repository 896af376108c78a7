/*
 * Routes player input each frame by choosing one active scheme among gamepad, keyboard and touch,
 * then turning it into PlayerController and PauseMenu calls. Update adds elapsed time to
 * GameClass.playTime. Unless controls are disabled, it then switches m_controlStatus when another
 * scheme shows activity and runs the matching handler. All three handlers write the movement
 * vector into lDiff and report stick activity through leftFingerStatus. Touch uses two screen
 * regions: a left virtual stick and a right region that turns swipes, taps and holds into actions
 * based on distance and duration.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.
using System;
using Rewired;
using LanleLia;
using LanleLia.Controller;
using LanleLia.Save;

[Serializable]
public class dualpad : MonoBehaviour
{
	// Public Variables.
	public Rewired.Player rewired;
	/// <summary>
	/// Active input scheme; only the handler for this value runs each frame.
	/// </summary>
	public ControlStatus m_controlStatus;
	
	// Private Variables.
	private ControllerManager linkToControllerManager;
	private SaveManager linktoSaveManager;
	public GameObject player;
	public PauseMenu linktoPauseMenu;
	public PlayerController linktoPlayerController;
	/// <summary>
	/// Current movement vector. Touch keeps it within the unit circle, while pad and keyboard copy
	/// the stick axes directly; it is reset to zero when the left touch ends.
	/// </summary>
	public Vector2 lDiff = new Vector2(0f, 0f);
	/// <summary>
	/// Minimum right-region swipe distance in pixels along each axis. Start doubles both values on
	/// screens wider than 1100 pixels.
	/// </summary>
	public float minSwipeDistX;
	public float minSwipeDistY;
	private float onScreenButtonSizeHorizontal;
	private float onScreenButtonSizeVertical;
	private Rect pauseButtonBounds;
	private Rect hudButtonBounds;
	private bool showHUD;
	bool leftStickDown = false;
	bool rightStickDown = false;
	/// <summary>
	/// Screen-pixel regions where a new touch can claim the left or right stick, tested with
	/// Rect.Contains.
	/// </summary>
	public Rect leftStickBounds = new Rect();
	Vector2 leftStickCenter = new Vector2();
	public Rect rightStickBounds = new Rect();
	Vector2 rightStickCenter = new Vector2();
	/// <summary>
	/// Finger id bound to each stick, or -1 when none is bound, so moves and releases from other
	/// fingers are ignored.
	/// </summary>
	int leftStickTouchId = -1;
	int rightStickTouchId = -1;
	/// <summary>
	/// Seconds a stationary right touch must last before HoldingRight fires. minHoldTimeRight is
	/// the time a non-swipe release must exceed to count as Hold rather than a tap. maxSwipeTime is
	/// the longest release time that still counts as a swipe.
	/// </summary>
	public float couldBeHoldTimeRight;
	public float minHoldTimeRight;
	public float maxSwipeTime;
	/// <summary>
	/// Time.time when the right touch began, and the elapsed duration measured from it.
	/// </summary>
	float startTimeRight = 0f;
	float touchTimeRight = 0f;
	private Vector2 keyboardControl;
	private bool useTouchInput = false;
	private bool suspended = false;

	// Awake is called when the script instance is being loaded.
	public virtual void Awake ()
	{
		// The managers are fetched in Awake so they are in place before this component's Start and
		// Update run.
		linkToControllerManager = LanleLiaManager.controllerManagerInstance;
		linktoSaveManager = LanleLiaManager.saveManagerInstance;
	}
	
	// Start is called just before any of the Update methods is called the first time.
	public virtual void Start ()
	{
		player = GameObject.Find("Player"); 
		// Starts in gamepad mode; Update switches away on the first qualifying touch or keyboard
		// or mouse press.
		m_controlStatus = ControlStatus.GamePad;
		lDiff = new Vector2(0f, 0f);
		
		onScreenButtonSizeHorizontal = 1f/12f;
		onScreenButtonSizeVertical = 1f/8f;
		
		// Example: minSwipeDistX 50 on a 1280-pixel-wide screen becomes 100 pixels. The doubling
		// happens once for each call to Start.
		if(Screen.width > 1100f)
		{
			minSwipeDistX *= 2;
			minSwipeDistY *= 2;
		}

		// Rewired
		rewired = ReInput.players.GetPlayer(0);
		// Switching to Touch requires this flag; while it is false, touches cannot move the scheme
		// to Touch.
		useTouchInput = true;
	}

	public virtual void Disable()
	{
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame.
	public virtual void Update ()
	{
		// Play time accumulates every frame, even while GameClass.controlDisabled is set.
		GameClass.playTime += Time.deltaTime;

		if(!GameClass.controlDisabled)
		{
			// Touch is checked before the other device, so a frame with both touch and keyboard
			// input moves from gamepad or keyboard mode to Touch. From Touch, gamepad activity
			// takes precedence over keyboard.
			if(m_controlStatus == ControlStatus.GamePad)
			{
				if(IsTouchUsed() == true && useTouchInput)
				{
					m_controlStatus = ControlStatus.Touch;
				}
				else if(IsKeyboardUsed())
				{
					m_controlStatus = ControlStatus.Keyboard;
				}
			}
			else if(m_controlStatus == ControlStatus.Keyboard)
			{
				if(IsTouchUsed() == true && useTouchInput)
				{
					m_controlStatus = ControlStatus.Touch;
				}
				else if(IsGamePadUsed())
				{
					m_controlStatus = ControlStatus.GamePad;
				}
			}
			else if(m_controlStatus == ControlStatus.Touch)
			{
				if(IsGamePadUsed())
				{
					m_controlStatus = ControlStatus.GamePad;
				}
				else if(IsKeyboardUsed())
				{
					m_controlStatus = ControlStatus.Keyboard;
				}
			}
			
			// The new handler runs in the same frame as the switch, so the input that caused the
			// switch is processed immediately.
			if(m_controlStatus == ControlStatus.GamePad)
			{
				GamePadControl();
			}
			else if(m_controlStatus == ControlStatus.Keyboard)
			{
				KeyboardControl();
			}
			else if(m_controlStatus == ControlStatus.Touch)
			{
				TouchControl();
			}
		}
	}

	/// <summary>
	/// Handles each touch by its phase. A Began touch is tested against the pause and HUD regions
	/// first, then tries to claim the left stick and, failing that, the right stick. Moved updates
	/// lDiff for the left finger. Stationary on the right finger can start a hold. Ended or
	/// Canceled releases a stick and, for the right one, classifies the gesture. While paused, only
	/// the pause region is checked, and a touch there unpauses.
	/// </summary>
	public virtual void TouchControl()
	{
		int touchCount = Input.touchCount;
		for(int i = 0; i < touchCount; ++i) {
			Touch touch = Input.GetTouch(i);
			if(linktoPauseMenu.paused == false)
			{
				if(touch.phase == TouchPhase.Began)
				{
					if(IsThumbInsideBounds(touch.position, pauseButtonBounds) == true)
					{
						linktoPauseMenu.Pause();
					}
					else if(IsThumbInsideBounds(touch.position, hudButtonBounds) == true)
					{
						showHUD = true;
						linktoPlayerController.ShowHUDAll();
					}
					else
					{
						// Any later touch outside the pause and HUD regions hides the HUD that a
						// HUD-region touch showed.
						if(showHUD == true)
						{
							linktoPlayerController.HideHUDAll();
							showHUD = false;
						}
						
						if(leftStickDown == false)
						{
							leftStickDown = IsThumbInsideBounds(touch.position, leftStickBounds);
							if(leftStickDown == true)
							{
								leftStickTouchId = touch.fingerId;
								leftStickCenter = touch.position;
								linktoPlayerController.leftFingerStatus(true);
								// continue stops the same finger from also claiming the right
								// stick where the two regions overlap.
								continue;
							}
						}
						
						if(rightStickDown == false)
						{
							// The right stick is claimed only when free; another finger landing
							// while it is held is ignored for the sticks.
							rightStickDown = IsThumbInsideBounds(touch.position, rightStickBounds);
							if(rightStickDown == true)
							{
								rightStickTouchId = touch.fingerId;
								rightStickCenter = touch.position;
								startTimeRight = Time.time;
							}
						}
					}
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					if(leftStickDown && leftStickTouchId == touch.fingerId)
					{
						// This is the offset in pixels from where the finger first landed. Any
						// offset longer than one pixel is normalised to length 1; for example (30,
						// 40) becomes (0.6, 0.8), so beyond that the stick gives direction only.
						lDiff = (touch.position - leftStickCenter);
						if (lDiff.sqrMagnitude > 1)
						{
							// Normalise clamps to a radius of 1 (->unit circle)
							lDiff.Normalize();

						}
					}
				}
				else if(touch.phase == TouchPhase.Stationary)
				{
					if(rightStickDown == true && rightStickTouchId == touch.fingerId)
					{
						// This check runs only on Stationary frames, because a moving finger
						// reports Moved. HoldingRight is sent once, guarded by holdingRight, after
						// couldBeHoldTimeRight seconds.
						touchTimeRight = Time.time - startTimeRight;

						if(touchTimeRight > couldBeHoldTimeRight)
						{
							if(linktoPlayerController.holdingRight == false) 
							{
								linktoPlayerController.holdingRight = true;
								linktoPlayerController.HoldingRight();
							}
						}
					}
				}
				else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					if(leftStickDown == true && leftStickTouchId == touch.fingerId)
					{
						// Zeroing lDiff stops movement once the left finger lifts.
						lDiff = new Vector2(0f, 0f);
						
						leftStickDown = false;
						leftStickTouchId = -1;
						linktoPlayerController.leftFingerStatus(false);
					}
					
					if(rightStickDown == true && rightStickTouchId == touch.fingerId)
					{

						rightStickDown = false;
						rightStickTouchId = -1;
						touchTimeRight = Time.time - startTimeRight;
						
						// Horizontal is tested first, so a release that exceeds both distance
						// thresholds counts as horizontal. Example: with minSwipeDistX 50 and
						// maxSwipeTime 0.3, a release 80 pixels to the right after 0.2 seconds
						// calls Disguise.
						float xDist = Mathf.Abs(touch.position.x - rightStickCenter.x);
						float yDist = Mathf.Abs(touch.position.y - rightStickCenter.y);
						if(xDist > minSwipeDistX && touchTimeRight < maxSwipeTime) // HORIZONTAL
						{
							// +1 right -1 left

							float xDir = Mathf.Sign (touch.position.x - rightStickCenter.x);
							// Mathf.Sign returns 1 for zero or positive values, but here xDist
							// exceeds the threshold so the offset is not zero. A rightward swipe
							// gives Disguise and a leftward one gives SwipeLeft.
							if(xDir >= 1)
							{
								linktoPlayerController.Disguise();
							}
							else
							{
								linktoPlayerController.SwipeLeft (false);
							}
							
							if (linktoPlayerController.holdingRight == true) 
							{
								linktoPlayerController.holdingRight = false;
								linktoPlayerController.StopHoldingRight();
							}
						}
						else if(yDist > minSwipeDistY && touchTimeRight < maxSwipeTime) // VERTICAL 
						{
							// +1 up -1 down
							float yDir = Mathf.Sign(touch.position.y - rightStickCenter.y);			
							if(yDir >= 1)
							{
								linktoPlayerController.SwipeUp(false);
							}
							else
							{
								linktoPlayerController.SwipeDown(false);
							}
							
							if (linktoPlayerController.holdingRight == true) 
							{
								linktoPlayerController.holdingRight = false;
								linktoPlayerController.StopHoldingRight();
							}
						}
						else
						{
							// If neither swipe matched, a release longer than minHoldTimeRight is
							// a Hold and ends the hold state. A shorter release is a tap that
							// moves right through the SwipeRight coroutine.
							if(touchTimeRight > minHoldTimeRight)
							{
								linktoPlayerController.Hold();
								linktoPlayerController.holdingRight = false;
								linktoPlayerController.StopHoldingRight();
							}
							else
							{
								StartCoroutine(linktoPlayerController.SwipeRight(false));
								
								if (linktoPlayerController.holdingRight == true) 
								{
									linktoPlayerController.holdingRight = false;
									linktoPlayerController.StopHoldingRight();
								}
							}
						}	
					}
				}
			}
			else
			{
				// While paused, only a touch that starts in the pause region does anything,
				// resuming through the UnPause coroutine.
				if(touch.phase == TouchPhase.Began)
				{
					if(IsThumbInsideBounds(touch.position, pauseButtonBounds) == true)
					{
						StartCoroutine(linktoPauseMenu.UnPause());
					}
				}
			}
		}
	}
	
	public virtual void GamePadControl()
	{
		// The stick is read into lDiff and leftFingerStatus every frame, even while paused. The
		// face buttons then map to the same actions as the touch gestures: cross goes right,
		// circle down, triangle up, square left, and the right shoulder triggers Disguise.
		keyboardControl = linkToControllerManager.LeftStick();
		linktoPlayerController.leftFingerStatus(keyboardControl.x != 0 || keyboardControl.y != 0);
		lDiff = keyboardControl;
		
		if(!linktoPauseMenu.paused)
		{
			// CROSS ACTION
			if(linkToControllerManager.TriggeredCrossButton())
			{
				// MOVE RIGHT
				StartCoroutine(linktoPlayerController.SwipeRight(false));
			}
			// CIRCLE ACTION
			if(linkToControllerManager.TriggeredCircleButton())
			{
				// MOVE DOWN
				linktoPlayerController.SwipeDown(false);
			}
			// TRIANGLE ACTION
			if(linkToControllerManager.TriggeredTriangleButton())
			{
				// MOVE UP
				linktoPlayerController.SwipeUp(false);
			}
			// SQUARE ACTION
			if(linkToControllerManager.TriggeredSquareButton())
			{
				// MOVE LEFT
				linktoPlayerController.SwipeLeft(false);
			}
			// RB (RIGHT BUMPER) ACTION
			if(linkToControllerManager.TriggeredRightShoulder())
			{
				// DISGUISE
				linktoPlayerController.Disguise();
			}
			// LB (LEFT BUMPER) ACTION
			if(linkToControllerManager.PressedLeftShoulder())
			{
				// SHOW HUD
				linktoPlayerController.ShowHUDAll();
			}
			else if(linkToControllerManager.ReleasedLeftShoulder())
			{
				// The left shoulder shows the HUD on press and hides it on release.
				linktoPlayerController.HideHUDAll();
			}
			// START BUTTON ACTION
			if(linkToControllerManager.TriggeredPauseButton())
			{
				// PAUSE
				linktoPauseMenu.Pause();
			}
		}
		else
		{
			// Only the pause button is read while paused, and it also resets Time.timeScale to 1
			// in the same frame.
			if(linkToControllerManager.TriggeredPauseButton())
			{
				// UNPAUSE
				StartCoroutine(linktoPauseMenu.UnPause());
				Time.timeScale = 1;
			}
		}
	}
	
	public virtual void KeyboardControl()
	{
		// Mirrors GamePadControl but reads named Rewired actions from player 0 instead of the
		// ControllerManager.
		keyboardControl.x = rewired.GetAxis("LeftStickHorizontal");
		keyboardControl.y = rewired.GetAxis("LeftStickVertical");
		linktoPlayerController.leftFingerStatus(keyboardControl.x != 0 || keyboardControl.y != 0);

		lDiff = keyboardControl;
		
		if(!linktoPauseMenu.paused)
		{
			// CROSS ACTION
			if(rewired.GetButtonDown("Cross"))
			{
				// MOVE RIGHT
				StartCoroutine(linktoPlayerController.SwipeRight(false));
			}
			// CIRCLE ACTION
			if(rewired.GetButtonDown("Circle"))
			{
				// MOVE DOWN
				linktoPlayerController.SwipeDown(false);
			}
			// TRIANGLE ACTION
			if(rewired.GetButtonDown("Triangle"))
			{
				// MOVE UP
				linktoPlayerController.SwipeUp(false);
			}
			// SQUARE ACTION
			if(rewired.GetButtonDown("Square"))
			{
				// MOVE LEFT
				linktoPlayerController.SwipeLeft(false);
			}
			// RB (RIGHT BUMPER) ACTION
			if(rewired.GetButtonDown("RightShoulder"))
			{
				// DISGUISE
				linktoPlayerController.Disguise();
			}
			// LB (LEFT BUMPER) ACTION
			if(rewired.GetButtonDown("LeftShoulder"))
			{
				// SHOW HUD
				linktoPlayerController.ShowHUDAll();
			}
			else if(rewired.GetButtonUp("LeftShoulder"))
			{
				linktoPlayerController.HideHUDAll();
			}
			// START BUTTON ACTION
			if(rewired.GetButtonDown("Pause"))
			{
				// PAUSE
				linktoPauseMenu.Pause();
			}
		}
		else
		{
			if(rewired.GetButtonDown("Pause"))
			{
				// UNPAUSE
				StartCoroutine(linktoPauseMenu.UnPause());
				Time.timeScale = 1;
			}
		}
	}
	
	public virtual bool IsTouchUsed()
	{
		// Any touch on screen counts, including one still held from an earlier frame.
		return Input.touchCount > 0;
	}
	
	public virtual bool IsGamePadUsed()
	{
		return linkToControllerManager.AnyButtonTriggered();
	}
	
	public virtual bool IsKeyboardUsed()
	{
		// Counts as keyboard use only when Rewired's last active controller is a keyboard or mouse
		// and one of its buttons went down this frame, so mouse movement alone does not qualify.
		Rewired.Controller lastController = rewired.controllers.GetLastActiveController();

		return (lastController != null && (lastController.type == ControllerType.Keyboard || lastController.type == ControllerType.Mouse) && lastController.GetAnyButtonDown());
	}

	public virtual bool IsThumbInsideBounds(Vector2 touchPosition, Rect analogBounds)
	{
		// Rect.Contains includes the minimum edges and excludes the maximum edges, so a zero-size
		// Rect contains no point.
		return (analogBounds.Contains(touchPosition));
	}
}
