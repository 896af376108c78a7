/// <summary>
/// Spins a 2D rigidbody at speed degrees per second by adding speed times the fixed step to its
/// rotation each physics step.
/// </summary>
[System.Serializable]
public class MagmaGhandi : UnityEngine.MonoBehaviour
{
	public float speed = 0f;
	public UnityEngine.Rigidbody2D rb2D = null;

	public virtual void  Start()
	{
	}
	
	public virtual void  FixedUpdate()
	{
		rb2D.MoveRotation(rb2D.rotation + speed * UnityEngine.Time.fixedDeltaTime);
	}
	
	public virtual void  Main()
	{
	}
}
