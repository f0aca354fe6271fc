using UnityEngine;

public class SpecialBot_Catapult : MonoBehaviour {

	public Animator animator;
	public Collider collider;
}
