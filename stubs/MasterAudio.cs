// Stand-in for DarkTonic MasterAudio (asset store audio manager): the game only imports its namespace.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour { }
}
