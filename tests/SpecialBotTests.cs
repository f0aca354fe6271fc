/*
 * Xunit tests of the special bot types, each in a fresh scene set up as in FightTests: the
 * dragon's take-off, flight, landing and fire, the giant's ground hit, the reset that stands a
 * killed bot up again, and collider distance. Animation events are called by hand, then time is
 * passed with Engine.Step or FightTests.Run and the state read back.
 */
using UnityEngine;
using Xunit;

public class SpecialBotTests {

	/// <summary>
	/// The dragon counts in sideBots: the loop adds sideBots - 1 blue bots along z -10 at x 3, 6, 9
	/// and so on, so Dragon(10) gives ten on its side.
	/// </summary>
	private static PlayerMovement Dragon (int sideBots) {
		Scene.Build();
		PlayerMovement dragon = Scene.Bot("Dragon", true, 0f, 0f, SpecialBotType.DRAGON, PlayAudioType.DRAGON);
		for (int i = 1; i < sideBots; i++) {
			Scene.Bot("Blue" + i, true, 3f * i, -10f);
		}
		Scene.Bot("Red", false, 0f, 60f).stay = true;
		Scene.Play();
		return dragon;
	}

	[Fact]
	public void DragonTakesOffOnceWithTenBotsFliesUnhurtAndLands () {
		PlayerMovement dragon = Dragon(10);
		FightTests.Run(0.1f);
		Assert.Equal(MovementState.RUN, dragon.currentMovementState);

		// Capped at 6 s of game time so the loop ends even if take-off never comes.
		while (dragon.currentMovementState != MovementState.START_FLYING && Time.time < 6f) {
			Engine.Step(0.02f);
		}
		FightTests.Run(1f);
		Assert.Equal(MovementState.START_FLYING, dragon.currentMovementState);
		// In flight it is above y 1, its collider is off, GetTargets within 1000 of the origin
		// leaves it out, and 1000 damage does not kill it.
		Assert.True(dragon.transform.position.y > 1f);
		Assert.False(dragon.GetComponent<CapsuleCollider>().enabled);
		Assert.DoesNotContain(dragon.playerBotInfo, GameObject.FindWithTag("GameController").GetComponent<GameController>().GetTargets(Vector3.zero, false, 1000f));
		dragon.ReceiveDamage(1000f, false);
		Assert.False(dragon.isDead);

		// Within 4.5 s it lands (IDLE, y 0, collider on), and the next 6 s bring no second
		// take-off.
		Assert.Contains(MovementState.IDLE, FightTests.Run(4.5f, dragon));
		Assert.Equal(0f, dragon.transform.position.y);
		Assert.True(dragon.GetComponent<CapsuleCollider>().enabled);
		Assert.DoesNotContain(MovementState.START_FLYING, FightTests.Run(6f, dragon));

		dragon = Dragon(9);
		// With nine on its side the same 6 s bring no take-off at all.
		Assert.DoesNotContain(MovementState.START_FLYING, FightTests.Run(6f, dragon));
	}

	[Fact]
	public void DragonFireGrowsBurnsAndIsPutOut () {
		Scene.Build();
		PlayerMovement dragon = Scene.Bot("Dragon", true, 0f, 0f, SpecialBotType.DRAGON, PlayAudioType.DRAGON);
		PlayerMovement red = Scene.Bot("Red", false, 0f, 2f);
		red.health = 15f;
		dragon.stay = red.stay = true;
		Scene.Play();
		Engine.Step(0.02f);

		dragon.AnimationEvent_AttackMelee();
		FightTests.Run(0.25f);
		// A quarter second after the attack event the flame's z scale is partway, 3 to 7; after a
		// full second it is exactly 10, so growth stops there.
		Assert.InRange(dragon.specialBot_Dragon.weapon.localScale.z, 3f, 7f);
		Assert.True(dragon.specialBot_Dragon.particle.isPlaying);
		Assert.True(dragon.specialBot_Dragon.fireAudio.isPlaying);
		FightTests.Run(0.75f);
		Assert.Equal(10f, dragon.specialBot_Dragon.weapon.localScale.z);

		dragon.AnimationEvent_Reset();
		FightTests.Run(1f);
		Assert.Equal(0f, dragon.specialBot_Dragon.weapon.localScale.z);
		Assert.False(dragon.specialBot_Dragon.particle.isPlaying);
		Assert.False(dragon.specialBot_Dragon.fireAudio.isPlaying);
		// one second of burning at 10 a second: wounded, and not burnt to death after the reset
		Assert.False(red.isDead);
		// Red had 15: 5.5 more kills it only if burning took at least 9.5, and surviving shows it
		// took less than 15.
		red.ReceiveDamage(5.5f, false);
		Assert.True(red.isDead);
	}

