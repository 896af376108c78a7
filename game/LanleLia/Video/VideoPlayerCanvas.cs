using UnityEngine;

namespace LanleLia.Video
{
	/// <summary>Plays a video on a canvas. The video is art: a blank placeholder that lasts `length` seconds of game time.</summary>
	public class VideoPlayerCanvas : MonoBehaviour
	{
		public float length = 3f;
		public string playing;
		float endTime = -1f;

		public virtual void Play(string file, bool loop)
		{
			playing = file;
			// A looped video never finishes. Each Play restarts the timer.
			endTime = loop ? float.PositiveInfinity : Time.time + length;
			Debug.Log("[video] " + file);
		}

		/// <summary>
		/// endTime starts at -1, so this is false before any Play.
		/// </summary>
		public virtual bool isPlayFinished() { return endTime >= 0f && Time.time >= endTime; }
	}
}
