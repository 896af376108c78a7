/*
 * Sets up the library's shared services once, when its object wakes, and keeps that object across
 * scene loads. Other code reaches the services through the static fields, which stay null until
 * Awake has run. The save file is read into SaveMap before any manager is created. On quit it
 * hands off to GameClass.OnGameClosed.
 */
using UnityEngine;
using LanleLia.Controller;
using LanleLia.Icon;
using LanleLia.Presence;
using LanleLia.Save;
using LanleLia.Stats;
using LanleLia.Trophy;

namespace LanleLia
{
	/// <summary>The library's persistent root, on the GameObject "LanleLiaManager": wakes the managers and loads the save data.</summary>
	public class LanleLiaManager : MonoBehaviour
	{
		public static ControllerManager controllerManagerInstance;
		public static SaveManager saveManagerInstance;
		public static TrophyManager trophyManagerInstance;
		public static StatsManager statsManagerInstance;
		public static PresenceManager presenceManagerInstance;
		public static IconManager iconManagerInstance;

		public virtual void Awake()
		{
			DontDestroyOnLoad(gameObject);
			controllerManagerInstance = GetComponent<ControllerManager>();
			// Reuses a ControllerManager already on the object and adds one only when none is
			// found.
			if (controllerManagerInstance == null) controllerManagerInstance = gameObject.AddComponent<ControllerManager>();
			// Load is static and fills SaveMap.data from disk before the SaveManager instance
			// exists.
			SaveManager.Load();
			saveManagerInstance = new SaveManager();
			trophyManagerInstance = new TrophyManager();
			statsManagerInstance = new StatsManager();
			presenceManagerInstance = new PresenceManager();
			iconManagerInstance = new IconManager();
		}

		/// <summary>The game closes: the current slot is saved.</summary>
		public virtual void OnApplicationQuit()
		{
			GameClass.OnGameClosed();
		}
	}
}
