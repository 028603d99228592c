/*
 * When a collider tagged playercar enters the water, this asks the checkpoint handler on the car's
 * parent to handle the water collision.
 */
using UnityEngine;

public class water_trigger : MonoBehaviour
{
		
	
	void OnTriggerEnter (Collider other)
	{
        if (other.tag == "playercar")
        {
            checkpoint_handle cpoint = (checkpoint_handle)other.transform.parent.gameObject.GetComponent(typeof(checkpoint_handle));
            cpoint.water_collision();
        }
	}
}
