// Stand-in for PicoGames VLS2D (asset store 2D lights): the light obstructor component, a plain flag holder here.
using UnityEngine;

namespace PicoGames.VLS2D
{
	public class VLSObstructor : MonoBehaviour
	{
		public bool pooledObj;
	}
}
