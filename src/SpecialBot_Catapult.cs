using UnityEngine;

public class SpecialBot_Catapult : MonoBehaviour {

	public Animator animator;
	public Collider collider;

	// called by the frame of the attack animation that releases the shot
	public void AnimationEvent_Release () {
		GetComponentInParent<PlayerMovement>().AttackRanged(false);
	}
}
