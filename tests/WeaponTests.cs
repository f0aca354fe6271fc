/*
 * Xunit tests of the weapon paths: melee, ranged, cannon and catapult animation events are fired
 * by hand at still targets, and the checks read which targets died and which AudioBattleManager
 * sound plays. The last two cover the bomb set off by a death, the camera handed to another bot,
 * play ending once a side is emptied, and the horse's contact damage limited to once a second.
 */
using UnityEngine;
using Xunit;

public class WeaponTests {

	/// <summary>
	/// Found by tag on each use, so it belongs to whichever scene was built last.
	/// </summary>
	private static AudioBattleManager Audio => GameObject.FindWithTag("AudioBattleManager").GetComponent<AudioBattleManager>();

	// a still bot that one hit of 10 kills
	private static PlayerMovement Target (string name, bool isPlayer, float x, float z) {
		PlayerMovement target = Scene.Bot(name, isPlayer, x, z);
		target.health = 10f;
		target.stay = true;
		return target;
	}

	[Fact]
	public void MeleeAttackEventWoundsEnemyInReachButNotFromADeadBot () {
		Scene.Build();
		PlayerMovement blue = Scene.Bot("Blue", true, 0f, 0f);
		PlayerMovement red = Target("Red", false, 0f, 2f);
		PlayerMovement deadBlue = Scene.Bot("DeadBlue", true, 20f, 0f);
		PlayerMovement red2 = Target("Red2", false, 20f, 2f);
		blue.stay = deadBlue.stay = true;
		Scene.Play();
		Engine.Step(0.02f);

		// Both events fire before DeadBlue dies and only then is time stepped; Red must die, while
		// Red2, facing a bot dead by that step, is untouched.
		blue.AnimationEvent_AttackMelee();
		deadBlue.AnimationEvent_AttackMelee();
		deadBlue.Die();
		Engine.Step(0.02f);

		Assert.True(red.isDead);
		Assert.True(Audio.audio_Battle.isPlaying);
		Assert.False(red2.isDead);
	}

	[Fact]
	public void RangedAttackEventShootsAimedOrStraightAndPlaysItsSound () {
		Scene.Build();
		PlayerMovement mage = Scene.Bot("Mage", true, 0f, 0f, SpecialBotType.MAGE, PlayAudioType.MAGE);
		PlayerMovement red = Target("Red", false, 0f, 10f);
		Scene.Play();
		Engine.Step(0.02f);

		mage.AnimationEvent_Charge();
		Assert.True(mage.specialBot_Mage.chargeParticle.isPlaying);
		// The shot lands within the event call, with no step between.
		mage.AnimationEvent_AttackRanged();
		Assert.True(red.isDead);
		Assert.True(Audio.audio_FireMage.isPlaying);
		Assert.False(mage.specialBot_Mage.chargeParticle.isPlaying);

		Scene.Build();
		PlayerMovement archer = Scene.Bot("Archer", true, 0f, 0f, SpecialBotType.NONE, PlayAudioType.ARROW);
		// Side at (10, 5) is √125 ≈ 11.18 from the archer at the origin and about 63 degrees off
		// the z axis; Ahead is then moved that far along the archer's forward.
		PlayerMovement side = Target("Side", false, 10f, 5f);
		PlayerMovement ahead = Target("Ahead", false, 0f, 40f);
		Scene.Play();
		Engine.Step(0.02f);
		// the target is more than 37 degrees off: the shot flies straight ahead as far as the target is
		ahead.transform.position = archer.transform.position + archer.transform.forward * Vector3.Distance(archer.transform.position, side.transform.position);

		archer.AnimationEvent_AttackRanged();

		Assert.True(ahead.isDead);
		Assert.False(side.isDead);
		Assert.True(Audio.audio_FireArrow.isPlaying);
	}

