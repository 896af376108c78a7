/*
 * Runs a timed temple challenge: entering the trigger starts music, closes the extra doors and
 * activates every child, while a metronome ticks faster as time runs out. Each LightUp call counts
 * one lit child. When all are counted, the main doors get ChangeDirection, the win is saved and
 * every pending Invoke is cancelled. If the deadline fires first, Deactivate undoes the run so it
 * can be tried again.
 */
using UnityEngine;
using List=System.Collections.Generic;

using System.Collections;
[System.Serializable]
public class TempleTrigger : MonoBehaviour
{
	/// <summary>
	/// Challenge length in seconds: the delay before Deactivate and the starting value of
	/// tempTimer.
	/// </summary>
	public float timer;
	
	public Transform[] doorCollection;	
	
	public GameObject [] objCollection;
	public GameObject [] extraDoorsCollection;

	public int lightsNumber;
	public int lighten;

	/// <summary>
	/// True during a run, after a win or on a saved win, and it blocks OnTriggerEnter2D from
	/// starting another run.
	/// </summary>
	public bool isActive;
	
	public ParticleSystem createParticle;
	public ParticleSystem dissolveParticle;
	
	public ParticleSystem lightUp;
	
	public float rippleValue;
	public float rippleBaseScale;
	public float rippleDim;
	public Transform rippleTransform;
	public Renderer rippleMaterial;
	
	public Transform appearSound;
	public Transform disappearSound;
	
	public Transform formaLightUp;
	
	public AudioClip musicStart;
	public AudioClip musicStop;
	
	public Transform metronomoSound;
	
	public Transform winSound;
	public Transform failSound;
	
	public float tempTimer;
	public float tempTimerDown;
	public int metronomoPhase;
	public float metronomoTimePhaseOne;
	public float metronomoTimePhaseTwo;
	
	public float metronomoTimeOne;
	public float metronomoTimeTwo;
	public float metronomoTimeThree;
	
	[HideInInspector]
	public MusicScript linkToMusicScript;
	
	[HideInInspector]
	public PlayerController linkToPlayerScript;
	
	[HideInInspector]
	public StateSaver linkToStateSaver;
	
