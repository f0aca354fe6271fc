using UnityEngine;

public class SpecialBot_Dragon : MonoBehaviour {

	public AudioSource fireAudio;
	public ParticleSystem particle;
	// the fire, grown along its z axis while the dragon breathes it
	public Transform weapon;
}
