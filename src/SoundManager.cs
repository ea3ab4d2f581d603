/*
 * Plays the game's sounds from two AudioSources added in Awake, one for one-shot effects and one
 * looping for music. Start picks the menu track in scene 0 and the player's track elsewhere.
 * Update starts or stops the music each frame to match the music option. Effects play only while
 * sound effects are on, and clips load from Resources under "sounds/" by SOUND name.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager i;

	private AudioSource fx;
	private AudioSource music;

	void Awake() {
		i = this;
		fx = gameObject.AddComponent<AudioSource>();
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
	}

	void Start() {
		if(Application.loadedLevel == 0) {
			music.clip = getClip(SOUND.bground_menu);
		} else {
			music.clip = GameSettings.i.getBackgroundMusic();
		}
	}

	// The music follows the option while it is switched in the menu.
	void Update() {
		if(GameSettings.i.getMusic() && !music.isPlaying) {
			music.Play();
		} else if(!GameSettings.i.getMusic() && music.isPlaying) {
			music.Stop();
		}
	}

	public void playFX(SOUND _sound) {
		if(GameSettings.i.getSoundFX()) {
			fx.PlayOneShot(getClip(_sound));
		}
	}

	AudioClip getClip(SOUND _sound) {
		return (AudioClip)Resources.Load("sounds/"+_sound.ToString(), typeof(AudioClip));
	}
}
