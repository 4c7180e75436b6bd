using UnityEngine;

public class Area : MonoBehaviour
{
	public GoalKeeper goalkeeper;
	private CoreGame coreGame;

	// Use this for initialization
	void Start ()
	{
		coreGame = FindObjectOfType(typeof(CoreGame)) as CoreGame;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The goalkeeper returns to its post once it is more than 5 units from this area, unless
		// it is mid-dive.
		if ((goalkeeper.transform.position - transform.position).magnitude > 5 && !coreGame.CheckIfGKisFlying(goalkeeper))
		{
			goalkeeper.SetState(GoalKeeper.GoalKeeper_State.GO_ORIGIN_GOALKEEPER);
		}
	}
}
