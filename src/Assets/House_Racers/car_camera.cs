/*
 * Chases the static target from behind at a fixed distance, easing the camera's yaw and height
 * toward the target's each frame and then looking at it.
 */
using UnityEngine;

// Car camera 
public class car_camera : MonoBehaviour 
{
	public float distance = 10.0f;
	public float height = 2.5f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 1.5f;
	
	public static Transform target = null;
	
	public void LateUpdate ()
	{
		if (target == null) 
		{
			return;
		}
		
		// The 90° offset lines the camera up behind a car whose forward axis is local +x.
		float wantedRotationAngle = target.eulerAngles.y + 90.0f;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Each frame closes a fraction damping * deltaTime of the gap, e.g. 1.5 / 60 = 0.025 at 60
		// fps.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
		transform.LookAt (target);
	}
}
