/*
 * Drives one battle bot: it picks a target, chooses a movement state, moves and turns the body,
 * fires weapons from animation events, takes damage and dies, and can be revived for another
 * round. Update calls FindNextMove to set currentMovementState, FixedUpdate calls NextMove to move
 * the Rigidbody and switch animations when the state changes, and LateUpdate pins height and tilt.
 * Last-time fields paired with intervals throttle aim changes, walking back, flying and collision
 * damage. Awake caches the scene managers by tag, Begin starts the speed-randomising coroutines,
 * and ResetEverything undoes a death so the same object can fight again. Special types such as
 * cannon, horse, dragon and mage add branches to many of these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Other bots read this component's isDead, currentMovementState, walkBackDistance and
/// GetColliderDistance when targeting it, so changing those also changes how enemies treat this
/// bot.
/// </summary>
public class PlayerMovement : MonoBehaviour {

	/// <summary>
	/// When true, damage flagged as blockable skips the get-hit animation; the health loss still
	/// applies.
	/// </summary>
	public bool canBlock;
	public bool isBoss;

	[Header("SPECIAL")]
	public SpecialBotType specialBotType;

	public SpecialBot_Cannon specialBot_Cannon;
	public SpecialBot_Shield specialBot_Shield;
	public SpecialBot_Horse specialBot_Horse;
	public SpecialBot_Catapult specialBot_Catapult;
	public SpecialBot_Ballista specialBot_Ballista;
	public SpecialBot_Dragon specialBot_Dragon;
	public SpecialBot_Mage specialBot_Mage;

	[Header("AUDIO")]
	public PlayAudioType playAudioType;

	[Header("REFERENCES")]
	public Animator playerAnimator;

	public Transform headCamera;

	public FlyAnimation flyAnimation;

	[Header("WEAPONS")]
	public WeaponMelee weaponMelee;
	public WeaponMelee weaponMelee2;
	public WeaponRanged weaponRanged;
	public WeaponRanged weaponRanged2;
	public WeaponBomb weaponBomb;

	[Header("OTHER")]
	public bool isPlayer;

	[Header("DEBUG")]
	public bool stay;
	/// <summary>
	/// Setting this kills the bot on the next Update, after which it clears itself.
	/// </summary>
	public bool die;
	/// <summary>
	/// While true, ReceiveDamage zeroes incoming damage; StartFlying and StopFlying also switch it.
	/// </summary>
	public bool invincible;

	private CapsuleCollider thisCollider;
	private Transform thisTR;
	private Rigidbody thisRB;
	private SpriteRenderer teamSpriteRenderer;

	private Animator animator;

	private Vector3 lookDir;
	private Vector3 randomDir;
	private Vector3 tempEuler;
	private Transform specialBotTr;

	private Ui_Manager uimanager;
	private GameController gameController;
	private AudioBattleManager audioBattleManager;
	private Particles_Manager particles_Manager;
	private PlayerMovement collisionPlayerMovement;

	[HideInInspector]
	public BotInfo playerBotInfo;
	/// <summary>
	/// Null means no target; FindNextMove replaces it when it is dead or flying.
	/// </summary>
	private BotInfo targetEnemy;

	/// <summary>
	/// Set once ShouldFly's timer elapses, whether or not the flight happens, so a dragon gets a
	/// single chance to fly per life; ResetVariables clears it.
	/// </summary>
	private bool hasFlought;

	private float startRunSpeed;
	private float startWalkSpeed;
	private float startRotateSpeed;
	/// <summary>
	/// One fifth of the starting turn rate, used while SpecialRotateSpeed runs; horses start at 150
	/// deg/s, which gives 30.
	/// </summary>
	private float specialRotateSpeed;
	private float dist;
	/// <summary>
	/// Ground height captured in Awake; LateUpdate forces the body back to it every frame except
	/// while flying.
	/// </summary>
	private float startY;

	[HideInInspector]
	public bool isDead;
	[HideInInspector]
	public bool hasCameraOnHead;
	[HideInInspector]
	public bool hasLongCollider;

	[Header("STATS")]
	public float runSpeed = 10f;
	public float walkSpeed = 1f;
	public float health = 100f;
	public float damage = 10f;
	/// <summary>
	/// HandleTargetDistance compares the target's collider distance against these: within
	/// walkBackDistance the bot backs off, within hitDistance it attacks, within walkDistance it
	/// walks, and beyond that it runs.
	/// </summary>
	public float hitDistance = 3f;
	public float walkDistance = 10f;
	public float walkBackDistance = 1.5f;

	public MovementState currentMovementState = MovementState.IDLE;
	/// <summary>
	/// The state NextMove last applied; animations are set only when currentMovementState differs,
	/// so making both equal, as Animation_GetHit does, suppresses the change.
	/// </summary>
	private MovementState lastMovementState = MovementState.IDLE;
	/// <summary>
	/// Every descendant of the cannon, gathered once in Awake so ResetAnimator can restore each
	/// part.
	/// </summary>
	private List<SpecialBotPart> specialBotCannonParts = new List<SpecialBotPart>();
	/// <summary>
	/// Starts true and is only ever set false in this class, so only the first damage that names an
	/// attacker can redirect this bot.
	/// </summary>
	private bool changeTarget = true;

	/// <summary>
	/// Degrees per second; InitSpeeds overwrites this starting 10.
	/// </summary>
	private float rotateSpeed = 10f;
	private float m_health = 100f;
	/// <summary>
	/// Each lastTime_ field starts at -100 so its first interval check passes at once;
	/// lastTime_CheckFly and lastTime_WalkBack also use -100 to mean not started.
	/// </summary>
	private float lastTime_CheckFly = -100f;
	private float timeBetween_CheckFly = 3f;
	/// <summary>
	/// Keeps the float default of 0, so the fly delay is drawn between 0 and 5 seconds.
	/// </summary>
	private float minTimeBetween_CheckFly;
	private float maxTimeBetween_CheckFly = 5f;
	private float lastTime_RandomDir = -100f;
	private float timeBetween_RandomDir = 3f;
	private float minTimeBetween_RandomDir = 1f;
	private float maxTimeBetween_RandomDir = 5f;
	private float lastTime_HittedTarget = -100f;
	private float timeBetween_HittedTarget = 1f;
	private float lastTime_GetHit = -100f;
	/// <summary>
	/// For 0.4 s after a get-hit, FindNextMove makes no decisions.
	/// </summary>
	private float timeStayStill_GetHit = 0.4f;
	private float lastTime_WalkBack = -100f;
	private float timeBetween_WalkBack = 0.1f;
	private float lastTime_CollisionDamage = -100f;
	private float timeBetween_CollisionDamage = 1f;
	/// <summary>
	/// Sideways aim offset in world units, re-rolled within [-0.5, 0.5] by RandomizeDir.
	/// </summary>
	private float randomDirX;
	private Vector3 targetEnemyPos;
	private bool hasSpecialRotateSpeed;

	/// <summary>
	/// +1 turns right when the target lies on local +x, -1 turns left; set by FixRotateSign.
	/// </summary>
	private int rotateSpeedSign = 1;
	private int rotateSpeedSign_Special = 1;
	private float maxRandomDirX = 0.5f;
	private float minRandomDirX = -0.5f;

	/// <summary>
	/// Caches components and the four scene managers found by tag. InitSpeeds must run before any
	/// coroutine reads startRunSpeed, startWalkSpeed or startRotateSpeed.
	/// </summary>
	private void Awake () {
		thisCollider = GetComponent<CapsuleCollider>();
		thisRB = GetComponent<Rigidbody>();
		thisTR = GetComponent<Transform>();

		if (playerAnimator == null) {
			animator = GetComponent<Animator>();
		}else{
			animator = playerAnimator;
		}

		// The team marker must be a direct child named TeamSprite.
		teamSpriteRenderer = transform.FindChild("TeamSprite").GetComponent<SpriteRenderer>();
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		audioBattleManager = GameObject.FindWithTag("AudioBattleManager").GetComponent<AudioBattleManager>();
		particles_Manager = GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>();
		uimanager = GameObject.FindWithTag("Ui_Manager").GetComponent<Ui_Manager>();

		InitSpeeds();
		InitWeapons();
		InitSpecialBots();
		InitRandoms();

		// Taken from the position the bot has at Awake, which becomes the fixed ground height.
		startY = thisTR.position.y;
		
		hasLongCollider = specialBotType == SpecialBotType.DRAGON || specialBotType == SpecialBotType.HORSE || specialBotType == SpecialBotType.RANGED_HORSEMAN;

		if (playAudioType == PlayAudioType.DRAGON) {
			// Adds this dragon's fire source to the manager's shared list.
			audioBattleManager.audio_FireDragon.Add(specialBot_Dragon.fireAudio);
		}
	}

	private void Start () {
		// m_health is the running value; health stays as the maximum so ResetVariables can refill
		// it.
		m_health = health;
	}

	/// <summary>
	/// Handles the debug kill, then skips while stopped or dead, forces IDLE while
	/// gameController.canPlay is false, and otherwise decides the next state.
	/// </summary>
	private void Update () {
		if (die) {
			Die();
			die = false;
		}

		if (!CanMove()) {
			return;
		}

		if (!gameController.canPlay) {
			if (currentMovementState != MovementState.IDLE) {
				currentMovementState = MovementState.IDLE;
				// Called directly because FixedUpdate also stops running NextMove while canPlay is
				// false, so NextMove would not notice this change.
				Animation_Idle();
			}
			return;
		}
		
		FindNextMove();
	}

	/// <summary>
	/// Runs after animation each frame to keep the bot upright: roll is always cleared, and height
	/// and pitch are reset too unless the bot is flying, which leaves them free during the flight.
	/// </summary>
	private void LateUpdate () {
		if(!CanMove()){
			return;
		}

		tempEuler = thisTR.rotation.eulerAngles;
		tempEuler.z = 0f;
		if (currentMovementState != MovementState.START_FLYING) {
			thisTR.position = new Vector3(thisTR.position.x, startY, thisTR.position.z);
			tempEuler.x = 0f;
		}
		thisTR.rotation = Quaternion.Euler(tempEuler);
	}

	/// <summary>
	/// Applies the state chosen in Update through NextMove in step with physics.
	/// </summary>
	private void FixedUpdate () {
		if (isDead) {
			return;
		}

		if (!gameController.canPlay) {
			return;
		}

		NextMove();
	}

	/// <summary>
	/// Ramming damage for horse types: touching a living enemy bot costs both sides 20 health, at
	/// most once per second per rammer. The other bot is looked up in gameController.bots by its
	/// GameObject name, so bot names must match those keys.
	/// </summary>
	private void OnCollisionEnter (Collision other) {
		if (other.gameObject.CompareTag("Player")) {
			if (specialBotType == SpecialBotType.HORSE || specialBotType == SpecialBotType.RANGED_HORSEMAN) {
				collisionPlayerMovement = gameController.bots[other.gameObject.name].playerMovement;
				if (isPlayer != collisionPlayerMovement.isPlayer && !collisionPlayerMovement.isDead && (Time.time - lastTime_CollisionDamage) > timeBetween_CollisionDamage) {
					lastTime_CollisionDamage = Time.time;
					ReceiveDamage(20f, false);
					collisionPlayerMovement.ReceiveDamage(20f, false, playerBotInfo);
				}
			}
		}
	}

	/// <summary>
	/// Horse types turn three times faster, 150 against 50 deg/s; the start values are saved for
	/// the randomisers and for resets.
	/// </summary>
	private void InitSpeeds () {
		rotateSpeed = 50f;
		if (specialBotType == SpecialBotType.HORSE || specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			rotateSpeed = 150f;
		}

		startRotateSpeed = rotateSpeed;
		specialRotateSpeed = rotateSpeed / 5f;
		startRunSpeed = runSpeed;
		startWalkSpeed = walkSpeed;
	}

	/// <summary>
	/// Copies this bot's damage stat into every assigned weapon, replacing whatever damage the
	/// weapons held.
	/// </summary>
	private void InitWeapons () {
		if (weaponMelee != null) {
			weaponMelee.damage = damage;
		}
		if (weaponMelee2 != null) {
			weaponMelee2.damage = damage;
		}
		if (weaponRanged != null) {
			weaponRanged.damage = damage;
		}
		if (weaponRanged2 != null) {
			weaponRanged2.damage = damage;
		}
		if (weaponBomb != null) {
			weaponBomb.damage = damage;
		}
	}

	private void InitSpecialBots () {
		if (specialBotType == SpecialBotType.CANNON) {
			Transform specialBotCannonTr = specialBot_Cannon.transform;
			FindCannonParts(specialBotCannonTr);
		}
	}

	/// <summary>
	/// Staggers timers per bot: the aim offset is re-rolled every 1 to 5 s and the fly check waits
	/// 0 to 5 s.
	/// </summary>
	private void InitRandoms () {
		timeBetween_RandomDir = Random.Range(minTimeBetween_RandomDir, maxTimeBetween_RandomDir);
		timeBetween_CheckFly = Random.Range(minTimeBetween_CheckFly, maxTimeBetween_CheckFly);
	}

	private void FindNextMove () {
		// if currentMovementState is START_FLYING OR currentMovementState is GET_HIT and still has the time to have the get hit animation, just return
		if (currentMovementState == MovementState.START_FLYING || (currentMovementState == MovementState.GET_HIT && Time.time - lastTime_GetHit < timeStayStill_GetHit)) {
			return;
		}

		// if it has special rotate speed, check if it is out of bounds (inside wall)
		if (hasSpecialRotateSpeed) {
			// Inside the arena the bot stays in RUN and skips targeting while the slow turn lasts;
			// outside it, the turn is ended early so the normal targeting below runs this frame.
			if (!IsOutOfBounds()) {
				currentMovementState = MovementState.RUN;
				return;
			}else{
				StopCoroutine("SpecialRotateSpeed");
				EndSpecialRotateSpeed();
			}
		}

		// if it doesn't have target or target is dead or target is flying around, find another target
		if (targetEnemy == null || targetEnemy.playerMovement.isDead || targetEnemy.playerMovement.currentMovementState == MovementState.START_FLYING) {
			CheckForTarget();
		}
		
		// if it finds a target
		if (targetEnemy != null) {
			// Dragons ask ShouldFly on each update with a target; when it returns true they
			// neither turn nor choose a distance state this frame and StartFlying takes over.
			if (specialBotType == SpecialBotType.DRAGON && ShouldFly()) {
				StartFlying();
			}else{
				RotateToTarget();
				HandleTargetDistance();
			}
		}else{
			currentMovementState = MovementState.IDLE;
		}
	}

	/// <summary>
	/// Acts only for the listed states; GET_HIT has no branch, so the body does not move while
	/// stunned. Each animation call happens once per state change, tracked through
	/// lastMovementState.
	/// </summary>
	private void NextMove () {
		// IDLE: player stays still, play idle animation
		if (currentMovementState == MovementState.IDLE) {
			if (currentMovementState != lastMovementState) {
				lastMovementState = currentMovementState;
				Animation_Idle();
			}
		// ATTACK: player stays still and attack the enemy, play attack animation
		}else if (currentMovementState == MovementState.ATTACK) {
			if (specialBotType == SpecialBotType.HORSE || specialBotType == SpecialBotType.RANGED_HORSEMAN) {
				// Horse types keep charging at run speed while attacking, so they strike on the
				// move.
				thisRB.MovePosition(thisTR.position + thisTR.forward * runSpeed);
			}
			if (currentMovementState != lastMovementState) {
				lastMovementState = currentMovementState;
				Animation_Attack();
			}
		// RUN: player run to the target and attack, play run animation
		}else if (currentMovementState == MovementState.RUN) {
			thisRB.MovePosition(thisTR.position + thisTR.forward * runSpeed);
			if (currentMovementState != lastMovementState) {
				lastMovementState = currentMovementState;
				Animation_Move(0);
			}
		// MOVE_FORWARD: player move to the target and attack, play move forward animation
		}else if (currentMovementState == MovementState.MOVE_FORWARD) {
			thisRB.MovePosition(thisTR.position + thisTR.forward * walkSpeed);
			if (currentMovementState != lastMovementState) {
				lastMovementState = currentMovementState;
				Animation_Move(1);
			}
		// MOVE_BACKWARD: player move away from the target (so the target can't attack him), play move backward animation
		}else if (currentMovementState == MovementState.MOVE_BACKWARD) {
			thisRB.MovePosition(thisTR.position - thisTR.forward * walkSpeed);
			if (currentMovementState != lastMovementState) {
				lastMovementState = currentMovementState;
				Animation_Move(-1);
			}
		// START FLYING: play start flying animation
		}else if (currentMovementState == MovementState.START_FLYING) {
			if (currentMovementState != lastMovementState) {
				lastMovementState = currentMovementState;
				Animation_StartFlying();
			}
		}
	}

	/// <summary>
	/// Makes the dragon untargetable: invincible, collider off and team marker hidden, then
	/// flyAnimation begins. While in START_FLYING, FindNextMove returns at once and other bots drop
	/// it as a target; StopFlying or a reset leaves the state.
	/// </summary>
	private void StartFlying () {
		invincible = true;
		currentMovementState = MovementState.START_FLYING;
		thisCollider.enabled = false;
		teamSpriteRenderer.enabled = false;
		flyAnimation.Begin();
	}

	/// <summary>
	/// Undoes StartFlying: damage applies again, collider and marker return, the fire is put out,
	/// and IDLE lets the next Update pick a target.
	/// </summary>
	public void StopFlying () {
		invincible = false;
		currentMovementState = MovementState.IDLE;
		animator.SetBool(AnimationHash.FLY, false);
		ResetDragonWeapon();
		Animation_Idle();
		teamSpriteRenderer.enabled = true;
		thisCollider.enabled = true;
	}

	/// <summary>
	/// Example with walkBackDistance 1.5, hitDistance 3 and walkDistance 10: at 1 the bot backs
	/// off, at 2.5 it attacks, at 6 it walks if the target's walkBackDistance is below 3, and at 12
	/// it runs.
	/// </summary>
	private void HandleTargetDistance () {
		dist = targetEnemy.playerMovement.GetColliderDistance(thisTR.position);

		// if the target is close(<=walkBackDistance)
		if (dist <= walkBackDistance) {
			// if player is inside wall, attack
			if (IsOutOfBounds()) {
				// A bot inside a wall cannot retreat, so it fights in place and clears the
				// walk-back timer.
				currentMovementState = MovementState.ATTACK;
				lastTime_WalkBack = -100f;
			// else try move backward at least for timeBetween_WalkBack time
			}else{
				// While the target stays this close, the bot backs away for just over 0.1 s,
				// attacks for one update, then the cleared timer starts a new walk-back, so it
				// alternates. Between those points no branch matches and the state is left as it
				// was.
				if (lastTime_WalkBack == -100f) {
					lastTime_WalkBack = Time.time;
					currentMovementState = MovementState.MOVE_BACKWARD;
				}else if (Time.time - lastTime_WalkBack > timeBetween_WalkBack){
					currentMovementState = MovementState.ATTACK;
					lastTime_WalkBack = -100f;
				}
			}
		// if the target is far(>walkBackDistance)
		}else{
			lastTime_WalkBack = -100f;

			// for ranged horseman, start special rotating (rotate faster) if the target is close
			if (specialBotType == SpecialBotType.RANGED_HORSEMAN && dist < weaponRanged.minDist && !hasSpecialRotateSpeed) {
				// Started by name so FindNextMove can stop it with StopCoroutine.
				StartCoroutine("SpecialRotateSpeed");
			}

			// if player is close, attack
			// if player is horse or ranged horseman and has special rotate speed, don't attack
			// if target is flying, don't attack
			if (dist <= hitDistance) {
				if (!(specialBotType == SpecialBotType.HORSE && hasSpecialRotateSpeed) && !(specialBotType == SpecialBotType.RANGED_HORSEMAN && hasSpecialRotateSpeed) && targetEnemy.playerMovement.currentMovementState != MovementState.START_FLYING) {
					currentMovementState = MovementState.ATTACK;
					return;
				}
			}

			// if player is close enough, and target can't attack player, move forward
			if (dist <= walkDistance && targetEnemy.playerMovement.walkBackDistance < hitDistance) {
				currentMovementState = MovementState.MOVE_FORWARD;
			}else{
				currentMovementState = MovementState.RUN;
			}
		}
	}

	/// <summary>
	/// The aim point is the target position, one unit to the left for horses, plus the random
	/// sideways offset, flattened to this bot's height. Within about 8 degrees the body snaps onto
	/// it; otherwise it yaws at rotateSpeed toward the right side, e.g. 50 deg/s at 60 fps turns
	/// about 0.83 degrees per frame.
	/// </summary>
	private void RotateToTarget () {
		targetEnemyPos = targetEnemy.transform.position;
		if (specialBotType == SpecialBotType.HORSE) {
			// horse aims to the left of the target so they don't block each other
			targetEnemyPos -= thisTR.right;
		}

		RandomizeDir();

		// so the player doesn't aim exactly to the target
		targetEnemyPos += thisTR.right * randomDirX;

		// so the player doesn't aim to the sky or ground
		targetEnemyPos.y = thisTR.position.y;

		if (ShouldLookAt(targetEnemyPos)) {
			thisTR.LookAt(targetEnemyPos);
		}else{
			FixRotateSign(targetEnemyPos);
			// Rebuilding the rotation from yaw alone drops any pitch or roll.
			thisTR.rotation = Quaternion.Euler(0f, thisTR.rotation.eulerAngles.y + (rotateSpeed * rotateSpeedSign * Time.deltaTime), 0f);
		}

		SpecialBot_RotateToTarget();
	}

	/// <summary>
	/// Turns the cannon, catapult or ballista child separately from the body at a fixed 10 deg/s,
	/// aiming at the target's true position without the body's offsets; other types return without
	/// turning anything.
	/// </summary>
	private void SpecialBot_RotateToTarget () {
		targetEnemyPos = targetEnemy.transform.position;

		if (specialBotType == SpecialBotType.CANNON) {
			specialBotTr = specialBot_Cannon.transform;
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			specialBotTr = specialBot_Catapult.transform;
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			specialBotTr = specialBot_Ballista.transform;
		}else{
			return;
		}

		targetEnemyPos.y = specialBotTr.position.y;
		if (ShouldLookAt_Special(targetEnemyPos)) {
			specialBotTr.LookAt(targetEnemyPos);
		}else{
			FixRotateSign_Special(targetEnemyPos);
			specialBotTr.rotation = Quaternion.Euler(0f, specialBotTr.rotation.eulerAngles.y + (10f * rotateSpeedSign_Special * Time.deltaTime), 0f);
		}
	}

	/// <summary>
	/// Horse types never snap while slow-turning, so the reduced rotateSpeed governs the whole
	/// turn.
	/// </summary>
	private bool ShouldLookAt (Vector3 position) {
		if (specialBotType == SpecialBotType.HORSE || specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			if (hasSpecialRotateSpeed) {
				return false;
			}
		}
		// The dot of two unit vectors is the cosine of the angle between them, so 0.99 means
		// within about 8 degrees.
		return (Vector3.Dot(thisTR.forward, (position - thisTR.position).normalized) >= 0.99f);
	}

	private void FixRotateSign (Vector3 position) {
		// A target on the local right turns the body clockwise seen from above, which raises the
		// Euler y angle.
		rotateSpeedSign = thisTR.InverseTransformPoint(position).x > 0f ? 1 : -1;
	}

	private bool ShouldLookAt_Special (Vector3 position) {
		return (Vector3.Dot(specialBotTr.forward, (position - specialBotTr.position).normalized) >= 0.99f);
	}

	private void FixRotateSign_Special (Vector3 position) {
		rotateSpeedSign_Special = specialBotTr.InverseTransformPoint(position).x > 0f ? 1 : -1;
	}

	/// <summary>
	/// Once the current interval elapses, re-rolls both the offset and the next interval; until
	/// then randomDirX stays fixed, so the aim shifts in steps rather than every frame.
	/// </summary>
	private void RandomizeDir () {
		if ((Time.time - lastTime_RandomDir) >= timeBetween_RandomDir) {
			timeBetween_RandomDir = Random.Range(minTimeBetween_RandomDir, maxTimeBetween_RandomDir);
			lastTime_RandomDir = Time.time;
			randomDirX = Random.Range(minRandomDirX, maxRandomDirX);
		}
	}

	/// <summary>
	/// The ranged horseman passes twice weaponRanged.minDist as the third argument, e.g. minDist 8
	/// gives 16.
	/// </summary>
	private void CheckForTarget () {
		if (specialBotType != SpecialBotType.RANGED_HORSEMAN) {
			targetEnemy = gameController.GetNearestTarget(thisTR.position, this);
		}else{
			// ranged horseman only searches for target within his weapon minimum distance
			targetEnemy = gameController.GetNearestTarget(thisTR.position, this, weaponRanged.minDist * 2f);
		}
	}

	/// <summary>
	/// Applies the damage through the two-argument overload, then may retarget onto the attacker.
	/// Example: a current target 10 units away and an attacker 7 away give 3 &gt; 2, so the
	/// attacker becomes the target unless it is flying. changeTarget is cleared on the first call
	/// even without a switch, so later hits never retarget.
	/// </summary>
	public void ReceiveDamage (float dmg, bool canBeBlocked, BotInfo botInfo) {
		ReceiveDamage(dmg, canBeBlocked);

		// if hit by a far target (or target is null), change target
		if (changeTarget) {
			changeTarget = false;
			if (targetEnemy == null || Vector3.Distance(thisTR.position, targetEnemy.transform.position) - Vector3.Distance(thisTR.position, botInfo.transform.position) > 2f) {
				if (botInfo.playerMovement.currentMovementState != MovementState.START_FLYING) {
					targetEnemy = botInfo;
				}
			}
		}
	}

	/// <summary>
	/// Invincibility zeroes the damage but does not return, so the death check still runs. At zero
	/// or below the bot dies; otherwise the stun plays when the hit is unblockable or this bot
	/// cannot block, except for giants, horse types and bosses. Dead bots ignore hits.
	/// </summary>
	public void ReceiveDamage (float dmg, bool canBeBlocked) {
		if (invincible) {
			dmg = 0f;
		}

		if (isDead) {
			return;
		}

		m_health -= dmg;
		if (m_health <= 0f) {
			Die();
		}else if (!canBeBlocked || !canBlock) {
			if (specialBotType != SpecialBotType.GIANT && specialBotType != SpecialBotType.HORSE && specialBotType != SpecialBotType.RANGED_HORSEMAN && !isBoss) {
				Animation_GetHit();
			}
		}
	}

	/// <summary>
	/// Guarded by isDead so it runs once per life. It passes the camera on if it was watching this
	/// bot, stops melee, detonates an unexploded bomb, reports the death with the bot's team, then
	/// turns off collider, physics and any siege collider.
	/// </summary>
	public void Die () {
		if (isDead) {
			return;
		}

		if (hasCameraOnHead) {
			hasCameraOnHead = false;
			uimanager.NextCamera();
		}

		isDead = true;

		if (weaponMelee != null) {
			weaponMelee.canAttack = false;
		}
		if (weaponMelee2 != null) {
			weaponMelee2.canAttack = false;
		}
		if (weaponBomb != null) {
			if (!weaponBomb.exploded) {
				weaponBomb.Explode();
			}
			weaponBomb.Reset();
		}

		gameController.BotDied(isPlayer);

		Animation_Die();
		teamSpriteRenderer.gameObject.SetActive(false);
		thisCollider.enabled = false;
		thisRB.isKinematic = true;

		if (specialBotType == SpecialBotType.CANNON) {
			specialBot_Cannon.collider.enabled = false;
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			specialBot_Catapult.collider.enabled = false;
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			specialBot_Ballista.collider.enabled = false;
		}else if (specialBotType == SpecialBotType.DRAGON) {
			specialBot_Dragon.fireAudio.Stop();
		}
		
	}

	/// <summary>
	/// Clears ATTACK and MOVE on the body and the move flags on the mount or siege animator; it
	/// skips when the body Animator is not yet initialised.
	/// </summary>
	private void Animation_Idle () {
		if (!animator.isInitialized) {
			return;
		}

		animator.SetBool(AnimationHash.ATTACK, false);
		animator.SetBool(AnimationHash.MOVE, false);

		if (specialBotType == SpecialBotType.CANNON) {
			specialBot_Cannon.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Cannon.animator.SetBool(AnimationHash.MOVE, false);
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			specialBot_Catapult.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Catapult.animator.SetBool(AnimationHash.MOVE, false);
		}else if (specialBotType == SpecialBotType.HORSE) {
			specialBot_Horse.animator.SetBool(AnimationHash.MOVE, false);
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			specialBot_Ballista.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Ballista.animator.SetBool(AnimationHash.MOVE, false);
		}else if (specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			specialBot_Horse.animator.SetBool(AnimationHash.MOVE, false);
		}
	}

	/// <summary>
	/// Horse types keep the mount's MOVE on so it animates running, matching the forward movement
	/// NextMove applies during ATTACK.
	/// </summary>
	private void Animation_Attack () {
		animator.SetBool(AnimationHash.ATTACK, true);
		animator.SetBool(AnimationHash.MOVE, false);

		if (specialBotType == SpecialBotType.CANNON) {
			specialBot_Cannon.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Cannon.animator.SetBool(AnimationHash.MOVE, false);
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			specialBot_Catapult.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Catapult.animator.SetBool(AnimationHash.MOVE, false);
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			specialBot_Ballista.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Ballista.animator.SetBool(AnimationHash.MOVE, false);
		}else if (specialBotType == SpecialBotType.HORSE || specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			specialBot_Horse.animator.SetBool(AnimationHash.MOVE, true);
		}
	}

	/// <summary>
	/// speed 0 is run, 1 is walk forward and -1 is walk backward, as NextMove passes them, and goes
	/// into the SPEED parameter. Siege animators only tell forward (MOVE) from backward
	/// (MOVE_BACK); mounts just set MOVE.
	/// </summary>
	private void Animation_Move (int speed) {
		animator.SetBool(AnimationHash.MOVE, true);
		animator.SetInteger(AnimationHash.SPEED, speed);
		animator.SetBool(AnimationHash.ATTACK, false);

		if (specialBotType == SpecialBotType.CANNON) {
			if (speed == 1 || speed == 0) {
				specialBot_Cannon.animator.SetBool(AnimationHash.MOVE_BACK, false);
				specialBot_Cannon.animator.SetBool(AnimationHash.MOVE, true);
			}else if (speed == -1) {
				specialBot_Cannon.animator.SetBool(AnimationHash.MOVE, false);
				specialBot_Cannon.animator.SetBool(AnimationHash.MOVE_BACK, true);
			}
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			if (speed == 1 || speed == 0) {
				specialBot_Catapult.animator.SetBool(AnimationHash.MOVE_BACK, false);
				specialBot_Catapult.animator.SetBool(AnimationHash.MOVE, true);
			}else if (speed == -1) {
				specialBot_Catapult.animator.SetBool(AnimationHash.MOVE, false);
				specialBot_Catapult.animator.SetBool(AnimationHash.MOVE_BACK, true);
			}
		}else if (specialBotType == SpecialBotType.HORSE) {
			specialBot_Horse.animator.SetBool(AnimationHash.MOVE, true);
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			if (speed == 1 || speed == 0) {
				specialBot_Ballista.animator.SetBool(AnimationHash.MOVE_BACK, false);
				specialBot_Ballista.animator.SetBool(AnimationHash.MOVE, true);
			}else if (speed == -1) {
				specialBot_Ballista.animator.SetBool(AnimationHash.MOVE, false);
				specialBot_Ballista.animator.SetBool(AnimationHash.MOVE_BACK, true);
			}
		}else if (specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			specialBot_Horse.animator.SetBool(AnimationHash.MOVE, true);
		}
	}

	/// <summary>
	/// Records the time for FindNextMove's 0.4 s freeze and sets both state fields to GET_HIT so
	/// NextMove starts no other animation meanwhile; the next state chosen afterwards differs and
	/// restarts movement animation.
	/// </summary>
	private void Animation_GetHit () {
		lastTime_GetHit = Time.time;
		currentMovementState = MovementState.GET_HIT;
		lastMovementState = MovementState.GET_HIT;
		animator.SetBool(AnimationHash.ATTACK, false);
		animator.SetBool(AnimationHash.MOVE, false);
		animator.SetTrigger(AnimationHash.GET_HIT);

		if (specialBotType == SpecialBotType.CANNON) {
			specialBot_Cannon.animator.SetBool(AnimationHash.MOVE, false);
			specialBot_Cannon.animator.SetBool(AnimationHash.MOVE_BACK, false);
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			specialBot_Catapult.animator.SetBool(AnimationHash.MOVE, false);
			specialBot_Catapult.animator.SetBool(AnimationHash.MOVE_BACK, false);
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			specialBot_Ballista.animator.SetBool(AnimationHash.MOVE, false);
			specialBot_Ballista.animator.SetBool(AnimationHash.MOVE_BACK, false);
		}
	}

	/// <summary>
	/// AlwaysAnimate keeps the death animation running off screen; ResetVariables restores
	/// CullUpdateTransforms. Pending ATTACK triggers on siege animators are cleared before DIE,
	/// dragons put out their fire and mages stop the charge effect.
	/// </summary>
	private void Animation_Die () {
		animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		animator.SetBool(AnimationHash.ATTACK, false);
		animator.SetBool(AnimationHash.MOVE, false);
		animator.SetTrigger(AnimationHash.DIE);

		if (specialBotType == SpecialBotType.CANNON) {
			specialBot_Cannon.animator.SetBool(AnimationHash.MOVE, false);
			specialBot_Cannon.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Cannon.animator.ResetTrigger(AnimationHash.ATTACK);
			specialBot_Cannon.animator.SetTrigger(AnimationHash.DIE);
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			specialBot_Catapult.animator.SetBool(AnimationHash.MOVE, false);
			specialBot_Catapult.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Catapult.animator.ResetTrigger(AnimationHash.ATTACK);
			specialBot_Catapult.animator.SetTrigger(AnimationHash.DIE);
		}else if (specialBotType == SpecialBotType.HORSE) {
			specialBot_Horse.animator.SetBool(AnimationHash.MOVE, false);
			specialBot_Horse.animator.SetTrigger(AnimationHash.DIE);
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			specialBot_Ballista.animator.SetBool(AnimationHash.MOVE, false);
			specialBot_Ballista.animator.SetBool(AnimationHash.MOVE_BACK, false);
			specialBot_Ballista.animator.ResetTrigger(AnimationHash.ATTACK);
			specialBot_Ballista.animator.SetTrigger(AnimationHash.DIE);
		}else if (specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			specialBot_Horse.animator.SetBool(AnimationHash.MOVE, false);
			specialBot_Horse.animator.SetTrigger(AnimationHash.DIE);
		}else if (specialBotType == SpecialBotType.DRAGON) {
			ResetDragonWeapon();
		}else if (specialBotType == SpecialBotType.MAGE) {
			specialBot_Mage.chargeParticle.Stop();
		}
	}

	/// <summary>
	/// Sets the body's FLY flag and puts out any dragon fire; it skips when the Animator is not yet
	/// initialised.
	/// </summary>
	private void Animation_StartFlying () {
		if (!animator.isInitialized) {
			return;
		}

		animator.SetBool(AnimationHash.ATTACK, false);
		animator.SetBool(AnimationHash.MOVE, false);
		animator.SetBool(AnimationHash.FLY, true);
		ResetDragonWeapon();
	}

	/// <summary>
	/// Fires both melee weapons; horse types then start the slow turn, so FindNextMove keeps them
	/// running for 3 to 6 s before targeting again.
	/// </summary>
	public void AnimationEvent_AttackMelee () {
		AttackMelee1();
		AttackMelee2();

		if (specialBotType == SpecialBotType.HORSE || specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			if (!hasSpecialRotateSpeed) {
				StartCoroutine("SpecialRotateSpeed");
			}
		}
	}

	public void AnimationEvent_AttackMelee1 () {
		AttackMelee1();
	}

	public void AnimationEvent_AttackMelee2 () {
		AttackMelee2();
	}

	/// <summary>
	/// Dragon breath plays its particles and grows the weapon's Z scale to 10 over 0.5 s with
	/// DOTween; on the ground it deals damage over time, in the air it makes a single Attack.
	/// </summary>
	private void AttackMelee1 () {
		if (weaponMelee != null) {
			if (specialBotType == SpecialBotType.DRAGON) {
				specialBot_Dragon.particle.Play();
				specialBot_Dragon.weapon.DOScaleZ(10f, 0.5f);
				if (currentMovementState != MovementState.START_FLYING) {
					weaponMelee.AttackDPS();
				}else{
					weaponMelee.Attack();
				}
				if(playAudioType == PlayAudioType.DRAGON){
					specialBot_Dragon.fireAudio.Play();
				}
			}else{
				weaponMelee.Attack();
			}
		}
	}

	private void AttackMelee2 () {
		if (weaponMelee2 != null) {
			weaponMelee2.Attack();
		}
	}

	/// <summary>
	/// Shrinks the flame to zero over 0.2 s and stops its particle and sound; used on reset events,
	/// death, and the start and end of flight.
	/// </summary>
	private void ResetDragonWeapon () {
		specialBot_Dragon.weapon.DOScaleZ(0f, 0.2f);
		specialBot_Dragon.particle.Stop();
		specialBot_Dragon.fireAudio.Stop();
	}

	/// <summary>
	/// Ignored without a ranged weapon or a target. A cannon triggers its own attack animation and
	/// fires straight; catapult and ballista only trigger their animator in this method; other
	/// types fire through AttackRanged(false).
	/// </summary>
	public void AnimationEvent_AttackRanged () {
		if (weaponRanged != null && targetEnemy != null) {
			if (specialBotType == SpecialBotType.CANNON) {
				specialBot_Cannon.animator.SetTrigger(AnimationHash.ATTACK);

				AttackRanged(true);
			}else if (specialBotType == SpecialBotType.CATAPULT) {
				specialBot_Catapult.animator.SetTrigger(AnimationHash.ATTACK);
			}else if (specialBotType == SpecialBotType.BALLISTA) {
				specialBot_Ballista.animator.SetTrigger(AnimationHash.ATTACK);
			}else{
				AttackRanged(false);
			}
		}
	}

	public void AnimationEvent_AttackRanged2 () {
		if (weaponRanged2 != null && targetEnemy != null) {
			if (specialBotType == SpecialBotType.MAGE) {
				AttackRanged2(false);
			}
		}
	}

	/// <summary>
	/// Switches to a straight shot when the target is more than about 37 degrees off forward (dot
	/// below 0.8), otherwise aims at the target position; both paths get the current distance and
	/// the team. It then plays the type's fire sound, and a mage's charge effect stops.
	/// </summary>
	public void AttackRanged (bool straightAttack) {
		if (targetEnemy == null) {
			return;
		}

		if (!straightAttack) {
			if (Vector3.Dot(thisTR.forward, (targetEnemy.transform.position - thisTR.position).normalized) < 0.8f) {
				straightAttack = true;
			}
		}
		if(!straightAttack){
			weaponRanged.Attack(Vector3.Distance(transform.position, targetEnemy.transform.position), targetEnemy.transform.position, isPlayer);
		}else{
			weaponRanged.StraightAttack(Vector3.Distance(transform.position, targetEnemy.transform.position), isPlayer);
		}

		if(playAudioType == PlayAudioType.ARROW){
			audioBattleManager.PlayAudio_FireArrow(thisTR.position);
		}else if(playAudioType == PlayAudioType.PISTOL){
			audioBattleManager.PlayAudio_FirePistol(thisTR.position);
		}else if(playAudioType == PlayAudioType.MUSKET){
			audioBattleManager.PlayAudio_FireMusket(thisTR.position);
		}else if(playAudioType == PlayAudioType.CANNON){
			audioBattleManager.PlayAudio_FireCannon(thisTR.position);
		}else if(playAudioType == PlayAudioType.CATAPULT){
			audioBattleManager.PlayAudio_FireCatapult(thisTR.position);
		}else if(playAudioType == PlayAudioType.BALLISTA){
			audioBattleManager.PlayAudio_FireBallista(thisTR.position);
		}else if(playAudioType == PlayAudioType.MAGE){
			audioBattleManager.PlayAudio_FireMage(thisTR.position);
		}

		if (specialBotType == SpecialBotType.MAGE) {
			specialBot_Mage.chargeParticle.Stop();
		}
	}

	/// <summary>
	/// Same aiming rule and sounds for the second ranged weapon, reached by mages through
	/// AnimationEvent_AttackRanged2; it leaves the charge effect running.
	/// </summary>
	public void AttackRanged2 (bool straightAttack) {
		if (targetEnemy == null) {
			return;
		}

		if (!straightAttack) {
			if (Vector3.Dot(thisTR.forward, (targetEnemy.transform.position - thisTR.position).normalized) < 0.8f) {
				straightAttack = true;
			}
		}
		if (!straightAttack) {
			weaponRanged2.Attack(Vector3.Distance(transform.position, targetEnemy.transform.position), targetEnemy.transform.position, isPlayer);
		}else{
			weaponRanged2.StraightAttack(Vector3.Distance(transform.position, targetEnemy.transform.position), isPlayer);
		}

		if(playAudioType == PlayAudioType.ARROW){
			audioBattleManager.PlayAudio_FireArrow(thisTR.position);
		}else if(playAudioType == PlayAudioType.PISTOL){
			audioBattleManager.PlayAudio_FirePistol(thisTR.position);
		}else if(playAudioType == PlayAudioType.MUSKET){
			audioBattleManager.PlayAudio_FireMusket(thisTR.position);
		}else if(playAudioType == PlayAudioType.CANNON){
			audioBattleManager.PlayAudio_FireCannon(thisTR.position);
		}else if(playAudioType == PlayAudioType.CATAPULT){
			audioBattleManager.PlayAudio_FireCatapult(thisTR.position);
		}else if(playAudioType == PlayAudioType.BALLISTA){
			audioBattleManager.PlayAudio_FireBallista(thisTR.position);
		}else if(playAudioType == PlayAudioType.MAGE){
			audioBattleManager.PlayAudio_FireMage(thisTR.position);
		}
	}

	/// <summary>
	/// Resets both melee weapons and, for dragons, puts out the flame.
	/// </summary>
	public void AnimationEvent_Reset () {
		if (weaponMelee != null) {
			weaponMelee.Reset();
		}
		if (weaponMelee2 != null) {
			weaponMelee2.Reset();
		}
		if (specialBotType == SpecialBotType.DRAGON) {
			ResetDragonWeapon();
		}
	}

	/// <summary>
	/// Giant impact event: id 1 places the particle under weaponMelee2 and id 2 under weaponMelee,
	/// with y forced to 0; other ids play no particle but can still play the sound, which
	/// lastTime_HittedTarget limits to once per second.
	/// </summary>
	public void AnimationEvent_HitGround (int id) {
		if (specialBotType == SpecialBotType.GIANT) {
			Vector3 pos;
			if (id == 1) {
				pos = weaponMelee2.transform.position;
				pos.y = 0f;
				particles_Manager.PlayGiantParticle(pos);
			}else if (id == 2) {
				pos = weaponMelee.transform.position;
				pos.y = 0f;
				particles_Manager.PlayGiantParticle(pos);
			}

			// battle audio
			if ((Time.time - lastTime_HittedTarget) >= timeBetween_HittedTarget) {
				lastTime_HittedTarget = Time.time;
				audioBattleManager.PlayAudio_GiantHit(thisTR.position);
			}
		}
	}

	/// <summary>
	/// Freezes the final pose by disabling the body and mount or siege animators; ResetVariables
	/// and ResetAnimator enable them again.
	/// </summary>
	public void AnimationsCompleted () {
		animator.enabled = false;

		if (specialBotType == SpecialBotType.CANNON) {
			specialBot_Cannon.animator.enabled = false;
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			specialBot_Catapult.animator.enabled = false;
		}else if (specialBotType == SpecialBotType.HORSE) {
			specialBot_Horse.animator.enabled = false;
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			specialBot_Ballista.animator.enabled = false;
		}else if (specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			specialBot_Horse.animator.enabled = false;
		}
	}

	public void AnimationEvent_Charge () {
		if (specialBotType == SpecialBotType.MAGE) {
			specialBot_Mage.chargeParticle.Play();
		}
	}

	/// <summary>
	/// Every 3 to 30 s picks runSpeed within 25 percent of the starting value, e.g. 10 gives 7.5 to
	/// 12.5; the loop ends once the bot is dead.
	/// </summary>
	private IEnumerator RandomizeRunSpeed () {
		while (!isDead) {
			runSpeed = startRunSpeed + (startRunSpeed * Random.Range(-0.25f, 0.25f));
			yield return new WaitForSeconds(Random.Range(3f, 30f));
		}
	}

	private IEnumerator RandomizeWalkSpeed () {
		while (!isDead) {
			walkSpeed = startWalkSpeed + (startWalkSpeed * Random.Range(-0.25f, 0.25f));
			yield return new WaitForSeconds(Random.Range(3f, 30f));
		}
	}

	/// <summary>
	/// Only raises the turn rate: a start of 50 gives 50 to 150 deg/s. It skips while slow-turning
	/// so specialRotateSpeed is not overwritten.
	/// </summary>
	private IEnumerator RandomizeRotateSpeed () {
		while (!isDead) {
			if (!hasSpecialRotateSpeed) {
				rotateSpeed = startRotateSpeed + (startRotateSpeed * Random.Range(0f, 2f));
			}
			yield return new WaitForSeconds(Random.Range(3f, 30f));
		}
	}

	/// <summary>
	/// Slow turn lasting 3 to 6 s; when FindNextMove stops it by name early, it calls
	/// EndSpecialRotateSpeed itself.
	/// </summary>
	private IEnumerator SpecialRotateSpeed () {
		hasSpecialRotateSpeed = true;
		rotateSpeed = specialRotateSpeed;
		yield return new WaitForSeconds(Random.Range(3f, 6f));
		EndSpecialRotateSpeed();
	}

	/// <summary>
	/// Puts back the starting turn rate, dropping any randomised rate until the next roll, and
	/// picks a fresh nearest target.
	/// </summary>
	private void EndSpecialRotateSpeed () {
		rotateSpeed = startRotateSpeed;
		CheckForTarget();
		hasSpecialRotateSpeed = false;
	}

	/// <summary>
	/// Revives the bot for another round. StopAllCoroutines also ends the speed randomisers, so
	/// Begin must run again to restart them.
	/// </summary>
	public void ResetEverything () {
		StopAllCoroutines();
		ResetVariables();
		ResetAnimator();
		teamSpriteRenderer.gameObject.SetActive(true);
		if (weaponBomb != null) {
			weaponBomb.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Refills health and clears target, flight, camera and slow-turn flags; collider and physics
	/// come back on after Die turned them off.
	/// </summary>
	private void ResetVariables () {
		animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
		animator.enabled = true;
		thisCollider.enabled = true;
		thisRB.isKinematic = false;
		hasFlought = false;
		hasCameraOnHead = false;
		hasSpecialRotateSpeed = false;
		rotateSpeed = startRotateSpeed;
		isDead = false;
		targetEnemy = null;
		m_health = health;
		lastTime_CheckFly = -100f;
		currentMovementState = MovementState.IDLE;
		lastMovementState = MovementState.IDLE;
	}

	/// <summary>
	/// Rebind returns each animator to its default parameters; cannon parts are restored from their
	/// saved state, siege colliders are enabled again and the shield's arrow count is cleared.
	/// </summary>
	private void ResetAnimator () {
		animator.Rebind();

		if (specialBotType == SpecialBotType.CANNON) {
			specialBot_Cannon.animator.enabled = true;
			specialBot_Cannon.animator.Rebind();
			foreach (SpecialBotPart part in specialBotCannonParts) {
				part.Reset();
			}
			specialBot_Cannon.collider.enabled = true;
		}else if (specialBotType == SpecialBotType.CATAPULT) {
			specialBot_Catapult.animator.enabled = true;
			specialBot_Catapult.animator.Rebind();
			specialBot_Catapult.collider.enabled = true;
		}else if (specialBotType == SpecialBotType.HORSE) {
			specialBot_Horse.animator.enabled = true;
			specialBot_Horse.animator.Rebind();
		}else if (specialBotType == SpecialBotType.SHIELD) {
			specialBot_Shield.arrowsCount = 0;
		}else if (specialBotType == SpecialBotType.BALLISTA) {
			specialBot_Ballista.animator.enabled = true;
			specialBot_Ballista.animator.Rebind();
			specialBot_Ballista.collider.enabled = true;
		}else if (specialBotType == SpecialBotType.RANGED_HORSEMAN) {
			specialBot_Horse.animator.enabled = true;
			specialBot_Horse.animator.Rebind();
		}
	}

	/// <summary>
	/// Starts the per-bot speed randomisers by name; a shield bot's shield object takes this bot's
	/// name.
	/// </summary>
	public void Begin () {
		// name shield with its owner name
		if (specialBotType == SpecialBotType.SHIELD) {
			specialBot_Shield.shield.name = name;
		}
		StartCoroutine("RandomizeRunSpeed");
		StartCoroutine("RandomizeWalkSpeed");
		StartCoroutine("RandomizeRotateSpeed");
	}

	/// <summary>
	/// Asked of the target by HandleTargetDistance with the asker's position. Long-bodied bots
	/// measure from the nearest point of their collider bounds plus 0.5, so a position inside the
	/// bounds gives 0.5.
	/// </summary>
	public float GetColliderDistance (Vector3 otherPos) {
		if (!hasLongCollider) {
			return Vector3.Distance(thisTR.position, otherPos);
		}else{
			// so a long collider creature can deal damage with the closest collider point, not with the position point
			return Vector3.Distance(thisCollider.ClosestPointOnBounds(otherPos), otherPos) + 0.5f;
		}
	}

	private bool CanMove () {
		return !stay && !isDead;
	}

	/// <summary>
	/// The arena bounds are 2D values whose y is compared with world z.
	/// </summary>
	private bool IsOutOfBounds () {
		return (thisTR.position.x < gameController.minBounds.x) ||
		(thisTR.position.z < gameController.minBounds.y) ||
		(thisTR.position.x > gameController.maxBounds.x) ||
		(thisTR.position.z > gameController.maxBounds.y);
	}

	/// <summary>
	/// The first call starts the timer; once it elapses the single chance is used up, and flight
	/// happens only when GetRemainingBots(isPlayer) returns at least 10.
	/// </summary>
	private bool ShouldFly () {
		if (hasFlought) {
			return false;
		}

		if (lastTime_CheckFly == -100f) {
			lastTime_CheckFly = Time.time;
		}

		if (Time.time - lastTime_CheckFly >= timeBetween_CheckFly) {
			hasFlought = true;
			timeBetween_CheckFly = Random.Range(minTimeBetween_CheckFly, maxTimeBetween_CheckFly);

			if (gameController.GetRemainingBots(isPlayer) < 10) {
				return false;
			}

			return true;
		}

		return false;
	}

	
	/// <summary>
	/// Depth-first, so every descendant at any depth is recorded, not only direct children.
	/// </summary>
	private void FindCannonParts (Transform trans) {
		foreach (Transform child in trans) {
			specialBotCannonParts.Add(new SpecialBotPart(child));
			FindCannonParts(child);
		}
	}

	/// <summary>
	/// Pushes the team into the marker sprite and the melee and bomb weapons; ranged weapons get
	/// the team with each shot in AttackRanged.
	/// </summary>
	public void SetIsPlayer (bool isPlayer) {
		this.isPlayer = isPlayer;
		if (teamSpriteRenderer != null) {
			teamSpriteRenderer.sprite = isPlayer ? gameController.spriteTeamBlue : gameController.spriteTeamRed;
		}
		if (weaponMelee != null) {
			weaponMelee.isPlayer = isPlayer;
		}
		if (weaponMelee2 != null) {
			weaponMelee2.isPlayer = isPlayer;
		}
		if (weaponBomb != null) {
			weaponBomb.isPlayer = isPlayer;
		}
	}

	/// <summary>
	/// Delegates to the shield component's own check.
	/// </summary>
	public bool CanPutArrow () {
		return specialBot_Shield.CheckPutArrow();
	}

	/// <summary>
	/// Plays the battle hit sound at this bot's position for the BATTLE audio type.
	/// </summary>
	public void HittedTarget () {
		if (playAudioType == PlayAudioType.BATTLE) {
			audioBattleManager.PlayAudio_Battle(thisTR.position);
		}
	}
}
