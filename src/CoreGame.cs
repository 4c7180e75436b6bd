/*
 * Holds the match's shared state: both teams' player objects, the ball, both scores, the match
 * clock, and a PLAYING or TRAINING state that other code sets.
 */
using UnityEngine;

public class CoreGame : MonoBehaviour
{
	public enum InGameState { PLAYING, TRAINING }

	public GameObject[] players;	//tag PlayerTeam1
	public GameObject[] oponents;
	public Ball Ball;

	public int score_local;
	public int score_visiting;
	public ScorerTime scorerTime;

	private InGameState state;

	public InGameState GetState()
	{
		return state;
	}

	public void SetState(InGameState _state)
	{
		state = _state;
	}

	public bool CheckIfGKisFlying(GoalKeeper goalkeeper)
	{
		return goalkeeper.transform.position.y > 0.1f;
	}
}
