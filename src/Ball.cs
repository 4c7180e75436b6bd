/*
 * Reads human input each frame from a joystick, keys and on-screen button flags, chooses which
 * team-mate the human controls and which opponent chases the ball, and keeps the ball in front of
 * its owner during physics steps or pulls it toward a pass target. When spawned over Photon it
 * gives itself to every player, the game controller, the camera, the goals and the pass and shoot
 * helpers. The Photon RPC methods at the end keep the game state, score, match time and owner
 * clearing the same on all clients.
 */
using UnityEngine;

public class Ball : Photon.MonoBehaviour 
{

	public GameObject owner;		//Player owner
	public GameObject inputPlayer;	//Human Owner
	public GameObject lastInputPlayer;

	public Transform shadowBall;	//shadow ball
	public Transform blobPlayerSelected;	//selector

	/// <summary>
	/// Seconds since the controlled player last changed; the nearest team-mate is only taken over
	/// once this passes 0.5.
	/// </summary>
	public float timeToSelectAgain;
	/// <summary>
	/// Candidate kept between switches, so the selector stays still instead of jumping each frame.
	/// </summary>
	public GameObject lastCandidatePlayer; //To avoid jittering

	public GameObject playerPressing { get; set; }

	//Axis Controller
	[HideInInspector]	
	public float fHorizontal;  	//Joystick Horizontal axis
	[HideInInspector]
	public float fVertical;		//Joystick Vertical axis
	[HideInInspector]
	public bool bPassButton;	//Button For Passing
	[HideInInspector]
	public bool bShootButton;	//Button For Shooting

	[HideInInspector]
	public bool pressiPhoneShootButton;
	[HideInInspector]
	public bool pressiPhonePassButton;
	[HideInInspector]
	public bool pressiPhoneShootButtonEnded;

	public Joystick_Script joystick;

	public CoreGame coreGame;

	/// <summary>
	/// Seconds the shoot button has been held without a break; it goes back to 0 in the first frame
	/// it is released.
	/// </summary>
	public float timeShootButtonPressed;

	/// <summary>
	/// While true, FixedUpdate pulls the ball toward passingDest, so passingDest must be set
	/// whenever this is.
	/// </summary>
	public bool isPassing;
	public Transform passingDest;

	public int clientID;

	void Awake()
	{
		coreGame = FindObjectOfType(typeof(CoreGame)) as CoreGame;
		isPassing = false;
		// Needs an object tagged ShadowBall in the scene, or reading .transform throws.
		shadowBall = GameObject.FindGameObjectWithTag ("ShadowBall").transform;
	}

	void Start () 
	{
		bShootButton = false;

		// The joystick is optional, and Update only reads it when it was found.
		if (GameObject.FindGameObjectWithTag ("joystick"))
			joystick = GameObject.FindGameObjectWithTag ("joystick").GetComponent<Joystick_Script> ();

		blobPlayerSelected = GameObject.FindGameObjectWithTag ("PlayerSelected").transform;



		if (PhotonNetwork.connected) 
		{
			// The master client uses the ball's own view ID and the other clients allocate a fresh
			// one, which ChangeOwnerPhoton later compares with the ball's current view ID.
			clientID = PhotonNetwork.isMasterClient ? photonView.viewID : PhotonNetwork.AllocateViewID();
		}

	}

	void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		foreach (GameObject player in coreGame.players)
		{
			player.GetComponent<Player>().Ball = this;
		}
		
		foreach (GameObject oponent in coreGame.oponents )
		{
			oponent.GetComponent<Player>().Ball = this;
		}
		
		coreGame.Ball = this;
		coreGame.GetComponent<MyCamera>().Ball = this; 
		Goal[] goals = (Goal[]) FindObjectsOfType(typeof(Goal));
		foreach (Goal goal in goals)
		{
			goal.Ball = this;
		}
		
