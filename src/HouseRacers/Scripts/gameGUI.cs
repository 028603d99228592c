/*
 * Exposes a GUIStyle for assignment in the inspector and has no logic.
 */
using UnityEngine;

public class gamegui : MonoBehaviour
{
	
	public GUIStyle style1;
	
}
