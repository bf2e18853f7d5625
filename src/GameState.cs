/*
 * Static world, sub-world and level indices read across the game. SetMask reads the current*
 * values, and the unlocked* values start at -1.
 */
using UnityEngine;

public class GameState {

	//为了统计玩家不能进入新的大关卡时，玩家在哪个大关卡

	public static int enterWorld, enterSubWorld, enterLevel;

	//为了统计玩家每次通关时当前的关卡状态
	public static int currentWorld,currentSubWorld,currentLevel;

	public static int currentWorldTemp, currentSubWorldTemp, currentLevelTemp;

    public static string currentSubWorldName = "Subworld name";

    public static int unlockedWorld = -1, unlockedSubWorld = -1, unlockedLevel = -1;
    

}
