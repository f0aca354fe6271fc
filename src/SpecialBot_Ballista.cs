using UnityEngine;

public class SpecialBot_Ballista : MonoBehaviour {

	public Animator animator;
	public Collider collider;
}
