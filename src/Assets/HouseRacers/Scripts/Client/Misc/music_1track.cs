/*
 * Loops a single music clip without end, starting it once when the scene starts.
 */
using UnityEngine;

public class music_1track : MonoBehaviour
{

	public AudioClip loopmusic;
	public GameObject parent;
	
	void Start ()
	{		
		parent.AddComponent (typeof(AudioSource));
		audio.clip = loopmusic;
		audio.loop = true;
		audio.Play ();

		
	}
	

	
}
