using System.Collections;
using UnityEngine;
using LanleLia.Video;

// Ending 1 (FinalBossFight): plays the ending video, then goes on to the credits scene "END"
// as FinalBossFight.LoadScene does for ending 2.
[System.Serializable]
public class PlayEndingMovie : MonoBehaviour {
	
	public VideoPlayerCanvas videoPlayer;
	public string videoFile = "ending.mp4";
	
	public virtual void PlayVideo() {
		StartCoroutine(PlayAndEnd());
	}
	
	public virtual IEnumerator PlayAndEnd() {
		// Without a player it goes straight to the credits.
		if (videoPlayer != null) {
			videoPlayer.Play(videoFile, false);
			// Waits frame by frame until the video reports it has finished.
			while (!videoPlayer.isPlayFinished()) {
				yield return null;
			}
		}
		GameClass.teleportUsedInSequence = 0;
		GameClass.controlDisabled = false;
		GameClass.LoadLevel("END", 1);
	}
}
