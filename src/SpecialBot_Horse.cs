/*
 * Holds the horse's animator; it has no behaviour of its own.
 */
using UnityEngine;

public class SpecialBot_Horse : MonoBehaviour {

	public Animator animator;
}
