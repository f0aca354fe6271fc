/*
 * Holds the mage's charge particle system; no behaviour of its own.
 */
using UnityEngine;

public class SpecialBot_Mage : MonoBehaviour {

	public ParticleSystem chargeParticle;
}
