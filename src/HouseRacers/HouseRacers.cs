/*
 * Global static settings shared across scenes: car and level name tables, the player's chosen car
 * and level, player name, AI opponent count and lap count.
 */
using UnityEngine;


public class HouseRacers
{
	public static  int version = 103;
	public static int networkport = 55513;

	/// <summary>
	/// Entry 0 is "none", so real cars start at index 1, which is the default pick.
	/// </summary>
	public static string[] carnames = {"none","car1","car2","car3","car4", "car5", "car6"};
	public static int playerselectedcar = 1;

	public static string[] HouseRacersLevelsNames = {"none","Pool","Garden","Attic","Living Room", "Hills", "Valley"};
	public static HouseRacersLevels playerselectedlevel = HouseRacersLevels.LivingRoom;

	public static string playername = "player";

	public static int numAIoponents = 5;
	
	public static int numLaps = 2;

}
