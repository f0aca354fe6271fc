/*
 * Applies its owner's melee damage from Update while armed: Attack arms one hit on the nearest
 * enemy, AttackDPS steady damage to every enemy, both within the owner's hitDistance, and Reset
 * disarms.
 */
using UnityEngine;

public class WeaponMelee : MonoBehaviour {

	[HideInInspector]
	public float damage;
	[HideInInspector]
	public bool isPlayer;
	[HideInInspector]
	public bool canAttack;

	private bool isDPS;
	private PlayerMovement owner;
	private GameController gameController;

	private void Awake () {
		owner = GetComponentInParent<PlayerMovement>();
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	private void Update () {
		if (!canAttack) {
			return;
		}

		if (isDPS) {
			// burns every enemy in the owner's reach, damage per second
			foreach (BotInfo botInfo in gameController.GetTargets(owner.transform.position, isPlayer, owner.hitDistance)) {
				// Scaled by frame time: damage 10 with 0.02 s frames deals 0.2 a frame, 10 a
				// second.
				botInfo.playerMovement.ReceiveDamage(damage * Time.deltaTime, true, owner.playerBotInfo);
			}
		}else{
			// the armed swing hits the nearest enemy in the owner's reach once
			BotInfo target = gameController.GetNearestTarget(owner.transform.position, isPlayer, owner.hitDistance);
			if (target != null) {
				// Disarmed before the damage, so one Attack hits at most once.
				canAttack = false;
				target.playerMovement.ReceiveDamage(damage, true, owner.playerBotInfo);
				owner.HittedTarget();
			}
		}
	}

	public void Attack () {
		canAttack = true;
		isDPS = false;
	}

	public void AttackDPS () {
		canAttack = true;
		isDPS = true;
	}

	public void Reset () {
		canAttack = false;
	}
}
