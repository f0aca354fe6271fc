using UnityEngine;

public class WeaponBomb : MonoBehaviour {

	[HideInInspector]
	public float damage;
	[HideInInspector]
	public bool isPlayer;
	[HideInInspector]
	public bool exploded;
	// how far from the bomb the blast reaches
	public float radius = 3f;

	private GameController gameController;

	private void Awake () {
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	public void Explode () {
		exploded = true;
		foreach (BotInfo botInfo in gameController.GetTargets(transform.position, isPlayer, radius)) {
			botInfo.playerMovement.ReceiveDamage(damage, false);
		}
	}

	// the spent bomb is hidden until the bot is reset
	public void Reset () {
		exploded = false;
		gameObject.SetActive(false);
	}
}
