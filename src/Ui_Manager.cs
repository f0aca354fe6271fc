/*
 * Moves the battle camera to a living bot's head; GameController is found by tag in Awake, so it
 * must be active before this wakes.
 */
using UnityEngine;

public class Ui_Manager : MonoBehaviour {

	[Header("CAMERA")]
	public Transform battleCamera;

	private GameController gameController;

	private void Awake () {
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
	}

	// puts the battle camera on the head of another living bot
	public void NextCamera () {
		foreach (BotInfo botInfo in gameController.bots.Values) {
			PlayerMovement bot = botInfo.playerMovement;
			// Takes the first living bot, in dictionary order, that is not already carrying the
			// camera.
			if (!bot.isDead && battleCamera.parent != bot.headCamera) {
				bot.hasCameraOnHead = true;
				battleCamera.SetParent(bot.headCamera);
				battleCamera.localPosition = Vector3.zero;
				battleCamera.localRotation = Quaternion.identity;
				return;
			}
		}
	}
}
