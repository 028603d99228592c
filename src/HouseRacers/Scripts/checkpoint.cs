/*
 * Trigger volume that passes its checkpoint number, with the position and rotation of any
 * "playercar" collider, to the checkpoint_handle on that collider's parent.
 */
using UnityEngine;

public class checkpoint : MonoBehaviour
{
	public int checkpoint_number = 0;
	
	private void Awake ()
	{
		tag = "checkpoint";
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "playercar")
		{
			checkpoint_handle h = (checkpoint_handle)other.transform.parent.gameObject.GetComponent(typeof(checkpoint_handle));
			h.Checkpoint (checkpoint_number,other.transform.position,other.transform.rotation);
			
		}
	}
}
