/*
 * Build clears the engine and the list of bots, then makes the managers; Bot makes one inactive
 * bot with its components, weapon and machine children and adds it to that list; Play activates
 * the whole list. They must run in that order, and all before the first Engine.Step, whose first
 * frame runs GameController's Start over the bots that are active by then.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds a battle scene in code, as the Unity scene holds it: the managers on objects with their tags,
// then the bots, each made inactive, filled with its Inspector values and activated by Play, so that
// its Awake sees them.
public static class Scene {

	private static readonly List<GameObject> bots = new List<GameObject>();

	public static GameController Build () {
		// Forgets every object, so Build must come before any Bot.
		Engine.Clear();
		bots.Clear();
		GameController gameController = Manager<GameController>("GameController");
		gameController.minBounds = new Vector2(-50f, -50f);
		gameController.maxBounds = new Vector2(50f, 50f);
		gameController.spriteTeamBlue = new Sprite { name = "TeamBlue" };
		gameController.spriteTeamRed = new Sprite { name = "TeamRed" };
		AudioBattleManager audioBattleManager = Manager<AudioBattleManager>("AudioBattleManager");
		// Every public AudioSource field gets a child object named after the field, such as
		// audio_FireArrow; the audio_FireDragon list is not of that type and is left as it is.
		foreach (FieldInfo field in typeof(AudioBattleManager).GetFields()) {
			if (field.FieldType == typeof(AudioSource)) {
				field.SetValue(audioBattleManager, Child<AudioSource>(field.Name, audioBattleManager.transform));
			}
		}
		Particles_Manager particles_Manager = Manager<Particles_Manager>("Particles_Manager");
		particles_Manager.giantParticle = Child<ParticleSystem>("GiantParticle", particles_Manager.transform);
		Manager<Ui_Manager>("Ui_Manager").battleCamera = new GameObject("BattleCamera").transform;
		return gameController;
	}

	// a bot facing the other side; a fire sound gives it a ranged weapon, any other sound a melee one
	public static PlayerMovement Bot (string name, bool isPlayer, float x, float z, SpecialBotType type = SpecialBotType.NONE, PlayAudioType audio = PlayAudioType.BATTLE) {
		GameObject gameObject = new GameObject(name);
		gameObject.tag = "Player";
		// Made inactive before its components are added, so the Awake of PlayerMovement and its
		// weapons waits for Play and sees the values set below.
		gameObject.SetActive(false);
		bots.Add(gameObject);
		gameObject.transform.position = new Vector3(x, 0f, z);
		// Blue looks along +z and red, turned 180 degrees, along -z, so sides placed at negative
		// and positive z face each other.
		gameObject.transform.rotation = Quaternion.Euler(0f, isPlayer ? 0f : 180f, 0f);
		CapsuleCollider collider = gameObject.AddComponent<CapsuleCollider>();
		gameObject.AddComponent<Rigidbody>();
		gameObject.AddComponent<Animator>();
		PlayerMovement bot = gameObject.AddComponent<PlayerMovement>();
		bot.isPlayer = isPlayer;
		bot.specialBotType = type;
		bot.playAudioType = audio;
		bot.runSpeed = 0.1f;
		bot.walkSpeed = 0.03f;
		Child<SpriteRenderer>("TeamSprite", bot.transform);
		bot.headCamera = Child<Transform>("Head", bot.transform);
		if (audio == PlayAudioType.BATTLE || audio == PlayAudioType.DRAGON || audio == PlayAudioType.NONE) {
			bot.weaponMelee = Child<WeaponMelee>("WeaponMelee", bot.transform);
		}else{
			bot.weaponRanged = Child<WeaponRanged>("WeaponRanged", bot.transform);
			bot.hitDistance = 20f;
			bot.walkDistance = 25f;
		}

		if (type == SpecialBotType.CANNON) {
			bot.specialBot_Cannon = Machine<SpecialBot_Cannon>("Cannon", bot);
			bot.specialBot_Cannon.collider = Child<CapsuleCollider>("CannonBody", bot.specialBot_Cannon.transform);
			Child<Transform>("Wheel", Child<Transform>("Barrel", bot.specialBot_Cannon.transform));
		}else if (type == SpecialBotType.CATAPULT) {
			bot.specialBot_Catapult = Machine<SpecialBot_Catapult>("Catapult", bot);
			bot.specialBot_Catapult.collider = Child<CapsuleCollider>("CatapultBody", bot.specialBot_Catapult.transform);
		}else if (type == SpecialBotType.BALLISTA) {
			bot.specialBot_Ballista = Machine<SpecialBot_Ballista>("Ballista", bot);
			bot.specialBot_Ballista.collider = Child<CapsuleCollider>("BallistaBody", bot.specialBot_Ballista.transform);
		}else if (type == SpecialBotType.HORSE || type == SpecialBotType.RANGED_HORSEMAN) {
			bot.specialBot_Horse = Machine<SpecialBot_Horse>("Horse", bot);
			// Axis 2 lays the capsule along the bot's z axis, and height 3 gives it a longer body
			// for the mount.
			collider.direction = 2;
			collider.height = 3f;
		}else if (type == SpecialBotType.DRAGON) {
			bot.flyAnimation = gameObject.AddComponent<FlyAnimation>();
			bot.specialBot_Dragon = Child<SpecialBot_Dragon>("Dragon", bot.transform);
			bot.specialBot_Dragon.fireAudio = Child<AudioSource>("FireAudio", bot.specialBot_Dragon.transform);
			bot.specialBot_Dragon.particle = Child<ParticleSystem>("FireParticle", bot.specialBot_Dragon.transform);
			bot.specialBot_Dragon.weapon = Child<Transform>("Fire", bot.specialBot_Dragon.transform);
			// A z scale of 0 gives the fire no length until it is grown along z.
			bot.specialBot_Dragon.weapon.localScale = new Vector3(1f, 1f, 0f);
			collider.direction = 2;
			collider.height = 4f;
		}else if (type == SpecialBotType.MAGE) {
			bot.specialBot_Mage = Child<SpecialBot_Mage>("Mage", bot.transform);
			bot.specialBot_Mage.chargeParticle = Child<ParticleSystem>("ChargeParticle", bot.specialBot_Mage.transform);
			bot.weaponRanged2 = Child<WeaponRanged>("WeaponRanged2", bot.transform);
		}else if (type == SpecialBotType.SHIELD) {
			bot.specialBot_Shield = Child<SpecialBot_Shield>("Shield", bot.transform);
			bot.specialBot_Shield.shield = Child<Transform>("ShieldBoard", bot.specialBot_Shield.transform).gameObject;
			bot.canBlock = true;
		}else if (type == SpecialBotType.GIANT) {
			bot.weaponMelee2 = Child<WeaponMelee>("WeaponMelee2", bot.transform);
		}
		return bot;
	}

	// wakes every bot, as loading the scene does
	public static void Play () {
		// Each SetActive(true) wakes the bot's own components in the order they were added,
		// PlayerMovement after its collider, body and Animator, and then its child objects.
		foreach (GameObject bot in bots) {
			bot.SetActive(true);
		}
	}

	public static T Child<T> (string name, Transform parent) where T : Component, new() {
		GameObject gameObject = new GameObject(name);
		gameObject.transform.SetParent(parent);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		// Looks first for an existing component because every new object already has a Transform,
		// so Child<Transform> returns that one instead of adding a second.
		return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
	}

	private static T Manager<T> (string tag) where T : MonoBehaviour, new() {
		GameObject gameObject = new GameObject(tag);
		// Name and tag are the same, so FindWithTag("GameController") in the weapons' and
		// Ui_Manager's Awake finds this object.
		gameObject.tag = tag;
		return gameObject.AddComponent<T>();
	}

	private static T Machine<T> (string name, PlayerMovement bot) where T : MonoBehaviour, new() {
		T machine = Child<T>(name, bot.transform);
		// T must have a public instance field named animator; for SpecialBot_Ballista the field
		// inherited from SpecialBot_Catapult is found.
		FieldInfo animator = typeof(T).GetField("animator");
		animator.SetValue(machine, machine.gameObject.AddComponent<Animator>());
		return machine;
	}
}
