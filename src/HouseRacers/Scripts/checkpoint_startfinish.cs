/*
 * Start/finish trigger that calls StartFinishCheck on the checkpoint_handle of a "playercar"
 * collider's parent, passing the car's position and rotation.
 */
using UnityEngine;

public class checkpoint_startfinish : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "playercar")
		{
			checkpoint_handle h = (checkpoint_handle)other.transform.parent.gameObject.GetComponent(typeof(checkpoint_handle));
			
			h.StartFinishCheck(other.transform.position,other.transform.rotation);
		
		}
	}
}
