using UnityEngine;

public class WeaponRanged : MonoBehaviour {

	[HideInInspector]
	public float damage;
	// the ranged horseman keeps at least this far from its target
	public float minDist = 10f;

	public void Attack (float dist, Vector3 targetPos, bool isPlayer) {
	}

	public void StraightAttack (float dist, bool isPlayer) {
	}
}
