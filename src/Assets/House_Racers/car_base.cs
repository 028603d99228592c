/*
 * A Unity component base holding one flag, raceison, which starts false.
 */
using UnityEngine;

public class car_base : MonoBehaviour 
{
	public bool raceison = false;
}
