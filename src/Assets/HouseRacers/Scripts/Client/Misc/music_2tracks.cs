/*
 * Plays an intro clip once, then switches to looping the main clip.
 */
using UnityEngine;

public class music_2tracks : MonoBehaviour
{

	public AudioClip intromusic;
	public AudioClip loopmusic;
	public GameObject parent;

	
	void Start ()
	{
		parent.AddComponent (typeof(AudioSource));
		audio.clip = intromusic;
		audio.loop = false;
		audio.Play ();
	}
	
	void Update ()
	{
		// This fires only once, because after the switch the clip is no longer the intro.
		if (!audio.isPlaying && audio.clip == intromusic) {
			audio.clip = loopmusic;
			audio.loop = true;
			audio.Play ();
		}
	}
	
}
