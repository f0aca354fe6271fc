/*
 * Plays the one giant-hit particle system, first moved to the given position.
 */
using UnityEngine;

public class Particles_Manager : MonoBehaviour {

	[Header("PARTICLES")]
	public ParticleSystem giantParticle;

	public void PlayGiantParticle (Vector3 pos) {
		giantParticle.transform.position = pos;
		giantParticle.Play();
	}
}
