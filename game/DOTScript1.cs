/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine ;

public class DOTScript1 : MonoBehaviour {
	public virtual void Start(){}
	public virtual void Update(){}

}
