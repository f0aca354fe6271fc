using System.Collections.Generic;
using UnityEngine;

// Does Unity's part for one battle and no more: builds the scene, runs the player loop at a fixed frame
// time and plays the events of the animation clips. The game's own classes do the rest.
public static class Program {

	private const float frameTime = 0.02f;
	private const float timeCap = 180f;
	// an attack clip lasts a second; it hits halfway through and ends its swing near the end
	private const float attackCycle = 1f;
	private const float hitTime = 0.5f;
	private const float resetTime = 0.9f;

	public static void Main () {
		Random.InitState(1);
		GameController gameController = Scene.Build();
		List<PlayerMovement> bots = new List<PlayerMovement> {
			Scene.Bot("Blue_Knight1", true, -4f, -20f),
			Scene.Bot("Blue_Knight2", true, 4f, -20f),
			Scene.Bot("Blue_Archer1", true, -3f, -28f, SpecialBotType.NONE, PlayAudioType.ARROW),
			Scene.Bot("Blue_Archer2", true, 3f, -28f, SpecialBotType.NONE, PlayAudioType.ARROW),
			Scene.Bot("Blue_Horse", true, 12f, -22f, SpecialBotType.HORSE),
			Scene.Bot("Red_Knight1", false, -4f, 20f),
			Scene.Bot("Red_Knight2", false, 4f, 20f),
			Scene.Bot("Red_Archer", false, 0f, 28f, SpecialBotType.NONE, PlayAudioType.ARROW),
			Scene.Bot("Red_Catapult", false, -10f, 30f, SpecialBotType.CATAPULT, PlayAudioType.CATAPULT),
			Scene.Bot("Red_Giant", false, 10f, 22f, SpecialBotType.GIANT)
		};
		bots[9].health = 200f;
		Scene.Play();

		Dictionary<PlayerMovement, float> attackTimes = new Dictionary<PlayerMovement, float>();
		Engine.Step(frameTime);
		while (gameController.canPlay && Time.time < timeCap) {
			Engine.Step(frameTime);
			foreach (PlayerMovement bot in bots) {
				if (!bot.isDead) {
					attackTimes[bot] = PlayAttackClip(bot, attackTimes.GetValueOrDefault(bot));
				}
			}
			// the death clip ends at once
			foreach (PlayerMovement bot in bots) {
				if (bot.isDead && attackTimes.Remove(bot)) {
					bot.AnimationsCompleted();
					System.Console.WriteLine($"{Time.time,7:F2} s  {bot.name} died");
				}
			}
		}

		int blue = gameController.GetRemainingBots(true), red = gameController.GetRemainingBots(false);
		System.Console.WriteLine(red == 0 ? "Blue wins" : blue == 0 ? "Red wins" : $"No side won in {timeCap} s");
		System.Console.WriteLine($"Blue: {blue} left  {string.Join(", ", bots.FindAll(b => b.isPlayer && !b.isDead).ConvertAll(b => b.name))}");
		System.Console.WriteLine($"Red: {red} left  {string.Join(", ", bots.FindAll(b => !b.isPlayer && !b.isDead).ConvertAll(b => b.name))}");
	}

	// sends the bot's attack events while its Attack parameter is on; returns the time into the clip
	private static float PlayAttackClip (PlayerMovement bot, float time) {
		SpecialBot_Catapult machine = bot.specialBot_Catapult ?? bot.specialBot_Ballista;
		if (machine != null && machine.animator.GetBool(AnimationHash.ATTACK)) {
			machine.animator.ResetTrigger(AnimationHash.ATTACK);
			machine.AnimationEvent_Release();
		}
		if (!bot.GetComponent<Animator>().GetBool(AnimationHash.ATTACK)) {
			return 0f;
		}

		float next = time + frameTime;
		if (time < hitTime && next >= hitTime) {
			if (bot.weaponRanged != null) {
				bot.AnimationEvent_AttackRanged();
			}else{
				bot.AnimationEvent_AttackMelee();
				if (bot.specialBotType == SpecialBotType.GIANT) {
					bot.AnimationEvent_HitGround(1);
				}
			}
		}
		if (time < resetTime && next >= resetTime) {
			bot.AnimationEvent_Reset();
		}
		return next >= attackCycle ? next - attackCycle : next;
	}
}
