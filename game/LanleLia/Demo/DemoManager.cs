namespace LanleLia.Demo
{
	/// <summary>Demo build switch: the demo scenes and the demo's end.</summary>
	public static class DemoManager
	{
		/// <summary>
		/// Static and false by default. It holds for the whole run.
		/// </summary>
		public static bool demo_mode;
	}
}
