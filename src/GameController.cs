using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {

	[Header("BOUNDS")]
	public Vector2 minBounds;
	public Vector2 maxBounds;

	[Header("TEAMS")]
	public Sprite spriteTeamBlue;
	public Sprite spriteTeamRed;

	[HideInInspector]
	public bool canPlay;
	public Dictionary<string, BotInfo> bots = new Dictionary<string, BotInfo>();

	private void Start () {
		// registers every bot of the scene under its name, gives it its side and starts it
		foreach (PlayerMovement playerMovement in FindObjectsOfType<PlayerMovement>()) {
			BotInfo botInfo = new BotInfo();
			botInfo.playerMovement = playerMovement;
			botInfo.transform = playerMovement.transform;
			playerMovement.playerBotInfo = botInfo;
			bots[playerMovement.name] = botInfo;
			playerMovement.SetIsPlayer(playerMovement.isPlayer);
			playerMovement.Begin();
		}
		canPlay = true;
	}

	public BotInfo GetNearestTarget (Vector3 pos, PlayerMovement self, float maxDist = float.MaxValue) {
		return GetNearestTarget(pos, self.isPlayer, maxDist);
	}

	// the nearest living, non-flying bot of the other side within maxDist, or null
	public BotInfo GetNearestTarget (Vector3 pos, bool isPlayer, float maxDist) {
		BotInfo nearest = null;
		foreach (BotInfo botInfo in GetTargets(pos, isPlayer, maxDist)) {
			if (nearest == null || botInfo.playerMovement.GetColliderDistance(pos) < nearest.playerMovement.GetColliderDistance(pos)) {
				nearest = botInfo;
			}
		}
		return nearest;
	}

	// every living, non-flying bot of the other side within maxDist
	public List<BotInfo> GetTargets (Vector3 pos, bool isPlayer, float maxDist) {
		List<BotInfo> targets = new List<BotInfo>();
		foreach (BotInfo botInfo in bots.Values) {
			PlayerMovement bot = botInfo.playerMovement;
			if (bot.isPlayer != isPlayer && !bot.isDead && bot.currentMovementState != MovementState.START_FLYING && bot.GetColliderDistance(pos) <= maxDist) {
				targets.Add(botInfo);
			}
		}
		return targets;
	}

	public int GetRemainingBots (bool isPlayer) {
		int count = 0;
		foreach (BotInfo botInfo in bots.Values) {
			if (botInfo.playerMovement.isPlayer == isPlayer && !botInfo.playerMovement.isDead) {
				count++;
			}
		}
		return count;
	}

	public void BotDied (bool isPlayer) {
		// the battle ends when a side has no bot left
		if (GetRemainingBots(isPlayer) == 0) {
			canPlay = false;
		}
	}
}
