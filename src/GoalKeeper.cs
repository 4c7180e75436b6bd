/*
 * Walks the keeper back to where it stood when Start ran: in GO_ORIGIN_GOALKEEPER it moves speed
 * units per scaled second toward that spot, then snaps onto it and rests once it is within one
 * step.
 */
using UnityEngine;

public class GoalKeeper : MonoBehaviour
{
	public enum GoalKeeper_State { RESTING, GO_ORIGIN_GOALKEEPER }

	public float speed = 3.0f;
	private GoalKeeper_State state;
	private Vector3 initialPosition;

	void Start()
	{
		initialPosition = transform.position;
	}

	public void SetState(GoalKeeper_State _state)
	{
		state = _state;
	}

	void Update()
	{
		if (state == GoalKeeper_State.GO_ORIGIN_GOALKEEPER)
		{
			Vector3 way = initialPosition - transform.position;
			float step = speed * Time.deltaTime;
			if (way.magnitude <= step)
			{
				transform.position = initialPosition;
				state = GoalKeeper_State.RESTING;
			}
			else
			{
				transform.position += way.normalized * step;
			}
		}
	}
}
