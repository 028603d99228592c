using UnityEngine;

public class markSection
{
	public Vector3 pos = Vector3.zero;
	public Vector3 normal = Vector3.zero;
	public Vector3 posl = Vector3.zero;
	public Vector3 posr = Vector3.zero;
	public float intensity = 0.0f;
	public int lastIndex = -1;
}

//####################################################################################################

public enum WheelPosition {
	Front = 0,
	Back = 1,
	All = 2
}
