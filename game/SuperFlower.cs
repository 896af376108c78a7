/*
 * A collectible big flower that bobs in place and is saved under the level, object name and
 * flowerNumber. The level part drops "night" from the loaded level name, so a level with and
 * without "night" maps to the same key. If the flower was already collected, Start plays the dead
 * state, reports to SceneManager and destroys it. Otherwise, touching it awards percentage, calls
 * the player's flower and HUD methods, saves the key, checks trophies and reports the count.
 */
using UnityEngine;

[System.Serializable]
public class SuperFlower : MonoBehaviour
{
	public string levelName;
	public ParticleSystem flowerExplosion;
	public PlayerController linkToPlayerController;
	
	public string flowerNumber;
	public Transform clip;
	public ParticleSystem cenere;
	public ParticleSystem faville;
	public Collider2D coll;
	public Animation plantAnim;
	
	private Transform thisTransform;
	
	public Rigidbody2D thisRigidbody;
	public float startPosX;
	public float startPosY;
	
	public SceneManager linktoSceneManager;
	
	public virtual void Awake() 
	{
		linktoSceneManager = (SceneManager)GameObject.Find("SceneManager").GetComponent("SceneManager");
		levelName = Application.loadedLevelName.Replace("night",string.Empty);
	}

	public virtual void Start() 
	{
		if(SaveClass.Check(levelName+name+flowerNumber))
		{
			cenere.Play();
			faville.Stop();
			coll.enabled = false;
			plantAnim.Play("Dead");
			linktoSceneManager.Collected();
			Destroy(this.gameObject);
		}
		
		linkToPlayerController = (PlayerController)GameObject.Find("Player").GetComponent("PlayerController");
		thisTransform = (Transform)GetComponent(typeof(Transform));
		
		
		startPosY = thisTransform.position.y;
		startPosX = thisTransform.position.x;
	}

	public virtual void Update() 
	{
		// x stays pinned to its start while y moves between 0 and 0.3 above startPosY; at
		// Time.time*0.2 it takes 1.5 s to rise and 1.5 s to fall.
		Vector2 rigidPos = thisRigidbody.position;
		rigidPos.x = startPosX;
		thisRigidbody.position = rigidPos;
		rigidPos = thisRigidbody.position;
		rigidPos.y = startPosY + Mathf.PingPong (Time.time * 0.2F, 0.3f);
		thisRigidbody.position = rigidPos;
	}

	/// <summary>
	/// Any 2D trigger contact collects the flower, with no tag check.
	/// </summary>
	public virtual void OnTriggerEnter2D() 
	{
		cenere.Play();
		faville.Stop();
		plantAnim.Play("Die");
		coll.enabled = false;
		PoolManager.Pools["EssentialParticlePool"].Spawn(flowerExplosion, thisTransform.position, Quaternion.Euler(-90,0,0));
		PoolManager.Pools["PlayerPool"].Spawn(clip, new Vector3(thisTransform.position.x, thisTransform.position.y, 0), thisTransform.rotation);
		GameClass.AddGamePercentage(1);
		linkToPlayerController.BigFlowerUp();
		linkToPlayerController.ShowHUD(5f,1);
		SaveClass.SetInt(levelName+name+flowerNumber,1);
		CheckTrophy();
		LanleLia.LanleLiaManager.statsManagerInstance.SendFlowers(GameClass.bigFlowerTotal);
		linktoSceneManager.Collected();
		Destroy(this.gameObject);
		
	}

	public virtual void CheckTrophy() 
	{
		// Trophies unlock only when the total equals exactly 1 or 18, so each fires on reaching
		// that count.
		if(GameClass.bigFlowerTotal==1) LanleLia.LanleLiaManager.trophyManagerInstance.UnlockTrophy(25);
		if(GameClass.bigFlowerTotal==18) LanleLia.LanleLiaManager.trophyManagerInstance.UnlockTrophy(14);
	}

	public virtual void Main() {}
}
