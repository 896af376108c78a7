/// <summary>
/// Plays a pooled explosion: one frame after OnSpawned runs, Explosion shakes the player's camera,
/// plays the particle and enables the damage object for a single frame; about 1.2 seconds later,
/// Despawn stops the effect and returns this transform to the "LavaPool" pool. Explosion relies on
/// the PlayerController that Start looks up on the object named "Player".
/// </summary>
[System.Serializable]
public class FireExplosion : UnityEngine.MonoBehaviour
{
	public float screenShakeIntensity = 0f;
	public float screenShakeAttenuation = 0f;
	public UnityEngine.ParticleSystem explosionParticle = null;
	public UnityEngine.GameObject explosionDamage = null;
	public PlayerController linktoPlayerController = null;

	public virtual void  Start()
	{
		linktoPlayerController = UnityEngine.GameObject.Find("Player").GetComponent("PlayerController") as PlayerController;
	}
	
	public virtual System.Collections.IEnumerator OnSpawned()
	{
		yield return null;
		StartCoroutine_Auto(Explosion());
		yield return new UnityEngine.WaitForSeconds(1.2f);
		Despawn();
	}
	
	public virtual System.Collections.IEnumerator Explosion()
	{
		linktoPlayerController.CameraShake(screenShakeIntensity, screenShakeAttenuation, true);
		explosionParticle.Play();
		explosionDamage.SetActive(true);
		yield return null;
		explosionDamage.SetActive(false);
	}
	
	public virtual void  Despawn()
	{
		explosionDamage.SetActive(false);
		explosionParticle.Stop();
		PoolManager.Pools["LavaPool"].Despawn(transform);
	}
	
	public virtual void  Main()
	{
	}
}
