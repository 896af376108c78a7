using UnityEngine ;

/**
 * Attach to object that you dont want to destroy on loading of new scene (Game Manager).
 * */  
 
public class DontDestroy : MonoBehaviour {
	
	/**
	 * Disable destroying object on load
	 * */
    public virtual void Awake() { 
	    // Keeps the whole hierarchy across scene loads; works only on a root object.
	    DontDestroyOnLoad(gameObject); 
    } 
}
