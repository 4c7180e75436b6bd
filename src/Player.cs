/*
 * Keeps a footballer's state, which other code sets and reads, and records its capsule collider's
 * height on Awake, so the collider must be added first.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public enum Player_State { MOVE_AUTOMATIC, CONTROLLING, PASSING, SHOOTING, PICK_BALL, CHANGE_DIRECTION, TACKLE, WAITING_FOR_PASS, STOLE_BALL }

	public Ball Ball;
	public bool temporallyUnselectable;
	public float currentAcceleration;
	public float originalCapsuleHeight;

	private Player_State state;

	void Awake()
	{
		originalCapsuleHeight = GetComponent<CapsuleCollider>().height;
	}

	public Player_State GetState()
	{
		return state;
	}

	public void SetState(Player_State _state)
	{
		state = _state;
	}
}
