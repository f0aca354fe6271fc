using UnityEngine;

public class WeaponRanged : MonoBehaviour {

	[HideInInspector]
	public float damage;
	// the ranged horseman keeps at least this far from its target
	public float minDist = 10f;
	// how near to where the shot lands a bot is hit
	public float hitRadius = 1f;

	private PlayerMovement owner;
	private GameController gameController;

	private void Awake () {
		owner = GetComponentInParent<PlayerMovement>();
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	// the aimed shot lands at the target
	public void Attack (float dist, Vector3 targetPos, bool isPlayer) {
		Hit(targetPos, isPlayer);
	}

	// the straight shot lands dist ahead of the weapon
	public void StraightAttack (float dist, bool isPlayer) {
		Hit(transform.position + transform.forward * dist, isPlayer);
	}

	private void Hit (Vector3 pos, bool isPlayer) {
		BotInfo target = gameController.GetNearestTarget(pos, isPlayer, hitRadius);
		if (target != null) {
			target.playerMovement.ReceiveDamage(damage, true, owner.playerBotInfo);
		}
	}
}
