/*
 * Holds process-wide game state in static fields and moves it to and from SaveClass storage.
 * LoadLevel saves the current values plus the target level and spawn, then loads the Loader scene;
 * StartLevel later reads the same keys back, so the key names in SaveParameters and StartLevel
 * must stay paired. The ReloadFromDead flag, set by the death and close handlers, makes the next
 * StartLevel start at half energy and is then cleared. Power flags come from per-power saved keys,
 * or from ActivateAllPower when DebugAllPowers is 1.
 */
using System;
using UnityEngine;

public static class GameClass
	{
	[NonSerialized] public static float playTime;
	[NonSerialized] public static bool controlDisabled;
	[NonSerialized] public static float energyTotal;
	[NonSerialized] public static float energyActual;
	[NonSerialized] public static int bigFlowerCount;
	[NonSerialized] public static int bigFlowerTotal;
	[NonSerialized] public static float energyActualStartLevel;
	[NonSerialized] public static float energyPickUpBaseValue = 0.05555f;
	[NonSerialized] public static int reloadFromDead;
	[NonSerialized] public static bool alive;
	[NonSerialized] public static float cameraAspect;
	[NonSerialized] public static int zoneDiscovered;
	[NonSerialized] public static int paguStage;
	[NonSerialized] public static bool isNight;
	
	//powers
	[NonSerialized] public static bool shield;
	[NonSerialized] public static bool bomb;
	[NonSerialized] public static bool multiBomb;
	[NonSerialized] public static int bombTotal;
	[NonSerialized] public static int bombActual;
	[NonSerialized] public static bool reflect;
	[NonSerialized] public static bool turbo;
	[NonSerialized] public static bool blink;
	[NonSerialized] public static bool staticShield;
	[NonSerialized] public static bool disguise;
	[NonSerialized] public static bool miniTurbo;
	[NonSerialized] public static bool superShield;
	[NonSerialized] public static bool coolDown;
	/// <summary>
	/// Parallel arrays filled by InitialiseTeleportSystem, which reallocates them on each call:
	/// index i pairs a level name with a spawn point. They are null until that method runs.
	/// </summary>
	[NonSerialized] public static string [] teleportNames;
	[NonSerialized] public static int [] teleportSpawn;
	[NonSerialized] public static int teleportUsedInSequence;
	[NonSerialized] public static bool teleported;
	[NonSerialized] public static bool underWater;
	[NonSerialized] public static bool stillUnderwater;
	
	//items
	[NonSerialized] public static int doorKeys;
	[NonSerialized] public static int mysteryObjects;
	[NonSerialized] public static int subQuestObj;
	[NonSerialized] public static int subQuestTriggerOpened;
	[NonSerialized] public static GameObject BackgroundMusic;
	
	//savings
	[NonSerialized] public static string levelToLoad;
	[NonSerialized] public static int spawnPoint;
	[NonSerialized] public static bool gameStarted;
	[NonSerialized] public static int fps;
	[NonSerialized] public static bool paused;
	[NonSerialized] public static int qualitySettings;
	[NonSerialized] public static int vibration;
	[NonSerialized] public static int aliasing;
	[NonSerialized] public static Resolution resolution;
	[NonSerialized] public static float gamePercentage;
	[NonSerialized] public static bool superCharged;
	[NonSerialized] public static int ending;
	[NonSerialized] public static System.Type debug = typeof(System.Boolean);

	/// <summary>
	/// Device settings go through the NoSlot calls, unlike the progress keys below; SaveParameter
	/// writes the same four keys back.
	/// </summary>
	public static  void LoadParameters () {
			resolution = new Resolution(); 
			resolution.width = SaveClass.GetIntNoSlot ("ResolutionWidth");
			resolution.height = SaveClass.GetIntNoSlot ("ResolutionHeight");
			aliasing = SaveClass.GetIntNoSlot ("Aliasing");
			vibration = SaveClass.GetIntNoSlot ("Vibration");
			}
	public static  void SaveParameter () {
			SaveClass.SetIntNoSlot ("ResolutionWidth", resolution.width);
			SaveClass.SetIntNoSlot ("ResolutionHeight", resolution.height);
			SaveClass.SetIntNoSlot ("Aliasing", aliasing);
			SaveClass.SetIntNoSlot ("Vibration", vibration);
			}
	/// <summary>
	/// timeScale is reset to 1 first, so an earlier pause or slow-down does not carry into the
	/// level.
	/// </summary>
	public static  void StartLevel () {
			Time.timeScale = 1;

			playTime = SaveClass.GetFloat ("playTime");
			
			// When no EnergyTotal has been saved, 3 is used and also written back so later loads
			// find the key.
			if (SaveClass.Check ("EnergyTotal")) {
					energyTotal = SaveClass.GetFloat ("EnergyTotal");
					} else {
							SaveClass.SetFloat ("EnergyTotal", 3.0f);
							energyTotal = 3.0f;
							}

			bigFlowerCount = SaveClass.GetInt ("bigFlowerCount");
			bigFlowerTotal = SaveClass.GetInt ("bigFlowerTotal");
			energyActual = SaveClass.GetFloat ("EnergyActual");
			doorKeys = SaveClass.GetInt ("DoorKeys");
			mysteryObjects = SaveClass.GetInt ("MysteryObjects");
			subQuestObj = SaveClass.GetInt ("SubQuestObj");
			subQuestTriggerOpened = SaveClass.GetInt ("subQuestTriggerOpened");
			levelToLoad = SaveClass.GetString ("Level");
			spawnPoint = SaveClass.GetInt ("SpawnPoint");
			qualitySettings = SaveClass.GetInt ("Quality");
			zoneDiscovered = SaveClass.GetInt ("ZoneDiscovered");
			// This must run after DoorKeys is loaded, because it compares that count with the
			// saved cube and door flags and may raise it.
			CheckKeys ();
			
			// A value of 1 grants every primary power and 0 restores only the earned ones; any
			// other value leaves the power flags as they already were in memory.
			if (SaveClass.GetInt ("DebugAllPowers") == 1) {
					ActivateAllPower ();
					} else if (SaveClass.GetInt ("DebugAllPowers") == 0) {
							OnlyActualPower ();
							}

			// This overrides the EnergyActual read above. After a death or a close, the player
			// resumes at half the maximum: an energyTotal of 3 gives 1.5. Clearing the flag makes
			// this happen only once.
			if (SaveClass.GetInt ("ReloadFromDead") == 1) {
				energyActual = energyTotal / 2;
				SaveClass.SetInt ("ReloadFromDead", 0);
					}
			}
	
	/// <summary>
	/// Saves progress plus the destination level and spawn under the keys StartLevel reads, then
	/// loads the Loader scene asynchronously. A request for Loader itself does nothing, and so does
	/// any call while alive is false.
	/// </summary>
	public static  void LoadLevel (string level, int spawn) {
				if (level == "Loader") {
						return;
						}
				
				if (alive) {
						SaveParameters ();
						SaveClass.SetString ("Level", level);
						SaveClass.SetInt ("SpawnPoint", spawn);
						// The flag is cleared so that an ordinary level change keeps the current
						// energy instead of halving it in StartLevel.
						SaveClass.SetInt ("ReloadFromDead", 0);
						SaveClass.SetInt ("Continue", 1);
						SaveClass.SetFloat ("playTime", playTime);
						LanleLia.LanleLiaManager.saveManagerInstance.Save ();
						Application.LoadLevelAsync ("Loader");
						}
				}
			
	
	/// <summary>
	/// Only sets values, under the same keys StartLevel reads; callers follow it with the manager's
	/// Save.
	/// </summary>
	public static  void SaveParameters () {
			SaveClass.SetInt ("bigFlowerCount", bigFlowerCount);
			SaveClass.SetInt ("bigFlowerTotal", bigFlowerTotal);
			SaveClass.SetFloat ("EnergyActual", energyActual);
			SaveClass.SetFloat ("EnergyTotal", energyTotal);
			SaveClass.SetInt ("DoorKeys", doorKeys);
			SaveClass.SetInt ("MysteryObjects", mysteryObjects);
			SaveClass.SetInt ("SubQuestObj", subQuestObj);
			SaveClass.SetInt ("subQuestTriggerOpened", subQuestTriggerOpened);
			SaveClass.SetFloat ("playTime", playTime);
			SaveClass.SetInt ("ZoneDiscovered", zoneDiscovered);
			}
	
	
	/// <summary>
	/// Stores progress and marks the next StartLevel to halve energy, without changing scene.
	/// OnDeadReload does the same and then loads Loader synchronously.
	/// </summary>
	public static  void OnDeadNoReload () {
			SaveParameters ();
			SaveClass.SetInt ("ReloadFromDead", 1);
			LanleLia.LanleLiaManager.saveManagerInstance.Save ();
			}
	public static  void OnDeadReload () {
			SaveParameters ();
			SaveClass.SetInt ("ReloadFromDead", 1);
			LanleLia.LanleLiaManager.saveManagerInstance.Save ();
			Application.LoadLevel ("Loader");
			}
	
	/// <summary>
	/// Skipped inside the Windows and macOS editors. Only ReloadFromDead and playTime are written
	/// here, not the rest of the progress.
	/// </summary>
	public static  void OnGameClosed () {
			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) {
					SaveClass.SetInt ("ReloadFromDead", 1);
					SaveClass.SetFloat ("playTime", playTime);
					LanleLia.LanleLiaManager.saveManagerInstance.Save ();
					}
			}
	
	public static  void OnGamePaused () {
			SaveClass.SetFloat ("playTime", playTime);
			}


	//POWERS
	public static  void ActivateAllPower () {
			// Sets the six primary powers in memory and records DebugAllPowers = 1, so every later
			// StartLevel repeats this. Secondary powers are left untouched.
			shield = true;
			bomb = true;
			staticShield = true;
			turbo = true;
			blink = true;
			disguise = true;
			SaveClass.SetInt ("DebugAllPowers", 1);
			}

	public static  void ActivateSecondaryPower () {
			multiBomb = true;
			superShield = true;
			miniTurbo = true;
			coolDown = true;
			}

	 /// <summary>
	 /// Clears eleven power flags, then re-enables each one whose saved key equals 1, so the result
	 /// follows storage rather than memory. A saved Bomb also sets bombTotal to 1; without one,
	 /// bombTotal keeps its old value. Writing 0 ends the all-powers mode.
	 /// </summary>
	 public static  void OnlyActualPower () {
			shield = false;
			bomb = false;
			multiBomb = false;
			staticShield = false;
			superShield = false;
			turbo = false;
			blink = false;
			disguise = false;
			miniTurbo = false;
			coolDown = false;
			superCharged = false;

			if (SaveClass.GetInt ("Shield") == 1) {
					shield = true;
					}
			if (SaveClass.GetInt ("Bomb") == 1) {
					bomb = true;
					bombTotal = 1;
					}
			if (SaveClass.GetInt ("StaticShield") == 1) {
					staticShield = true;
					}
			if (SaveClass.GetInt ("Turbo") == 1) {
					turbo = true;
					}
			if (SaveClass.GetInt ("Blink") == 1) {
					blink = true;
					}
			if (SaveClass.GetInt ("Disguise") == 1) {
					disguise = true;
					}
			if (SaveClass.GetInt ("MiniTurbo") == 1) {
					miniTurbo = true;
					}
			if (SaveClass.GetInt ("SuperShield") == 1) {
					superShield = true;
					}
			if (SaveClass.GetInt ("MultiBomb") == 1) {
					multiBomb = true;
					}
			if (SaveClass.GetInt ("CoolDown") == 1) {
					coolDown = true;
					}
			if (SaveClass.GetInt ("SuperCharge") == 1) {
					superCharged = true;
					}
			SaveClass.SetInt ("DebugAllPowers", 0);
			}
	
	/// <summary>
	/// Turns on the power whose name matches val, in memory only; an unknown name changes nothing.
	/// Unlike OnlyActualPower, Bomb here leaves bombTotal alone.
	/// </summary>
	public static  void SetPowerUp (string val) {
			if (val == "Shield") {
					shield = true;
					}
			if (val == "Bomb") {
					bomb = true;
					}
			if (val == "Turbo") {
					turbo = true;
					}
			if (val == "Blink") {
					blink = true;
					}
			if (val == "Disguise") {
					disguise = true;
					}
			if (val == "MiniTurbo") {
					miniTurbo = true;
					}
			if (val == "SuperShield") {
					superShield = true;
					}
			if (val == "MultiBomb") {
					multiBomb = true;
					}
			if (val == "CoolDown") {
					coolDown = true;
					}
			if (val == "SuperCharge") {
					superCharged = true;
					}
				}


	public static  void EnablePlayerControl (bool val) {
				if (val) {
					controlDisabled = false;
					} else {
					controlDisabled = true;
					}
				}

	
	//TELEPORT
	public static  void InitialiseTeleportSystem () {
				teleportNames = new string[6];
				teleportSpawn = new int[6];
				
				teleportNames[0] = "1_Teleport";
				teleportNames[1] = "2_Teleport";
				teleportNames[2] = "3_Teleport";
				teleportNames[3] = "4_1";
				teleportNames[4] = "4_2";
				teleportNames[5] = "SECRET";

				teleportSpawn[0] = 3;
				teleportSpawn[1] = 4;
				teleportSpawn[2] = 3;
				teleportSpawn[3] = 4;
				teleportSpawn[4] = 1;
				teleportSpawn[5] = 1;
				}
	
	/// <summary>
	/// Maps a teleport code to a level and spawn point: 10 goes to FinalFight, 0 to the secret
	/// island, and 3, 4, 5 and -1 to fixed levels. Codes 1 and 2 also need their destination's
	/// visited flag. For example, code 1 before 3_Teleport has been visited falls to the last
	/// branch and loads 1_Teleport at spawn 3, as any unlisted code does.
	/// </summary>
	public static  void Teleport (int val) {
			if (val == 10) {//secret triger
					teleportUsedInSequence = 0;
					LoadLevel ("FinalFight", 1);
					}  else if (val == 3) {
							LoadLevel ("4_2", 1);
							} else if (val == 4) {
									LoadLevel ("4_1", 4);
									} else if (val == 5) {
											LoadLevel ("1_Teleport", 3);
											} else if (val == -1) {
													LoadLevel ("2_Teleport", 4);
													} else if (val == 0) {
															LoadSecretIsland ();
															} else if (val == 1 && SaveClass.GetInt ("3_Teleportvisited") == 1) {
																		LoadLevel ("3_Teleport", 3);										
																	} else if (val == 2 && SaveClass.GetInt ("4_1visited") == 1) {
																				LoadLevel ("4_1", 5);
																				} else {
																						LoadLevel ("1_Teleport", 3);
																						}
					}
	
	public static  void LoadSecretIsland () {
				teleportUsedInSequence = 0;
				if (isNight) {
						LoadLevel ("SECRETnight", 1);
						} else {
								LoadLevel ("SECRET", 1);
								}
				}
	
	
	//UTILITIES
	
	public static  string FormatTimer () {
			// Turns seconds into m:ss. A playTime of 125.7 gives minutes 2 and seconds floor(5.7)
			// = 5, shown as 2:05. Minutes are neither padded nor capped, so 3700 seconds shows as
			// 61:40.
			int minutes = Mathf.FloorToInt(playTime / 60);
			int seconds = Mathf.FloorToInt(playTime - minutes * 60);
			string formattedTime = string.Format ("{0:0}:{1:00}", minutes, seconds);
			return formattedTime;
			}
	
	public static float FindCameraAspect () {
			// Multiplying by 1.0f first makes the division floating point, so 1920 by 1080 gives
			// about 1.78 instead of 1.
			return 1.0f * Screen.width / Screen.height * 1.0f;
			}

	public static double GetGamePercentage () {
			// Rounds to two decimals: 42.3456 becomes 4234.56, rounds to 4235, and divides back to
			// 42.35.
			return System.Math.Round (gamePercentage * 100.00f) / 100.00f;
			}

	/// <summary>
	/// Adds p and caps the total at 100 with no lower bound, then stores it and reports it
	/// truncated to an int, so 99.7 is sent as 99.
	/// </summary>
	public static  void AddGamePercentage (float p) {
			gamePercentage += p;
			if (gamePercentage > 100) {
					gamePercentage = 100;
					}

		SaveClass.SetFloat("GamePercentage", gamePercentage);
		LanleLia.LanleLiaManager.statsManagerInstance.SendGameProgress((int)gamePercentage);
		}

	public static  void SetGamePercentage (float p) {
			gamePercentage = p;
			if (gamePercentage > 100) {
					gamePercentage = 100;
					}
		SaveClass.SetFloat("GamePercentage", gamePercentage);
		LanleLia.LanleLiaManager.statsManagerInstance.SendGameProgress((int)gamePercentage);
		}


	public static  void SaveZoneDiscovered () {
			SaveClass.SetInt ("ZoneDiscovered", zoneDiscovered);
			}
	
	/// <summary>
	/// Counts collected power cubes and opened key doors from seven saved flags each. While cubes
	/// minus doors exceeds doorKeys, one key is added and the method calls itself. For keys 5,
	/// doors 2 and doorKeys 1, it raises doorKeys to 2, then 3, stops, and each level of the
	/// recursion then saves 3. It only ever raises doorKeys.
	/// </summary>
	public static  void CheckKeys () {
			int keys = 0;
			int doors = 0;

			if (SaveClass.GetInt ("1_2PowerCube") == 1) {
					keys ++;
					}
			if (SaveClass.GetInt ("1_4PowerCube") == 1) {
					keys ++;
					}
			if (SaveClass.GetInt ("1_6bossPowerCube") == 1) {
					keys ++;
					}
			if (SaveClass.GetInt ("2_3PowerCube") == 1) {
					keys ++;
					}
			if (SaveClass.GetInt ("2_5PowerCube") == 1) {
					keys ++;
					}
			if (SaveClass.GetInt ("2_6bossPowerCube") == 1) {
					keys ++;
					}
			if (SaveClass.GetInt ("3_1PowerCube") == 1) {
					keys ++;
					}
			
			LanleLia.Utility.OnScreenLog.Add ("Keys found " + keys);
			
			if (SaveClass.GetInt ("1_2KeyDoor") == 1) {
					doors ++;
					}
			if (SaveClass.GetInt ("1_3KeyDoor") == 1) {
					doors ++;
					}
			if (SaveClass.GetInt ("1_5KeyDoor") == 1) {
					doors ++;
					}
			if (SaveClass.GetInt ("2_3KeyDoor") == 1) {
					doors ++;
					}
			if (SaveClass.GetInt ("2_3KeyDoor2") == 1) {
					doors ++;
					}
			if (SaveClass.GetInt ("3_1KeyDoor") == 1) {
					doors ++;
					}
			if (SaveClass.GetInt ("3_1KeyDoor2") == 1) {
					doors ++;
					}

			LanleLia.Utility.OnScreenLog.Add ("Doors open " + doors);
			

			if (keys - doors > doorKeys) {
					LanleLia.Utility.OnScreenLog.Add ("Correction made " + doorKeys);
					doorKeys ++;
					CheckKeys ();	
						SaveClass.SetInt ("DoorKeys", doorKeys);
					}
			}
	}