	public virtual void Start()
	{		
		linkToMusicScript = (MusicScript)GameObject.Find("BackgroundMusic(Clone)").GetComponent("MusicScript");
		linkToPlayerScript = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		
		StartCoroutine(linkToMusicScript.LoadMusic(musicStop, 0));
		StartCoroutine(linkToMusicScript.SetVolumeMusic(0, 1));
		
		isActive = false;
		lighten = 0;
		lightsNumber = 0;
		// Every direct child counts as one light, so lightsNumber ends equal to
		// transform.childCount.
		objCollection = new GameObject [transform.childCount];
		//new collection
		var count = 0;
		foreach (Transform childrenTransform in transform) 
		{
			objCollection[count++] = childrenTransform.transform.gameObject;
			
			lightsNumber ++;
		}
		
		
		//check if already completed
		if (linkToStateSaver && linkToStateSaver.state == 1)
		{
			// A saved state of 1 means the temple was already won, so the children are shown lit
			// instead of being deactivated.
			StartCoroutine(ActivateLights());
			isActive = true;
		}
		else
		{
			for (var i = 0; i < objCollection.Length; i++)
			{
				if(objCollection[i])
					objCollection[i].SendMessage("DeactivateStart",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void Update() 
	{
		// PingPong swings rippleDim between 0 and rippleValue, so with rippleBaseScale 1 and
		// rippleValue 0.2 the ripple's uniform scale moves between 1 and 1.2 while it spins about
		// z.
		rippleDim = Mathf.PingPong(Time.time, rippleValue);
		rippleTransform.Rotate(Vector3.forward * Time.deltaTime * 150);
		rippleTransform.localScale = new Vector3(rippleBaseScale + rippleDim, rippleBaseScale + rippleDim, rippleBaseScale + rippleDim);
	}
	
	public virtual void OnTriggerEnter2D()
	{
		if(!isActive)
		{
			lightUp.transform.position = new Vector3(linkToPlayerScript.thisTransform.position.x,linkToPlayerScript.thisTransform.position.y,-1 );
			lightUp.Play();
			
			PoolManager.Pools["BonusTemple"].Spawn(formaLightUp,transform.position, Quaternion.identity);
			
			linkToPlayerScript.TempleLightOn();
			
			ExtraDoorsStart();			

			StartCoroutine(ActivateTimer(timer));		
		}
	}
	
	public virtual void LightUp()
	{
		lighten ++;
		CheckLights();
	}
	
	public virtual void LightDown()
	{
	}
	
	public virtual void CheckLights()
	{
		// The test is for equality, so the win runs once, when the last of lightsNumber children
		// is counted, and later LightUp calls do nothing here.
		if(lighten == lightsNumber)
		{		
			for(var i = 0; i < doorCollection.Length; i++)
			{
				if(doorCollection[i])
					doorCollection[i].SendMessage("ChangeDirection");
			}
			
			if(linkToStateSaver)
				linkToStateSaver.SaveState(1);
			
			linkToMusicScript.StopMusic();
			StartCoroutine(linkToMusicScript.LoadMusic(musicStop, 2));
			
			PoolManager.Pools["BonusTemple"].Spawn(winSound, new Vector3(0,0,0), Quaternion.identity);
			linkToPlayerScript.TempleLightOff();
			
			// With no method name this cancels both the pending Deactivate deadline and the next
			// TimeOut, so the fail path never runs after a win.
			CancelInvoke();
		}	
	}
	
	public virtual void Activate()
	{
		for (var i = 0; i < objCollection.Length; i++)
		{
			GameObject obj = objCollection[i];
			if(obj)
				obj.SetActive(true);
		}
	}
	
	public virtual IEnumerator ActivateLights()
	{
		for (var i = 0; i < objCollection.Length; i++)
		{
			GameObject obj = objCollection[i];
			if(obj)
			{
				yield return new WaitForSeconds(0.05f);
				obj.SendMessage("AlreadyLit",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual IEnumerator ActivateTimer(float val)
	{
		MusicStart();
		
		isActive = true;
		
		// The deadline and the first metronome tick are scheduled before the children start
		// appearing 0.05 s apart.
		tempTimer = timer;
		metronomoPhase = 1;
		Invoke("Deactivate",val);
		Invoke("TimeOut", metronomoTimeOne);
		
		for (var i = 0; i < objCollection.Length; i++)
		{
			GameObject obj = objCollection[i];
			if(obj)
			{
				if(createParticle)
					PoolManager.Pools["Explosion"].Spawn(createParticle,obj.transform.position, obj.transform.rotation);
				if(appearSound)
					PoolManager.Pools["BonusTemple"].Spawn(appearSound,obj.transform.position, obj.transform.rotation);
						
				yield return new WaitForSeconds(0.05f);
				obj.SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void MusicStart()
	{
		StartCoroutine(linkToMusicScript.LoadMusic(musicStart, 0.5f));
	}
	
	public virtual void TimeOut()
	{
		PoolManager.Pools["BonusTemple"].Spawn(metronomoSound,new Vector3(0,0,0), Quaternion.identity);

		// Subtracts the interval of the phase that scheduled this tick.
		if(metronomoPhase == 1)
			tempTimer -= metronomoTimeOne;
		else if(metronomoPhase == 2)
			tempTimer -= metronomoTimeTwo;
		else if(metronomoPhase == 3)
			tempTimer -= metronomoTimeThree;
	
		// Example with timer 30, metronomoTimePhaseOne 20 and metronomoTimePhaseTwo 10: ticks use
		// metronomoTimeOne until tempTimer falls to 20, then metronomoTimeTwo while it stays above
		// 10, then metronomoTimeThree until cancelled. At exactly 10 no branch matches, so the
		// next tick uses metronomoTimeOne with the phase unchanged.
		if(tempTimer > metronomoTimePhaseTwo && tempTimer <= metronomoTimePhaseOne)
		{
			metronomoPhase = 2;
			Invoke("TimeOut", metronomoTimeTwo);
		}
		else if(tempTimer < metronomoTimePhaseTwo)
		{
			metronomoPhase = 3;
			Invoke("TimeOut", metronomoTimeThree);
		}
		else
			Invoke("TimeOut", metronomoTimeOne);
	}
	
	public virtual void ExtraDoorsStart()
	{
		for(var i = 0; i < extraDoorsCollection.Length; i++)
		{
			if(extraDoorsCollection[i])
				extraDoorsCollection[i].SendMessage("DoorClose");
		}
	}
	
	public virtual void ExtraDoorsEnds()
	{
		for(var i = 0; i < extraDoorsCollection.Length; i++)
		{
			if(extraDoorsCollection[i])
				extraDoorsCollection[i].SendMessage("DoorOpen");
		}
	}
	
	public virtual void Deactivate()
	{
		linkToMusicScript.StopMusic();
		StartCoroutine(linkToMusicScript.LoadMusic(musicStop, 2));
		
		PoolManager.Pools["BonusTemple"].Spawn(failSound,new Vector3(0,0,0), Quaternion.identity);
		linkToPlayerScript.TempleLightOff();
		
		
		// Resetting lighten and isActive lets the next trigger entry start a fresh run, and only
		// TimeOut still needs cancelling because this deadline call has already fired.
		lighten = 0;
		isActive = false;
		CancelInvoke("TimeOut");
		
		ExtraDoorsEnds();
		
		for (var i = 0; i < objCollection.Length; i++)
		{
			GameObject obj = objCollection[i];
			if(obj)
			{
				if(dissolveParticle)
					PoolManager.Pools["Explosion"].Spawn(dissolveParticle,obj.transform.position, obj.transform.rotation);
				if(disappearSound)
					PoolManager.Pools["BonusTemple"].Spawn(disappearSound,obj.transform.position, obj.transform.rotation);
				
				// Each child gets its index times 0.1 as the argument, so the third child receives
				// 0.2.
				obj.SendMessage("Deactivate", i*0.1f,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
