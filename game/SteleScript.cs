/*
 * A stele that turns collected mystery objects into saved progress and opens temple doors. Start
 * hides each object whose "Stele"+index key is saved. Each hit, when no change is running, plays
 * the hit animation. CheckStele then dissolves the unsaved objects whose index is below
 * GameClass.mysteryObjects, saves each one and opens a door at every tenth.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SteleScript : MonoBehaviour
{
	public Transform[] doorCollection;
	public GameObject[] objCollection;
	public ParticleSystem hexagonDissolveParticle;
	public ParticleSystem megaHexagonParticle;
	public bool changeInProgress=false;
	public Animator steleAnim;
	public int steleHit;

	public virtual void Start () 
	{
		steleHit = Animator.StringToHash("Hit");
	
		StartStele();
	}

	public virtual void DoDamage(int damage) 
	{
		if(!changeInProgress)
		{
			steleAnim.SetTrigger(steleHit);
			StartCoroutine(CheckStele());
		}
	}

	public virtual void StartStele() 
	{
		for(int i = 0;i<objCollection.Length;i++)
		{
			if(SaveClass.Check("Stele"+i))
			{
				objCollection[i].SetActive(false);
			}
		}
	}

	public virtual IEnumerator CheckStele() 
	{
		changeInProgress = true;
		for(int i = 0;i<objCollection.Length;i++)
		{
			// For example, with 12 objects collected and keys 0–9 saved, a hit dissolves objects
			// 10 and 11, 0.2 s apart.
			if(i<=GameClass.mysteryObjects-1&&SaveClass.Check("Stele"+i)==false)
			{
				megaHexagonParticle.Play();
				PoolManager.Pools["BonusTemple"].Spawn(hexagonDissolveParticle, objCollection[i].transform.position, objCollection[i].transform.rotation);
				objCollection[i].SetActive(false);
				SaveClass.SetInt("Stele"+i,1);
				yield return new WaitForSeconds(0.2f);
				// Called after the save, so index i already counts as done. Indices 9, 19, 29, 39
				// and 49 each open one door once, guarded by that door's own save flag.
				CheckDoor(i);
			}
		}
		changeInProgress = false;
	}

	public virtual void CheckDoor(int val) 
	{
		if(val==9&&SaveClass.Check("TEMPLESteleDoor1")==false)
		{
			SaveClass.SetInt("TEMPLESteleDoor1",1);
			doorCollection[0].SendMessage("OpenDoor");
		}
		if(val==19&&SaveClass.Check("TEMPLESteleDoor2")==false)
		{
			SaveClass.SetInt("TEMPLESteleDoor2",1);
			doorCollection[1].SendMessage("OpenDoor");
		}	
		if(val==29&&SaveClass.Check("TEMPLESteleDoor3")==false)
		{
			SaveClass.SetInt("TEMPLESteleDoor3",1);
			doorCollection[2].SendMessage("OpenDoor");
		}		
		if(val==39&&SaveClass.Check("TEMPLESteleDoor4")==false)
		{
			SaveClass.SetInt("TEMPLESteleDoor4",1);
			doorCollection[3].SendMessage("OpenDoor");
		}
		if(val==49&&SaveClass.Check("TEMPLESteleDoor5")==false)
		{
			SaveClass.SetInt("TEMPLESteleDoor5",1);
			doorCollection[4].SendMessage("OpenDoor");
		}			
	}

	public virtual void Main() {}
}