	[Fact]
	public void GiantHitGroundPlaysParticleUnderWeaponAndSoundOnceASecond () {
		Scene.Build();
		PlayerMovement giant = Scene.Bot("Giant", true, 0f, 0f, SpecialBotType.GIANT);
		giant.weaponMelee2.transform.localPosition = new Vector3(1f, 2f, 1f);
		Scene.Play();
		Engine.Step(0.02f);
		ParticleSystem particle = GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>().giantParticle;
		AudioSource audio = GameObject.FindWithTag("AudioBattleManager").GetComponent<AudioBattleManager>().audio_GiantHit;

		// With weaponMelee2 raised to (1, 2, 1), argument 1 puts the particle under it at y 0, and
		// argument 2 puts it at the origin.
		giant.AnimationEvent_HitGround(1);
		Assert.True(particle.isPlaying);
		Assert.Equal(new Vector3(1f, 0f, 1f), particle.transform.position);
		Assert.True(audio.isPlaying);

		// Stopped by hand so isPlaying shows a new start: a hit within the same second plays
		// nothing, one a second later plays again.
		audio.Stop();
		giant.AnimationEvent_HitGround(2);
		Assert.Equal(Vector3.zero, particle.transform.position);
		Assert.False(audio.isPlaying);
		FightTests.Run(1f);
		giant.AnimationEvent_HitGround(2);
		Assert.True(audio.isPlaying);
	}

	[Fact]
	public void KilledBotIsStoodUpAgainByResetEverything () {
		Scene.Build();
		PlayerMovement cannon = Scene.Bot("Cannon", true, 0f, 0f, SpecialBotType.CANNON, PlayAudioType.CANNON);
		cannon.weaponBomb = Scene.Child<WeaponBomb>("Bomb", cannon.transform);
		PlayerMovement shield = Scene.Bot("Shield", true, 10f, 0f, SpecialBotType.SHIELD);
		PlayerMovement horse = Scene.Bot("Horse", true, 0f, 36.5f, SpecialBotType.HORSE);
		Scene.Bot("Red", false, 0f, 40f).stay = true;
		Scene.Play();
		Engine.Step(0.02f);
		horse.AnimationEvent_AttackMelee();
		Assert.Equal("Shield", shield.specialBot_Shield.shield.name);
		// The shield takes exactly maxArrows arrows, then refuses.
		for (int i = 0; i < shield.specialBot_Shield.maxArrows; i++) {
			Assert.True(shield.CanPutArrow());
		}
		Assert.False(shield.CanPutArrow());
		Transform barrel = cannon.specialBot_Cannon.transform.FindChild("Barrel");
		Vector3 barrelPosition = barrel.localPosition;
		// Barrel and wheel are moved so the reset can be checked: the barrel must go back to its
		// saved local position, the wheel to local zero.
		barrel.localPosition += new Vector3(0f, 1f, 0f);
		barrel.FindChild("Wheel").localPosition += new Vector3(2f, 0f, 0f);

		cannon.ReceiveDamage(100f, false);
		// 100 damage killed the cannon; AnimationsCompleted then turns off its animator and the
		// cannon part's collider.
		cannon.AnimationsCompleted();
		Assert.False(cannon.GetComponent<Animator>().enabled);
		Assert.False(cannon.specialBot_Cannon.collider.enabled);
		// Each bot is reset with ResetEverything, then Begin.
		cannon.ResetEverything();
		cannon.Begin();
		shield.ResetEverything();
		shield.Begin();
		horse.ResetEverything();
		horse.Begin();

		Assert.False(cannon.isDead);
		Assert.True(cannon.GetComponent<Animator>().enabled && cannon.specialBot_Cannon.animator.enabled);
		Assert.True(cannon.GetComponent<CapsuleCollider>().enabled && cannon.specialBot_Cannon.collider.enabled);
		Assert.Equal(barrelPosition, barrel.localPosition);
		Assert.Equal(Vector3.zero, barrel.FindChild("Wheel").localPosition);
		Assert.True(cannon.weaponBomb.gameObject.activeSelf);
		Assert.True(cannon.transform.FindChild("TeamSprite").gameObject.activeSelf);
		Assert.True(shield.CanPutArrow());
		Assert.Contains(MovementState.RUN, FightTests.Run(0.5f, cannon));
		// the slow turn after the horse's charge ended with the battle: it attacks at once
		Assert.DoesNotContain(MovementState.RUN, FightTests.Run(0.5f, horse));
		// Just under the 100 that killed it before, so its health was restored.
		cannon.ReceiveDamage(99f, false);
		Assert.False(cannon.isDead);
	}

	[Fact]
	public void ColliderDistanceOfLongBodiesIsMeasuredToTheirBounds () {
		Scene.Build();
		PlayerMovement horse = Scene.Bot("Horse", true, 0f, 0f, SpecialBotType.HORSE);
		PlayerMovement bot = Scene.Bot("Bot", true, 20f, 0f);
		Scene.Play();

		// the horse's body reaches 1.5 ahead of its position; half a unit is added
		Assert.Equal(4f, horse.GetColliderDistance(new Vector3(0f, 0f, 5f)), 3);
		// For the horse, 5 - 1.5 + 0.5 = 4; an ordinary bot gets the plain distance 5, both
		// compared to three decimals.
		Assert.Equal(5f, bot.GetColliderDistance(new Vector3(20f, 0f, 5f)), 3);
	}
}
