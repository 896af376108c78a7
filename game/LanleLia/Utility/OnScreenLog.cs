using UnityEngine;

namespace LanleLia.Utility
{
	/// <summary>The on-screen debug log: here its lines go to the console log.</summary>
	public static class OnScreenLog
	{
		/// <summary>
		/// The prefix tells these lines apart in the console.
		/// </summary>
		public static void Add(string text) { Debug.Log("[OnScreenLog] " + text); }
	}
}
