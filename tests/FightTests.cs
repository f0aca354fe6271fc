using System.Collections.Generic;
using UnityEngine;
using Xunit;

// the engine stand-in is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FightTests {

	// steps the player loop for the given game time and returns each new movement state of the bot
	public static List<MovementState> Run (float seconds, PlayerMovement bot = null) {
		List<MovementState> states = new List<MovementState>();
		// Time is summed in float, so the step count for a length can be one off from seconds /
		// 0.02.
		for (float time = 0f; time < seconds; time += 0.02f) {
			Engine.Step(0.02f);
			// Only changes are kept: a held state appears once, a state left and re-entered
			// appears again, the state before the first step never appears, and with no bot the
			// list stays empty.
			if (bot != null && (states.Count == 0 || states[states.Count - 1] != bot.currentMovementState)) {
				states.Add(bot.currentMovementState);
			}
		}
		return states;
	}

	[Fact]
	public void BotRunsToFarEnemyWalksInAndAttacksInReach () {
		// About 20.2 apart at the start, (3, 0) to (0, 20): far enough to run first, then walk in,
		// then attack.
		Scene.Build();
		PlayerMovement bot = Scene.Bot("Blue", true, 3f, 0f);
		PlayerMovement enemy = Scene.Bot("Red", false, 0f, 20f);
		enemy.stay = true;
		Scene.Play();

		List<MovementState> states = Run(10f, bot);

		Assert.Equal(new[] { MovementState.RUN, MovementState.MOVE_FORWARD, MovementState.ATTACK }, states);
		Assert.InRange(Vector3.Distance(bot.transform.position, enemy.transform.position), bot.walkBackDistance, bot.hitDistance);
		Assert.True(bot.GetComponent<Animator>().GetBool(AnimationHash.ATTACK));
		Assert.Equal(0f, bot.transform.position.y);
	}

	[Fact]
	public void CloseEnemyIsBackedOffFromThenAttackedButAtOnceOutOfBounds () {
		Scene.Build();
		PlayerMovement bot = Scene.Bot("Blue", true, 0f, 0f);
		PlayerMovement enemy = Scene.Bot("Red", false, 0f, 1f);
		enemy.stay = true;
		Scene.Play();

		// One unit is close enough to back off first; GetRange checks just the first two states,
		// since more may follow, and throws if fewer were recorded.
		Assert.Equal(new[] { MovementState.MOVE_BACKWARD, MovementState.ATTACK }, Run(0.3f, bot).GetRange(0, 2));

		Scene.Build();
		bot = Scene.Bot("Blue", true, 0f, 60f);
		Scene.Bot("Red", false, 0f, 61f).stay = true;
		Scene.Play();

		// The same one-unit gap at z 60 and 61 must give ATTACK alone, with no backing off at all.
		Assert.Equal(new[] { MovementState.ATTACK }, Run(0.3f, bot));
	}

	[Fact]
	public void BotIdlesWithoutEnemyOrWhileBattleIsNotRunning () {
		GameController game = Scene.Build();
		PlayerMovement bot = Scene.Bot("Blue", true, 0f, 0f);
		Scene.Play();
		Assert.Equal(new[] { MovementState.IDLE }, Run(0.5f, bot));

		game = Scene.Build();
		bot = Scene.Bot("Blue", true, 0f, 0f);
		Scene.Bot("Red", false, 0f, 20f);
		Scene.Play();
		Run(0.5f);
		Assert.Equal(MovementState.RUN, bot.currentMovementState);

		// Position is taken right after canPlay is switched off, and exact equality means no later
		// step moved the bot.
		game.canPlay = false;
		Vector3 position = bot.transform.position;
		Run(0.5f);
		Assert.Equal(MovementState.IDLE, bot.currentMovementState);
		Assert.False(bot.GetComponent<Animator>().GetBool(AnimationHash.MOVE));
		Assert.Equal(position, bot.transform.position);
	}

	[Fact]
	public void GameControllerStartGivesEachBotItsSideAndCountsLivingBots () {
		GameController game = Scene.Build();
		PlayerMovement blue = Scene.Bot("Blue", true, 0f, 0f);
		PlayerMovement red1 = Scene.Bot("Red1", false, 0f, 30f);
		PlayerMovement red2 = Scene.Bot("Red2", false, 5f, 30f);
		Scene.Play();
		Assert.False(game.canPlay);

		// Until the first step canPlay stays false; that step sets it, hands out team sprites by
		// side, gives weapons their bot's side and registers bots by name.
		Engine.Step(0.02f);

		Assert.True(game.canPlay);
		Assert.Same(game.spriteTeamBlue, blue.transform.FindChild("TeamSprite").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(game.spriteTeamRed, red2.transform.FindChild("TeamSprite").GetComponent<SpriteRenderer>().sprite);
		Assert.False(red1.weaponMelee.isPlayer);
		Assert.Same(red1, game.bots["Red1"].playerMovement);
		Assert.Equal(1, game.GetRemainingBots(true));
		Assert.Equal(2, game.GetRemainingBots(false));

		// One of two red bots dying still leaves each side a bot, so play goes on.
		red1.Die();
		Assert.Equal(1, game.GetRemainingBots(false));
		Assert.True(game.canPlay);
	}

	[Fact]
	public void UnblockedHitKeepsBotStillForFourTenthsOfASecond () {
		Scene.Build();
		PlayerMovement bot = Scene.Bot("Blue", true, 0f, 0f);
		Scene.Bot("Red", false, 0f, 30f).stay = true;
		Scene.Play();
		Run(0.5f);

		// The checks 0.3 s and 0.5 s after the hit bracket the 0.4 s stop: unmoved at the first,
		// running and moved by the second.
		bot.ReceiveDamage(10f, false);
		Vector3 position = bot.transform.position;
		Run(0.3f);
		Assert.Equal(MovementState.GET_HIT, bot.currentMovementState);
		Assert.Equal(position, bot.transform.position);

		Run(0.2f);
		Assert.Equal(MovementState.RUN, bot.currentMovementState);
		Assert.NotEqual(position, bot.transform.position);
	}

	[Fact]
	public void ExampleBattleIsPlayedUntilOneSideHasNoBotLeft () {
		// The GameController is found again by its tag afterwards, and Time.time must show under
		// 180 s of game time.
		Program.Main();

		GameController game = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		Assert.False(game.canPlay);
		Assert.Equal(0, System.Math.Min(game.GetRemainingBots(true), game.GetRemainingBots(false)));
		Assert.True(Time.time < 180f);
	}
}
