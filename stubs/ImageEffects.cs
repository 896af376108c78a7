// Stand-in for Unity Standard Assets ImageEffects: VignetteAndChromaticAberration, a camera effect with no rendering here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class VignetteAndChromaticAberration : MonoBehaviour
	{
		public float chromaticAberration = 0.2f;
	}
}