	[Fact]
	public void CannonFiresAtOnceAndCatapultOnItsRelease () {
		Scene.Build();
		PlayerMovement cannon = Scene.Bot("Cannon", true, 0f, 0f, SpecialBotType.CANNON, PlayAudioType.CANNON);
		PlayerMovement catapult = Scene.Bot("Catapult", true, 30f, 0f, SpecialBotType.CATAPULT, PlayAudioType.CATAPULT);
		PlayerMovement red = Target("Red", false, 0f, 10f);
		PlayerMovement red2 = Target("Red2", false, 30f, 10f);
		Scene.Play();
		Engine.Step(0.02f);

		// The cannon kills from the event itself; the catapult's event only sets ATTACK on its own
		// animator, and Red2 dies only on AnimationEvent_Release.
		cannon.AnimationEvent_AttackRanged();
		catapult.AnimationEvent_AttackRanged();
		Assert.True(red.isDead);
		Assert.True(Audio.audio_FireCannon.isPlaying);
		Assert.True(catapult.specialBot_Catapult.animator.GetBool(AnimationHash.ATTACK));
		Assert.False(red2.isDead);

		catapult.specialBot_Catapult.AnimationEvent_Release();
		Assert.True(red2.isDead);
		Assert.True(Audio.audio_FireCatapult.isPlaying);
	}

	[Fact]
	public void DeathSetsOffTheBombMovesTheCameraAndTheLastOneEndsTheBattle () {
		GameController game = Scene.Build();
		PlayerMovement bomber = Scene.Bot("Bomber", true, 0f, 0f);
		bomber.weaponBomb = Scene.Child<WeaponBomb>("Bomb", bomber.transform);
		bomber.health = 20f;
		PlayerMovement other = Scene.Bot("Other", true, 30f, 0f);
		PlayerMovement near = Target("Near", false, 0f, 2f);
		PlayerMovement far = Target("Far", false, 0f, 10f);
		Scene.Play();
		Engine.Step(0.02f);
		Ui_Manager ui = GameObject.FindWithTag("Ui_Manager").GetComponent<Ui_Manager>();
		ui.NextCamera();
		Assert.True(bomber.hasCameraOnHead);

		// Health 20 and two hits of 10: the second kills it and sets off the bomb, which reaches
		// Near 2 away but not Far 10 away.
		bomber.ReceiveDamage(10f, true, near.playerBotInfo);
		Assert.False(bomber.isDead);
		bomber.ReceiveDamage(10f, true, near.playerBotInfo);

		Assert.True(bomber.isDead);
		Assert.True(near.isDead);
		Assert.False(far.isDead);
		Assert.False(bomber.weaponBomb.gameObject.activeSelf);
		// The camera moves to Other's head camera; with Other still blue and Far still red, play
		// goes on until Other dies.
		Assert.Same(other.headCamera, ui.battleCamera.parent);
		Assert.True(other.hasCameraOnHead);
		Assert.True(game.canPlay);

		other.Die();
		Assert.False(game.canPlay);
	}

	[Fact]
	public void HorseAndEnemyEachLoseTwentyAtMostOnceASecond () {
		Scene.Build();
		PlayerMovement horse = Scene.Bot("Horse", true, 0f, 0f, SpecialBotType.HORSE);
		PlayerMovement red = Scene.Bot("Red", false, 0f, 1.5f);
		horse.health = red.health = 40f;
		horse.stay = red.stay = true;
		Scene.Play();
		// The first step brings them into contact 1.5 apart: each goes from 40 to 20, so another
		// hit within the second would leave both at 0.
		Engine.Step(0.02f);

		// they meet again within the second: no damage
		red.transform.position = new Vector3(0f, 0f, 10f);
		Engine.Step(0.02f);
		red.transform.position = new Vector3(0f, 0f, 1.5f);
		Engine.Step(0.02f);
		Assert.False(horse.isDead || red.isDead);

		// After a full second apart, the next contact takes the last 20 from each.
		red.transform.position = new Vector3(0f, 0f, 10f);
		FightTests.Run(1f);
		red.transform.position = new Vector3(0f, 0f, 1.5f);
		Engine.Step(0.02f);
		Assert.True(horse.isDead && red.isDead);
	}
}
