using UnityEngine;

// one registered bot of the battle, kept by GameController under the bot's name
public class BotInfo {
	public PlayerMovement playerMovement;
	public Transform transform;
}
