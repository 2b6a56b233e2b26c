/*
 * Plays the sound for the horse's current state: each frame it assigns the clip for horseState to
 * the AudioSource and calls Play only when the source is not already playing.
 */
using UnityEngine;

public class BBsoundController : MonoBehaviour {
    /// <summary>
    /// 0 standing, 1 walk, 2 gallop, 3 jump, per the branches below; other values leave the
    /// AudioSource untouched.
    /// </summary>
    public int horseState				    = 0;
	public 	AudioClip 				ClipFermo				= null;
	public 	AudioClip 				ClipWalk				= null;
	public 	AudioClip 				ClipGallop				= null;
	public 	AudioClip 				ClipJump				= null;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	    soundController();	
	}
	
	void soundController()
	{
		//fermo, walk, gallop, jump
		
		//fermo
		if(horseState == 0)
		{
		   	GetComponent<AudioSource>().clip = ClipFermo;
				
				if(GetComponent<AudioSource>().isPlaying) return;
				
				GetComponent<AudioSource>().Play();
		}
		
		//walk
		else if(horseState == 1)
		{
		   	GetComponent<AudioSource>().clip = ClipWalk;
				
				if(GetComponent<AudioSource>().isPlaying) return;
				
				GetComponent<AudioSource>().Play();
		}
		
		//gallop
		else if(horseState == 2)
		{
		   	GetComponent<AudioSource>().clip = ClipGallop;
				
				if(GetComponent<AudioSource>().isPlaying) return;
				
				GetComponent<AudioSource>().Play();
		}
		
		//jump
		else if(horseState == 3)
		{
		   	GetComponent<AudioSource>().clip = ClipJump;
				
				if(GetComponent<AudioSource>().isPlaying) return;
				
				GetComponent<AudioSource>().Play();
		}
	}
	
}
