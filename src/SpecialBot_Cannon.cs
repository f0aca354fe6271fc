/*
 * Holds the cannon's animator and body collider; no behaviour of its own.
 */
using UnityEngine;

public class SpecialBot_Cannon : MonoBehaviour {

	public Animator animator;
	public Collider collider;
}
