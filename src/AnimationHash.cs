/*
 * Turns each parameter name into an int once, when the class is first used, so that animator calls
 * pass these ids instead of strings.
 */
using UnityEngine;

// hashes of the animator parameters that the bots' animator controllers share
public static class AnimationHash {
	public static readonly int FLY = Animator.StringToHash("Fly");
	/// <summary>
	/// The battle loop reads this parameter every frame to decide whether a bot's attack clip is
	/// playing.
	/// </summary>
	public static readonly int ATTACK = Animator.StringToHash("Attack");
	public static readonly int MOVE = Animator.StringToHash("Move");
	public static readonly int MOVE_BACK = Animator.StringToHash("MoveBack");
	public static readonly int SPEED = Animator.StringToHash("Speed");
	public static readonly int GET_HIT = Animator.StringToHash("GetHit");
	public static readonly int DIE = Animator.StringToHash("Die");
}
