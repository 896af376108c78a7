/*
 * Wraps Rewired player 0. Each query reads that player's action state for the current frame, so
 * the Triggered, Pressed and Released calls are true only in the frame the button goes down or up.
 * LeftStick returns the two axes as they stand. Vibration requests reach the Pad only under the
 * setting, but StopInfiniteVibration has no such check, so a running infinite vibration can still
 * be stopped after the setting changes.
 */
using UnityEngine;

namespace LanleLia.Controller
{
	/// <summary>The pad's buttons and stick (Rewired player 0) and its vibration (when GameClass.vibration is 0, "on").</summary>
	public class ControllerManager : MonoBehaviour
	{
		public Pad pad = new Pad();

		/// <summary>
		/// Fetched from Rewired on every access, not cached.
		/// </summary>
		Rewired.Player Player { get { return Rewired.ReInput.players.GetPlayer(0); } }

		public virtual Vector2 LeftStick() { return new Vector2(Player.GetAxis("LeftStickHorizontal"), Player.GetAxis("LeftStickVertical")); }

		public virtual bool TriggeredCrossButton() { return Player.GetButtonDown("Cross"); }
		public virtual bool TriggeredCircleButton() { return Player.GetButtonDown("Circle"); }
		public virtual bool TriggeredTriangleButton() { return Player.GetButtonDown("Triangle"); }
		public virtual bool TriggeredSquareButton() { return Player.GetButtonDown("Square"); }
		public virtual bool TriggeredRightShoulder() { return Player.GetButtonDown("RightShoulder"); }
		public virtual bool PressedLeftShoulder() { return Player.GetButtonDown("LeftShoulder"); }
		/// <summary>
		/// Up edge of the same action PressedLeftShoulder reads, so the two can bracket a hold.
		/// </summary>
		public virtual bool ReleasedLeftShoulder() { return Player.GetButtonUp("LeftShoulder"); }
		public virtual bool TriggeredPauseButton() { return Player.GetButtonDown("Pause"); }
		public virtual bool AnyButtonTriggered() { return Player.GetAnyButtonDown(); }

		public virtual void DoVibrate(AnimationCurve curve, float time)
		{
			if (GameClass.vibration == 0) pad.Vibrate(curve, time);
		}

		public virtual void DoInfiniteVibrate()
		{
			if (GameClass.vibration == 0) pad.VibrateInfinite();
		}

		public virtual void StopInfiniteVibration() { pad.Stop(); }
	}
}
