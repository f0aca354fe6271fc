using UnityEngine;

public class WeaponMelee : MonoBehaviour {

	[HideInInspector]
	public float damage;
	[HideInInspector]
	public bool isPlayer;
	[HideInInspector]
	public bool canAttack;

	public void Attack () {
	}

	public void AttackDPS () {
	}

	public void Reset () {
	}
}
