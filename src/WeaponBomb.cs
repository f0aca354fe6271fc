using UnityEngine;

public class WeaponBomb : MonoBehaviour {

	[HideInInspector]
	public float damage;
	[HideInInspector]
	public bool isPlayer;
	[HideInInspector]
	public bool exploded;

	public void Explode () {
	}

	public void Reset () {
	}
}
