/*
 * Round-trips save data: a game started in slot 1 is written out, the in-memory map is wiped and
 * reloaded from the file, and copying and erasing a slot are checked against the other slots.
 */
using LanleLia;
using LanleLia.Save;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void J3_new_game_in_slot_1_is_saved_and_read_back_from_its_file()
	{
		World.Booted();
		SaveClass.StartGame(1);
		GameClass.energyActual = 2f;
		GameClass.SaveParameters();
		LanleLiaManager.saveManagerInstance.Save();

		// Emptying the map before Load means slot 1, its level and its energy can only come back
		// from the written file.
		SaveMap.DeleteAll();
		Assert.False(SaveClass.CheckStatusSlot(1));
		SaveManager.Load();
		Assert.True(SaveClass.CheckStatusSlot(1));
		Assert.False(SaveClass.CheckStatusSlot(2));
		Assert.Equal("1_0", SaveClass.GetString("Level"));
		Assert.Equal(2f, SaveClass.GetFloat("EnergyActual"));
		Assert.Equal(new[] { true, false, false }, SaveClass.CheckStatusSlots());
	}

	[Fact]
	public void Copying_and_erasing_a_slot_keep_the_other_slots()
	{
		World.Booted();
		SaveClass.StartGame(1);
		SaveClass.SetInt("DoorKeys", 3);
		SaveMap.InsertHashTableForSlot(2, SaveMap.GetHashTableForSlot(1));
		// The copy is read through the raw key Slot2_DoorKeys, although the value was set as
		// DoorKeys while slot 1 was active.
		Assert.Equal(3, SaveMap.GetInt("Slot2_DoorKeys"));
		SaveClass.DeleteSlot(1);
		Assert.False(SaveClass.CheckStatusSlot(1));
		Assert.True(SaveClass.CheckStatusSlot(2));
	}
}
