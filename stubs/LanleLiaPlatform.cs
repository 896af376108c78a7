// Stand-in for the console platform's services behind the LanleLia library: trophies, stats, rich presence and the pad's vibration.
// Each records what it is sent in a public list and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace LanleLia.Trophy
{
	public class TrophyManager
	{
		public List<int> unlocked = new List<int>();
		public void UnlockTrophy(int id) { unlocked.Add(id); Debug.Log("[trophy] " + id); }
	}
}

namespace LanleLia.Stats
{
	public class StatsManager
	{
		public List<string> sent = new List<string>();
		public void SendZoneDiscovered(int zones) { Send("ZoneDiscovered " + zones); }
		public void SendGameProgress(int percent) { Send("GameProgress " + percent); }
		public void SendFlowers(int flowers) { Send("Flowers " + flowers); }
		void Send(string stat) { sent.Add(stat); Debug.Log("[stats] " + stat); }
	}
}

namespace LanleLia.Presence
{
	public class PresenceManager
	{
		public List<int> presences = new List<int>();
		public void SetDataPresence(int presence) { presences.Add(presence); Debug.Log("[presence] " + presence); }
	}
}

namespace LanleLia.Controller
{
	/// <summary>The pad's vibration motor.</summary>
	public class Pad
	{
		public List<string> vibrations = new List<string>();
		public void Vibrate(AnimationCurve curve, float seconds) { Record("Vibrate " + seconds + "s"); }
		public void VibrateInfinite() { Record("VibrateInfinite"); }
		public void Stop() { Record("Stop"); }
		void Record(string what) { vibrations.Add(what); Debug.Log("[pad] " + what); }
	}
}
