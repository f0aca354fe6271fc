/*
 * Plays battle sounds at world positions: each public method hands one AudioSource field to
 * PlayAudio, which moves that source to the given position and then plays it, so one source serves
 * every caller of its sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioBattleManager : MonoBehaviour {

	[Header("AUDIO")]
	public AudioSource audio_FireArrow;
	public AudioSource audio_FirePistol;
	public AudioSource audio_FireMusket;
	public AudioSource audio_FireCannon;
	public AudioSource audio_FireCatapult;
	public AudioSource audio_FireBallista;
	public AudioSource audio_FireMage;
	public AudioSource audio_GiantHit;
	public AudioSource audio_Battle;

	// the fire sounds of the dragons of the scene, added by each dragon in its Awake
	[HideInInspector]
	public List<AudioSource> audio_FireDragon = new List<AudioSource>();

	public void PlayAudio_FireArrow (Vector3 pos) {
		PlayAudio(audio_FireArrow, pos);
	}

	public void PlayAudio_FirePistol (Vector3 pos) {
		PlayAudio(audio_FirePistol, pos);
	}

	public void PlayAudio_FireMusket (Vector3 pos) {
		PlayAudio(audio_FireMusket, pos);
	}

	public void PlayAudio_FireCannon (Vector3 pos) {
		PlayAudio(audio_FireCannon, pos);
	}

	public void PlayAudio_FireCatapult (Vector3 pos) {
		PlayAudio(audio_FireCatapult, pos);
	}

	public void PlayAudio_FireBallista (Vector3 pos) {
		PlayAudio(audio_FireBallista, pos);
	}

	public void PlayAudio_FireMage (Vector3 pos) {
		PlayAudio(audio_FireMage, pos);
	}

	public void PlayAudio_GiantHit (Vector3 pos) {
		PlayAudio(audio_GiantHit, pos);
	}

	public void PlayAudio_Battle (Vector3 pos) {
		PlayAudio(audio_Battle, pos);
	}

	private void PlayAudio (AudioSource audioSource, Vector3 pos) {
		// Moved before Play so the sound starts at pos; Unity's Play restarts a source that is
		// already playing, now from the new place.
		audioSource.transform.position = pos;
		audioSource.Play();
	}
}
