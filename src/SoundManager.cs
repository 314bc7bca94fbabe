/*
 * Creates a fresh GameObject with an AudioSource and a PlaySoundScript for every sound request,
 * and returns that script so callers can stop or retune it. Sound effects and voices use clips
 * that must already be in sSEList, scaled by the SysManager volume settings. Music is loaded by
 * name from the Resources Sound folder at half the BGM setting. A zero volume, or a clip that
 * cannot be found, yields null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager
{
	public const float BGM_VOLUME_DEF = 0.5f;

	/// <summary>
	/// Keyed by the same name passed to CallSe; CallSe only reads it, so a clip must be added
	/// before its first call.
	/// </summary>
	public static Dictionary<string, AudioClip> sSEList = new Dictionary<string, AudioClip>();

	/// <summary>
	/// Sets up but does not start playback; each wrapper picks PlayOneShot, PlayLoop or the reverb
	/// variant after a non-null result.
	/// </summary>
	public static PlaySoundScript CallSe(string wavfile, float volume, bool loop)
	{
		if(volume == 0.0f) return null;
		
		GameObject gameObj = new GameObject(wavfile);
		AudioSource audioSource = gameObj.AddComponent<AudioSource>();

		AudioClip clip;
		// A missing key leaves clip null, which the check below turns into a logged error and a
		// destroyed object.
		sSEList.TryGetValue(wavfile, out clip);
		audioSource.clip = clip;
		if( audioSource.clip==null )
		{
			Debug.LogError("SoundManager.cs : Not PreLoad "+wavfile);
			Object.Destroy(gameObj);
			return null;
		}
		
		audioSource.volume = volume;
		audioSource.loop = loop;
		PlaySoundScript newPlayer = gameObj.AddComponent<PlaySoundScript>();
		return newPlayer;
	}

	public static void CallSe(string wavfile)
	{
		PlaySoundScript playSound = CallSe(wavfile, SysManager.sVolumeSE, false);
		if(playSound != null) playSound.PlayOneShot();
	}

	public static PlaySoundScript CallSeLoop(string wavfile)
	{
		PlaySoundScript playSound = CallSe(wavfile, SysManager.sVolumeSE, true);
		if(playSound != null) playSound.PlayLoop();
		return playSound;
	}

	public static void CallSeReverb(string wavfile)
	{
		PlaySoundScript playSound = CallSe(wavfile, SysManager.sVolumeSE, false);
		if(playSound != null)
		{
			// The filter is added before PlayOneShotReverb, whose wait of three clip lengths gives
			// the reverb tail time to sound.
			AudioReverbFilter reverb = playSound.gameObject.AddComponent<AudioReverbFilter>();
			reverb.reverbPreset = AudioReverbPreset.Drugged;
			playSound.PlayOneShotReverb();
		}
	}

	/// <summary>
	/// The volume is a factor on the SE setting: 0.5 with sVolumeSE 0.8 gives 0.4.
	/// </summary>
	public static void CallSe(string wavfile, float volume)
	{
		PlaySoundScript playSound = CallSe(wavfile, volume * SysManager.sVolumeSE, false);
		if(playSound != null) playSound.PlayOneShot();
	}

    public static void CallSePitch( string wavfile, float pitch )
    {
        PlaySoundScript playSound = CallSe( wavfile, SysManager.sVolumeSE, false );
        if( playSound != null ){
       		playSound.PitchChange( pitch );
        	playSound.PlayOneShot();
        }
    }

	public static void CallVoice(string wavfile)
	{
		PlaySoundScript playSound = CallSe(wavfile, SysManager.sVolumeVoice, false);
		if(playSound != null) playSound.PlayOneShot();
	}

	public static void CallVoiceReverb(string wavfile)
	{
		PlaySoundScript playSound = CallSe(wavfile, SysManager.sVolumeVoice, false);
		if(playSound != null)
		{
			AudioReverbFilter reverb = playSound.gameObject.AddComponent<AudioReverbFilter>();
			reverb.reverbPreset = AudioReverbPreset.Drugged;
			playSound.PlayOneShotReverb();
		}
	}

	public static PlaySoundScript CallBgm(string wavfile)
	{
		if(SysManager.sVolumeBGM == 0.0f) return null;
		
		GameObject gameObj = new GameObject(wavfile);
		AudioSource audioSource = gameObj.AddComponent<AudioSource>();
		audioSource.clip = (AudioClip)Resources.Load( "Sound/"+wavfile, (typeof(AudioClip)) );
		// Half the BGM setting: sVolumeBGM 0.8 gives a source volume of 0.4.
		audioSource.volume = 0.5f * SysManager.sVolumeBGM;
		audioSource.loop = true;
		
		if(audioSource.clip == null) {
			Debug.LogError("SoundManager.cs : No File Sound/" + wavfile + "!!");
			Object.Destroy(gameObj);
			return null;
		}
		
		PlaySoundScript newPlayer = gameObj.AddComponent<PlaySoundScript>();
		newPlayer.PlayLoop();	//	再生
		return newPlayer;
	}

	/// <summary>
	/// Same as CallBgm but with looping chosen by the caller; with loop false, the object stays
	/// after the clip ends until PlayStop fades it.
	/// </summary>
	public static PlaySoundScript CallBgmLoop(string wavfile, bool loop)
	{
		if(SysManager.sVolumeBGM == 0.0f) return null;
		
		GameObject gameObj = new GameObject(wavfile);
		AudioSource audioSource = gameObj.AddComponent<AudioSource>();
		audioSource.clip = (AudioClip)Resources.Load( "Sound/"+wavfile, (typeof(AudioClip)) );
		audioSource.volume = 0.5f * SysManager.sVolumeBGM;
		audioSource.loop = loop;
		
		if(audioSource.clip == null) {
			Debug.LogError("SoundManager.cs : No File Sound/" + wavfile + "!!");
			Object.Destroy(gameObj);
			return null;
		}
		
		PlaySoundScript newPlayer = gameObj.AddComponent<PlaySoundScript>();
		newPlayer.PlayLoop();	//	再生
		return newPlayer;
	}
	
	/// <summary>
	/// Puts the intro and main clips on two AudioSources of one object; the intro plays once, and
	/// the looping main track is scheduled to begin as the intro ends.
	/// </summary>
	public static PlaySoundScript CallBgmIntro(string waveintro, string wavemain)
	{
		if(SysManager.sVolumeBGM == 0.0f) return null;
		
		GameObject gameObj = new GameObject(wavemain);
		AudioSource audio1 = gameObj.AddComponent<AudioSource>();
		audio1.clip = (AudioClip)Resources.Load( "Sound/"+waveintro, (typeof(AudioClip)) );

		audio1.volume = 0.5f * SysManager.sVolumeBGM;

		if(audio1.clip == null) {
			Debug.LogError("SoundManager.cs : No File Sound/" + waveintro + "!!");
			Object.Destroy(gameObj);
			return null;
		}

		AudioSource audio2 = gameObj.AddComponent<AudioSource>();
		audio2.clip = (AudioClip)Resources.Load( "Sound/"+wavemain, (typeof(AudioClip)) );
		audio2.volume = 0.5f * SysManager.sVolumeBGM;
		audio2.loop = true;

		// Destroying the object here also discards the intro source, which has already been
		// loaded.
		if(audio2.clip == null) {
			Debug.LogError("SoundManager.cs : No File Sound/" + wavemain + "!!");
			Object.Destroy(gameObj);
			return null;
		}

		PlaySoundScript newPlayer = gameObj.AddComponent<PlaySoundScript>();
		audio1.Play();
		// The delay in seconds divides the intro's samples by its sample rate. An intro of 88200
		// samples at 44100 Hz starts the main track after 2.0 s.
		audio2.PlayDelayed(audio1.clip.samples / (float)audio1.clip.frequency);

		return newPlayer;
	}
}
