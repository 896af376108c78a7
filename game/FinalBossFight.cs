/*
 * Runs the final boss encounter and picks one of two endings. Activate arms a 20-second timer that
 * leads to ending one unless the shield is broken first. When GameClass.superCharged is set,
 * BreakShield makes the boss damageable, and the next DoDamage cancels that timer and plays the
 * destruction sequence for ending two. The activated flag, shared by DoDamage and Activated, lets
 * only one of them start the scene-closing path. Each ending saves its completion flag and adds to
 * the game percentage only the first time it is reached.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FinalBossFight : MonoBehaviour
{
	public CameraScript linkToCameraScript;
	public PlayerController linkToPlayerScript;
	public MusicScript linkToMusicScript;
	public PlayEndingMovie cameraVideo;
	
	public Transform thisTransform;
	public bool canBeBroken=false;
	public bool activated=false;
	public Lightning[] lightningEffects;
	public ParticleSystem[] particleLight;
	public ParticleSystem particleBreak;
	public Collider2D coll;
	public MeshRenderer rend;
	public ParticleSystem lastExplosion;
	
	public Material baseMaterial;
	public Material noDmgMaterial;
	
	public Transform hitNoDamageSound;
	public AudioSource audioExplosion;
	public AudioSource audioLaser;
	
	public virtual void Start() 
	{
		// The player, camera and music are found by object name at Start, so those objects must
		// already be in the scene.
		linkToPlayerScript = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		linkToCameraScript = (CameraScript)GameObject.Find("mainCamera").GetComponent("CameraScript");
		linkToMusicScript = (MusicScript)GameObject.Find("BackgroundMusic(Clone)").GetComponent("MusicScript");
	}

	public virtual void Activate() 
	{
		
		if(GameClass.superCharged) BreakShield();
		
		// A supercharged player who has already finished ending one gets no timer, so the fight
		// ends only through damage or Activated.
		if(GameClass.superCharged && SaveClass.GetInt("EndingOneCompleted") == 1) return;
		
		// If the broken shield is not hit within 20 seconds, GoToEnd runs ending one.
		Invoke("GoToEnd",20);
	}

	public virtual void GoToEnd() 
	{
		GoToEndOne();
	}

	public virtual void BreakShield() 
	{
		canBeBroken = true;
		audioLaser.Play();
		lightningEffects[0].ShotLight(true);
		lightningEffects[1].ShotLight(true);
		lightningEffects[2].ShotLight(true);
		particleLight[0].Play();
		particleLight[1].Play();
		particleLight[2].Play();
	}

	public virtual void DoDamage(int damage) 
	{
		// The first hit on an open shield cancels the pending ending one and starts ending two;
		// activated stops later hits from starting it again.
		if(canBeBroken&&!activated)
		{
			CancelInvoke("GoToEnd");
			activated = true;
			StartCoroutine(GoToEndTwo());
		}
		// Hits while shielded only play a sound and flash the no-damage material for 0.05 s.
		if(!canBeBroken) StartCoroutine(NoDamageEffect());
	}
	
	public virtual IEnumerator NoDamageEffect ()
	{
		PoolManager.Pools["EnemySound"].Spawn(hitNoDamageSound, thisTransform.position, Quaternion.identity);
		rend.material = noDmgMaterial;
		yield return new WaitForSeconds(.05f);
		rend.material = baseMaterial;
	}

	public virtual void GoToEndOne() 
	{
		if(SaveClass.GetInt("EndingOneCompleted") == 0)
		{
			SaveClass.SetInt("EndingOneCompleted",1);
			GameClass.AddGamePercentage(6.7f);
		}
		
		GameClass.controlDisabled = true;
		GameClass.ending = 1;
		linkToMusicScript.FadeOutMusic();
		cameraVideo.PlayVideo();
	}

	public virtual IEnumerator GoToEndTwo() 
	{
		if(SaveClass.GetInt("EndingTwoCompleted") == 0)
		{
			SaveClass.SetInt("EndingTwoCompleted",1);
			GameClass.AddGamePercentage(10f);
		}
		
		lightningEffects[0].ShotLight(false);
		lightningEffects[1].ShotLight(false);
		lightningEffects[2].ShotLight(false);
		particleLight[0].Stop();
		particleLight[1].Stop();
		particleLight[2].Stop();
		audioLaser.Stop();
		audioExplosion.Play();
		particleBreak.Play();
		coll.enabled = false;
		rend.enabled= false;
		// The final explosion waits 1 s, and ending 2 is set 4 s after that, just before the end
		// scene loads.
		yield return new WaitForSeconds(1);
		lastExplosion.Play();
		yield return new WaitForSeconds(4);
		GameClass.ending = 2;
		StartCoroutine(LoadScene());
	}

	public virtual void Activated() 
	{
		if(!activated)
		{
			activated = true;
			StartCoroutine(LoadScene());
		}
	}

	public virtual IEnumerator LoadScene() 
	{
		linkToPlayerScript.EndScene();
		linkToCameraScript.CloseCamera();
		// The 0.8 s wait comes after the player and camera close calls and before END loads.
		yield return new WaitForSeconds(0.8f);
		GameClass.teleportUsedInSequence= 0;
		GameClass.controlDisabled = false;
		GameClass.LoadLevel("END",1);
	}

	public virtual void Main() {}
}
