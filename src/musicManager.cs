/*
 * Music player that survives scene loads and chooses music by scene: looping tracks in menu and
 * shop, and playback stopped on loading game, tutorial, boss and experience. startBossSong loops
 * the boss track. startNewGameSong plays random game songs one after another, timed by a counter
 * in unscaled time that keeps running when the time scale is zero. Volume follows musicOption,
 * where 0 means on, and fadeMusic lowers the volume to zero.
 */
using System;
using UnityEngine;
[Serializable]
public partial class musicManager : MonoBehaviour
{
	public AudioClip menuSong;
	public AudioClip bossSong;
	public AudioClip shopSong;
	public AudioClip[] gameSongs;
	private AudioSource audioSrc;
	float songLength=0;
	int lastSong=0;
	float counter=0;
	bool usingGameSongs=false;
	bool forceStop=false;
	bool fadingMusic=false;
	public  void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		updateMusic();
		// updateMusic fetches the AudioSource itself, so it works even though audioSrc is only set
		// here.
		audioSrc = this.GetComponent<AudioSource>();
	}
	
	public  void OnLevelWasLoaded(int level)
	{
		if(Application.loadedLevelName == "game" || Application.loadedLevelName == "tutorial")
		{
			forceStop=false;
			audioSrc.Stop();
		}
		if(Application.loadedLevelName == "menu")
		{
			forceStop=false;
			songOnLoop(menuSong);
		}
		if(Application.loadedLevelName == "shop")
		{
			forceStop=false;
			songOnLoop(shopSong);
		}
		if(Application.loadedLevelName == "boss")
		{
			forceStop=false;
			audioSrc.Stop();
		}
		if(Application.loadedLevelName == "experience")
		{
			// In the experience scene, forceStop stops Update from starting the next game song;
			// the counter just restarts.
			forceStop=true;
			audioSrc.Stop();
		}
		// A scene load cancels any fade in progress and resets the volume from musicOption.
		fadingMusic=false;
		updateMusic();
	}
	
	public  void Update()
	{
		if(usingGameSongs)
		{
			counter+=Time.unscaledDeltaTime;
			if(counter>=songLength)
			{
				if(!forceStop)
				{
					startNewGameSong();
				}else
				{
					counter = 0;
				}
			}
		}
		
		if(fadingMusic)
		{
			// At 1.1 per second, a volume of 1 reaches zero in about 0.9 seconds.
			audioSrc.volume-=Time.unscaledDeltaTime*1.1f;
			if(audioSrc.volume<=0)
			{
				fadingMusic=false;
			}
		}
	}
	
	public  void songOnLoop(AudioClip clip)
	{
		audioSrc.Stop();
		audioSrc.clip = null;
		usingGameSongs=false;
		audioSrc.clip = clip;
		audioSrc.loop = true;
		audioSrc.Play();
	}
	
	public  void startNewGameSong()
	{
		audioSrc.Stop();
		audioSrc.clip = null;
		usingGameSongs=true;
		audioSrc.loop = false;
		int randSong = getRandSong();
		// Retries by recursion until the pick differs from the last song; a single game song
		// plays again.
		if(randSong==lastSong && gameSongs.Length > 1)
		{
			startNewGameSong();
		}else
		{
			lastSong = randSong;
			audioSrc.PlayOneShot(gameSongs[randSong]);
			// The three extra seconds leave a gap: a 120-second clip is followed by the next song
			// after 123 seconds.
			songLength=gameSongs[randSong].length+3;
			counter=0;
			audioSrc.Play();
		}
	}
	
	public  void startBossSong()
	{
		songOnLoop(bossSong);
	}
	
	public  int getRandSong()
	{
		return UnityEngine.Random.Range(0,gameSongs.Length);
	}
	
	public  void updateMusic()
	{
		// A value of 0, which is also the default when the key is absent, means music is on.
		int music = PlayerPrefs.GetInt("musicOption");
		if(music==0)
		{
			this.GetComponent<AudioSource>().volume = 1;
		}else
		{
			this.GetComponent<AudioSource>().volume = 0;
		}
	}
	
	public  void fadeMusic()
	{
		Debug.Log("Received fade music!");
		fadingMusic=true;
	}
	
	public  void toggleMute(bool mute)
	{
		if(mute)
		{
			this.GetComponent<AudioSource>().volume = 0;
		}else
		{
			updateMusic();
		}
	}
}
