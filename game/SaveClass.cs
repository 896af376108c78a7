/*
 * Static front end over the SaveMap key-value store that scopes most keys to a save slot. Every
 * getter and setter without "NoSlot" in its name prefixes the key with slotNumberName. StartGame,
 * StartDemo or CurrentSlotStart must run first to set that prefix. StartGame either loads a slot
 * that has been started into GameClass or writes new-game defaults into it. StartDemo wipes the
 * whole store and seeds slot 1 with the same defaults.
 */
using System;
using UnityEngine;

public static class SaveClass {
	
	[NonSerialized]
	public static int slotNumber;
	
	[NonSerialized]
	public static string slotNumberName;
	
	public static void StartGame(int slotNum){
		slotNumber = slotNum;
		
		// For slotNum 2 the prefix is "Slot2_", so the key "Level" is stored as "Slot2_Level".
		slotNumberName = "Slot"+slotNumber+"_";
		
		// A slot counts as started once its GameStarted flag is true, and only the new-game branch
		// sets that flag.
		if(CheckStatusSlot(slotNum)){
			
			GameClass.isNight = GetBool("isNight");
			GameClass.paguStage = GetInt("paguStage");
			GameClass.levelToLoad = GetString("Level");
			GameClass.spawnPoint = GetInt("SpawnPoint");
			// A save made in FinalFight or END resumes at level "4_2", spawn point 1.
			if (GetString("Level")=="FinalFight" || GetString("Level")=="END"){
				GameClass.levelToLoad = "4_2";
				GameClass.spawnPoint = 1;			
			}
		    GameClass.playTime = GetFloat("playTime");
			GameClass.SetGamePercentage(GetFloat("GamePercentage"));
			SetInt("ReloadFromDead",0);
			SetInt("Continue",0);
			
		}else{
			//New Game
			CreateLostForestSequence();
			SetBool("GameStarted",true);
			SetInt("DebugAllPowers",0);
			SetInt("NewStart",0);			
			SetFloat("playTime", 0);
			SetInt("Continue",0);		
			SetString("Level","1_0");
			SetInt("SpawnPoint",1);
			SetInt("bigFlowerCount",0);
			SetInt("bigFlowerTotal",0);
			SetFloat("EnergyActual",1.5f);
			SetFloat("EnergyTotal",3);
			SetInt("Shield",0);
			SetInt("Bomb",0);
			SetInt("ReloadFromDead",1);
			
			GameClass.playTime = 0;
			GameClass.levelToLoad = "1_0";
			GameClass.SetGamePercentage(0);
			GameClass.zoneDiscovered = 0;
			
		}
	}
	
	public static void StartDemo(){
		//New Game
		DeleteAll();
		slotNumber = 1;
		slotNumberName = "Slot"+slotNumber+"_";
		CreateLostForestSequence();
		GameClass.SetGamePercentage(0);
		SetBool("GameStarted",true);
		SetInt("DebugAllPowers",0);
		SetInt("NewStart",0);			
		SetFloat("playTime", 0);
		SetInt("Continue",0);		
		SetString("Level","1_0");
		SetInt("SpawnPoint",1);
		SetInt("bigFlowerCount",0);
		SetInt("bigFlowerTotal",0);
		SetFloat("EnergyActual",1.5f);
		SetFloat("EnergyTotal",3);
		SetInt("Shield",0);
		SetInt("Bomb",0);
		SetInt("ReloadFromDead",1);		
		GameClass.playTime = 0;
		GameClass.levelToLoad = "1_0";	
	}
	
	public static void CurrentSlotStart(){
		// GetInt adds the prefix that is in force before this call, so "CurrentSlot" is looked up
		// under the previous slot's prefix.
		slotNumber = GetInt("CurrentSlot");
		slotNumberName = "Slot"+slotNumber+"_";
	}
	
	public static bool Check(string val){
		return LanleLia.Save.SaveMap.HasKey(slotNumberName+val);
	}
	
	public static bool[] CheckStatusSlots(){
		// Index 0 to 2 holds the started flag of slots 1 to 3.
		bool[] checkStatus = new bool[3];
		for(int i = 1; i <= 3; i++){
			checkStatus[i-1]=CheckStatusSlot(i);
		}
		return checkStatus;
	}
	
	public static bool CheckStatusSlot(int slotNum){
		// The key is built from slotNum directly, so the check does not depend on the current
		// prefix.
		return LanleLia.Save.SaveMap.GetBool("Slot"+slotNum+"_GameStarted");
	}
	
	public static float GetGamePercentageForSlot(int slotNum){
		// The value is rounded to one decimal place: 45.67 becomes 456.7, then 457, then 45.7.
		return(Mathf.RoundToInt(LanleLia.Save.SaveMap.GetFloat("Slot"+slotNum+"_GamePercentage")*10) / 10.0f);
	}
		
	public static void SetInt(string name, int val){
		LanleLia.Save.SaveMap.SetInt(slotNumberName+name, val);
	}
	
	/// <summary>
	/// The NoSlot variants skip the prefix and read or write keys shared by all slots.
	/// </summary>
	public static void SetIntNoSlot(string name, int val){
		LanleLia.Save.SaveMap.SetInt(name, val);
	}
	
	public static void SetFloat(string name, float val){
		LanleLia.Save.SaveMap.SetFloat(slotNumberName+name, val);
	}
	
	public static void SetString(string name, string val){
		LanleLia.Save.SaveMap.SetString(slotNumberName+name, val);
	}
	
	public static void SetBool(string name, bool val){
		LanleLia.Save.SaveMap.SetBool(slotNumberName+name, val);
	}
	
	public static void SetLong(string name, long val){
		LanleLia.Save.SaveMap.SetLong(slotNumberName+name, val);
	}
		
	public static int GetInt(string val){
		return LanleLia.Save.SaveMap.GetInt(slotNumberName+val);
	}
	
	public static int GetIntNoSlot(string val){
		return LanleLia.Save.SaveMap.GetInt(val);
	}
	
	public static float GetFloat(string val){
		return LanleLia.Save.SaveMap.GetFloat(slotNumberName+val);
	}
	
	public static string GetString(string val){
		return LanleLia.Save.SaveMap.GetString(slotNumberName+val);
	}
	
	public static bool GetBool(string val){
		return LanleLia.Save.SaveMap.GetBool(slotNumberName+val);	
	}
	
	public static long GetLong(string val){
		return LanleLia.Save.SaveMap.GetLong(slotNumberName+val);	
	}
	
	public static void DeleteAll(){
		LanleLia.Save.SaveMap.DeleteAll();
	}
	
	public static void DeleteSlot(int slotNum){	
		LanleLia.Save.SaveMap.RemoveAllDataForSlot(slotNum+"");
	}
	
	public static void CreateLostForestSequence(){
		// Random.Range with int arguments excludes the maximum, so SignOne is 1 to 3, SignTwo to
		// SignFive are 0 to 3, and SignSix is always 3.
		SetInt("SignOne",UnityEngine.Random.Range(1,4));
		SetInt("SignTwo",UnityEngine.Random.Range(0,4));
		SetInt("SignThree",UnityEngine.Random.Range(0,4));
		SetInt("SignFour",UnityEngine.Random.Range(0,4));
		SetInt("SignFive",UnityEngine.Random.Range(0,4));
		SetInt("SignSix",3);
	}
}