		// The Shoot helper is only wired when a Pass helper exists.
		if (FindObjectOfType(typeof(Pass)) as Pass)
		{
			(FindObjectOfType(typeof(Pass)) as Pass).Ball = this;
			(FindObjectOfType(typeof(Shoot)) as Shoot).Ball = this;
		}
	}

	/// <summary>
	/// Runs after movement, so the shadow sits under the ball's final position for the frame, flat
	/// at height 0.1 and never rotated.
	/// </summary>
	void LateUpdate()
	{
		shadowBall.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
		shadowBall.rotation = Quaternion.identity;
	}

	void Update () 
	{
		//Getting Keyboard attributes
		fVertical = 0.0f;
		fHorizontal = 0.0f;
		if (joystick)
		{
			fVertical   += joystick.position.y;
			fHorizontal += joystick.position.x;
		}

		bPassButton = Input.GetKey(KeyCode.Z) || pressiPhonePassButton || Input.GetButton ("Fire1");
		bShootButton = Input.GetKey(KeyCode.X) || pressiPhoneShootButton || Input.GetButton ("Fire2");

	
		if ( (Input.GetKeyUp (KeyCode.X) || Input.GetButtonUp("Fire2")) )
		{
			
			if (playerPressing == owner) 
			{
			}
		}
		
		if (bShootButton) 
		{
			if ( owner ) //not the goal keeper
			{
				playerPressing = owner;
			}
			timeShootButtonPressed += Time.deltaTime;
		} 
		else 
		{
			timeShootButtonPressed = 0;
		}

			
		// In training the first player is always the one controlled, and the selector is placed
		// under it, raised 0.1.
		if (coreGame.GetState() == CoreGame.InGameState.TRAINING)
		{
			inputPlayer = coreGame.players[0];
			blobPlayerSelected.transform.position = new Vector3 (inputPlayer.transform.position.x, inputPlayer.transform.position.y + 0.1f, inputPlayer.transform.position.z);

		}
		if (coreGame.GetState () == CoreGame.InGameState.PLAYING) 
		{
			ActivateNearestPlayer();
			// The chasing opponent is only re-chosen while the ball is loose or held by a
			// PlayerTeam1 player.
			if (!owner || owner.tag == "PlayerTeam1")
			{
				ActivateNearestOponent ();
			}
		}


	}

	void FixedUpdate()
	{
		// Dribbling runs only for a field player who owns the ball and is not tackling.
		if ( (owner && !owner.GetComponent<GoalKeeper>() && owner.GetComponent<Player>().GetState() != Player.Player_State.TACKLE ))
		{
			if (owner.GetComponent<Player>().currentAcceleration > 0.1f)
			{
				// The spin grows with acceleration: at 0.5 the ball turns 10 degrees per physics
				// step about the owner's right axis.
				transform.Rotate (owner.transform.right * (20 * owner.GetComponent<Player>().currentAcceleration));
			}
			else 
			{
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}

			// Each step closes 20% of the gap to a point 0.8 units in front of the owner, so the
			// ball trails smoothly rather than snapping.
			transform.position =  Vector3.Lerp(transform.position, owner.transform.position + owner.transform.forward*0.8f, 0.2f);
			owner.GetComponent<CapsuleCollider>().height =  owner.GetComponent<Player>().originalCapsuleHeight/2;
		}
		
		if (isPassing)
		{
			Vector3 sensor = (passingDest.position - transform.position);
			float distance = sensor.magnitude;
			// The pull is the distance times 2.5: with the ball 4 units from the target, the force
			// is 10 toward it.
			GetComponent<Rigidbody>().AddForce (sensor.normalized * distance * 2.5f);
		}
	}

	/// <summary>
	/// Every eligible opponent is first set to MOVE_AUTOMATIC, then only the nearest one is
	/// switched to STOLE_BALL, so exactly one chases. Opponents that are unselectable, tackling or
	/// waiting for a pass keep their state.
	/// </summary>
	void ActivateNearestOponent()
	{
		float minDistance = 100000;
		GameObject nearestPlayer = null;
		foreach (GameObject oponent in coreGame.oponents)
		{
			Player opponentPlayer = oponent.GetComponent<Player>();
			if ( !opponentPlayer.temporallyUnselectable 
			    && opponentPlayer.GetState() != Player.Player_State.TACKLE
			    && opponentPlayer.GetState() != Player.Player_State.WAITING_FOR_PASS) 
			{
				oponent.GetComponent<Player>().SetState(Player.Player_State.MOVE_AUTOMATIC);
				// The distance is measured in the ball's local space, which ranks the candidates
				// the same as world distance while the ball's scale is uniform.
				Vector3 sensor = transform.InverseTransformPoint(oponent.transform.position);
				float distance = sensor.magnitude;
				
				if ( distance < minDistance )
				{
					minDistance = distance;
					nearestPlayer = oponent;
				}
			}
		}
		
		if (nearestPlayer) 
		{
			nearestPlayer.GetComponent<Player>().SetState(Player.Player_State.STOLE_BALL);
		}
	}

	void ActivateNearestPlayer()
	{
		lastInputPlayer = inputPlayer;
		float minDistance = 1000000;
		GameObject nearestPlayer = null;
		foreach (GameObject player in coreGame.players)
		{
			Player playerS = player.GetComponent<Player>();
			if (!playerS.temporallyUnselectable)
			{
				Vector3 sensor = transform.InverseTransformPoint(player.transform.position);
				float distance = sensor.magnitude;
											
				if ( distance < minDistance )
				{
					minDistance = distance;
					nearestPlayer = player;
				}
			}
		}
		// At 60 fps the switch happens about every 31 frames. Between switches the last candidate
		// is reused. If every player is unselectable, inputPlayer becomes null at the next switch.
		timeToSelectAgain += Time.deltaTime;
		if (timeToSelectAgain > 0.5f)
		{

			inputPlayer = nearestPlayer;
			timeToSelectAgain = 0;
		}
		else
		{
			nearestPlayer  = lastCandidatePlayer;
		}
		lastCandidatePlayer = nearestPlayer;
		// Only a PlayerTeam1 player gets the selector and the CONTROLLING state.
		if (inputPlayer != null && nearestPlayer != null && inputPlayer.tag == "PlayerTeam1" )
		{
			//player selector


			blobPlayerSelected.transform.position = new Vector3 (nearestPlayer.transform.position.x, nearestPlayer.transform.position.y + 0.1f, nearestPlayer.transform.position.z);
			blobPlayerSelected.GetComponent<RotateSelector>().player = inputPlayer.GetComponent<Player>();
								   			   
			// A player who is busy passing, shooting, picking up the ball, turning, tackling or
			// waiting for a pass is not forced back to CONTROLLING.
			if (inputPlayer.GetComponent<Player>().GetState() != Player.Player_State.PASSING
			    && inputPlayer.GetComponent<Player>().GetState() != Player.Player_State.SHOOTING
			    && inputPlayer.GetComponent<Player>().GetState() != Player.Player_State.PICK_BALL
			    && inputPlayer.GetComponent<Player>().GetState() != Player.Player_State.CHANGE_DIRECTION
			    && inputPlayer.GetComponent<Player>().GetState() != Player.Player_State.TACKLE
			    && inputPlayer.GetComponent<Player>().GetState() != Player.Player_State.WAITING_FOR_PASS) 
			{
				inputPlayer.GetComponent<Player>().SetState(Player.Player_State.CONTROLLING);	
			}
		}
	}

	void OnCollisionEnter(Collision coll)
	{
		if ( coll.gameObject.tag == "Scenary" && owner)
		{
			// A held ball that hits the scenery is pushed out along the contact normal by 1.5
			// radii, so it doesn't sink into the wall.
			transform.position += (coll.contacts[0].normal * GetComponent<SphereCollider>().radius * 1.5f);
		}
		
		if (coll.relativeVelocity.magnitude > 1.0f)
		{
			// The volume scales with impact speed, for example 15 gives 0.5. Impacts of 1 or
			// slower make no sound.
			GetComponent<AudioSource>().volume = coll.relativeVelocity.magnitude/30.0f;
			GetComponent<AudioSource>().Play();
		}
	}

	#region PHOTON METHOD

	[PunRPC]
	void SetAllPlayersBall()
	{
		foreach (GameObject player in coreGame.players)
		{
			player.GetComponent<Player>().Ball = this;
		}
		
		foreach (GameObject oponent in coreGame.oponents )
		{
			oponent.GetComponent<Player>().Ball = this;
		}
		
		coreGame.Ball = this;
		coreGame.GetComponent<MyCamera>().Ball = this; 
	}

	public void ChangeOwnerPhoton()
	{
		// The RPC is sent only when the client's ID differs from the current view ID, and it goes
		// to all clients, the sender included.
		if (PhotonNetwork.connected  && clientID != photonView.viewID)
		{
			photonView.RPC ("ChangeOwnerBallPhoton", PhotonTargets.All, clientID);
		}
	}

	[PunRPC]
	void ChangeOwnerBallPhoton(int ownerViewID)
	{
		photonView.viewID = ownerViewID;
	}

	public void SetOtherOwnerNull()
	{
		// The RPC goes only to the other clients, so the caller keeps its own owner.
		photonView.RPC ("RPCSetOtherOwnerNull", PhotonTargets.Others);
	}

	[PunRPC]
	void RPCSetOtherOwnerNull()
	{
		owner = null;
	}
	
	public void ChangeStateInGame(CoreGame.InGameState _stateGame)
	{
		// The state travels as an int and RPCChangeState casts it back to the enum.
		photonView.RPC ("RPCChangeState", PhotonTargets.All, (int)_stateGame);
	}
	
	[PunRPC]
	void RPCChangeState(int _stateG)
	{
		coreGame.SetState((CoreGame.InGameState)_stateG);
	}
	
	public void SetScorer(int _local, int _visit)
	{
		photonView.RPC ("RPCSetScorer", PhotonTargets.All, _local, _visit);
	}
	
	[PunRPC]
	void RPCSetScorer(int _local, int _visit, PhotonMessageInfo info)
	{
		coreGame.score_local = _local;
		coreGame.score_visiting = _visit;
	}
	
	
	public void SetTime()
	{
		// Sends the caller's current match time, which every client then takes as its own.
		photonView.RPC ("RPCSetTime", PhotonTargets.All, coreGame.scorerTime.timeMatch);
	}
	
	[PunRPC]
	void RPCSetTime(float _time, PhotonMessageInfo info)
	{
		coreGame.scorerTime.timeMatch = _time;
	}


	#endregion
}
