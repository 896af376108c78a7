/*
 * Damages the player, and optionally enemies, on a 3D collision using the configured stun, fling
 * and damage type. Start finds the player by its tag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ColliderDamage_old : MonoBehaviour
{
	public float playerDamage;

	public bool playerStun;

	public float playerStunTime;

	public bool playerFling;

	public float playerFlingForce;

	public bool damageEnemy;

	public int damageType;

	public int playerBlock;

	private Transform thisTransform;

	private PlayerController linktoPlayerController;

	public virtual void Start()
	{
		this.thisTransform = this.transform;
		this.linktoPlayerController = (PlayerController)GameObject.FindWithTag("Player").GetComponent("PlayerController");
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			this.linktoPlayerController.DoDamage(this.playerDamage, this.thisTransform.position, this.playerStun, this.playerStunTime, this.playerFling, this.playerFlingForce);
			// A nonzero playerBlock is also passed to the player's Block method; zero skips that
			// call.
			if (this.playerBlock != 0)
			{
				this.linktoPlayerController.Block(this.playerBlock);
			}
		}
		// The enemy branch needs both an EnemyScript on the hit object and damageEnemy set, and it
		// uses damageType rather than a fixed value.
		if ((EnemyScript)collision.gameObject.GetComponent(typeof(EnemyScript)) && this.damageEnemy)
		{
			EnemyScript enemyScript = (EnemyScript)collision.collider.GetComponent(typeof(EnemyScript));
			enemyScript.DoDamage(this.playerDamage, this.thisTransform.position, this.playerStun, this.playerStunTime, this.playerFling, this.playerFlingForce, this.damageType);
		}
	}

	public virtual void Main()
	{
	}
}
