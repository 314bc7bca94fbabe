/*
 * Plays the AudioSource on its own object, then removes that object. One-shot calls wait for the
 * clip length (three times it for reverb) and then destroy it; PlayStop starts a fade that Update
 * runs until silence.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundScript : MonoBehaviour {
	
	private bool isFadeout = false;
	
	// Use this for initialization
	void Start () {

	}

	public void PlayOneShot()
	{
		StartCoroutine(PlaySound());
	}

	IEnumerator PlaySound()
	{
		this.audio.Play();
		//再生中は待機
		yield return new WaitForSeconds(audio.clip.length);
		Object.Destroy(this.gameObject);
	}

	public void PlayLoop()
	{
		this.audio.Play();
	}

	public void PlayStop()
	{
		isFadeout = true;
	}

    public void PitchChange( float pitch )
    {
    	this.audio.pitch = pitch;
    }

	//	リバーブ
	public void PlayOneShotReverb()
	{
		StartCoroutine( PlaySoundReverb() );
	}
	IEnumerator PlaySoundReverb()
	{
		this.audio.Play();
		//再生中は待機
		yield return new WaitForSeconds( audio.clip.length * 3.0f );
		Object.Destroy( this.gameObject );
	}

	// Update is called once per frame
	void Update () {
		if(isFadeout == true){
			// Volume falls by 0.1 each frame, so a volume of 0.5 reaches zero and the object is
			// destroyed after five frames.
			audio.volume -= 0.1f;
			if(audio.volume <= 0.0f){
				audio.Stop();
				Object.Destroy(this.gameObject);
			}
		}
	}
}
