/*
 * Drives the game scene by scene through a frame-stepped engine and checks menus, purchases, match
 * UI, player selection, ball physics and networked calls. Helpers load a scene, click buttons or
 * press keys, then advance one frame so the reaction is visible before the asserts run. Each test
 * starts from empty PlayerPrefs and an offline network, and tests run one at a time because
 * scenes, input, audio volume and Console output are shared static state. Frame counts convert to
 * time at 0.02 s a frame, since five frames of held Fire2 count 0.1 s.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using State = Player.Player_State;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs before every test, clearing saved prefs such as cash and bought modes and marking the
/// network offline so nothing leaks in from an earlier test.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		PhotonNetwork.connected = false;
	}

	/// <summary>
	/// Steps one frame after loading so the scene's start-up code has run; tests that must act
	/// before that first frame call Program.Load directly.
	/// </summary>
	static void Load(string scene)
	{
		Program.Load(scene);
		Engine.Frame();
	}

	static void Play(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	/// <summary>
	/// Finds the button by object name, clicks it and steps a frame; a name with no live object
	/// makes GameObject.Find return null and the call throw.
	/// </summary>
	static void Click(string name)
	{
		GameObject.Find(name).GetComponent<Button>().Click();
		Engine.Frame();
	}

	/// <summary>
	/// Holds the key down for exactly one frame; the release comes after that frame, so the next
	/// frame sees the key up.
	/// </summary>
	static void Key(string key)
	{
		Input.Press(key);
		Engine.Frame();
		Input.Release(key);
	}

	/// <summary>
	/// Captures everything written to Console while the action runs, which is how opened links and
	/// ad calls are observed.
	/// </summary>
	static string Printed(Action action)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		action();
		Console.SetOut(console);
		return output.ToString();
	}

	/// <summary>
	/// Returns the first live object of the type, or null when there is none.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;
	static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;
	static Player PlayerOf(GameObject[] team, int i) => team[i].GetComponent<Player>();

	[Fact]
	public void SoundsOffMutesAndSoundsOnUndoesIt()
	{
		Load("MainMenu");
		// Sound starts on: full volume, with only the off button present.
		Assert.Equal(1, AudioListener.volume);
		Assert.Null(GameObject.Find("Sound_On_Btn"));
		Click("Sound_Off_Btn");
		Assert.Equal(0, AudioListener.volume);
		Assert.Null(GameObject.Find("Sound_Off_Btn"));
		Click("Sound_On_Btn");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void RateUsOpensTheStorePage()
	{
		Load("MainMenu");
		// The printed output must contain the store page built from this app's bundle identifier.
		Assert.Contains("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, Printed(() => Click("Rate_Us")));
	}

	[Fact]
	public void PrivacyOpensItsLink()
	{
		Load("MainMenu");
		Assert.Contains("browser opens https://football-match.example/privacy", Printed(() => Click("PrivacyBtn")));
	}

	[Fact]
	public void EscapeQuits()
	{
		Load("MainMenu");
		bool quit = false;
		Action onQuit = () => quit = true;
		// Subscribes only around the key press and unsubscribes afterwards, so later tests are
		// unaffected.
		Application.quitting += onQuit;
		Key("Escape");
		Application.quitting -= onQuit;
		Assert.True(quit);
	}

	[Fact]
	public void OpeningShowsBoughtModesAndCash()
	{
		PlayerPrefs.SetInt("Medium", 1);
		PlayerPrefs.SetInt("Cash", 50);
		Load("MainMenu");
		Assert.True(Interactable("Medium_Mode_Btn"));
		// A bought mode loses its lock object, while unbought Hard stays disabled.
		Assert.Null(GameObject.Find("Med_Lock"));
		Assert.False(Interactable("Hard_Mode_Btn"));
		Assert.Equal("50", Shown("Cash_Text"));
		Assert.Null(GameObject.Find("play_Btn"));
	}

	[Fact]
	public void ChoosingAModeSetsItAndShowsPlay()
	{
		PlayerPrefs.SetInt("Medium", 1);
		PlayerPrefs.SetInt("Hard", 1);
		Load("MainMenu");
		Click("Hard_Mode_Btn");
		// Mode numbers follow 1 easy, 2 medium, 3 hard.
		Assert.Equal(3, GameManager.Instance.Mode);
		Assert.Equal("Hard Mode", Shown("Mode_text"));
		Assert.True(GameObject.Find("ButtonSound").GetComponent<AudioSource>().isPlaying);
		Click("Medium_Mode_Btn");
		Assert.Equal(2, GameManager.Instance.Mode);
		Click("Easy");
		Assert.Equal(1, GameManager.Instance.Mode);
		Assert.NotNull(GameObject.Find("play_Btn"));
	}

	[Fact]
	public void BuyingModesTakesCashAndUnlocks()
	{
		PlayerPrefs.SetInt("Cash", 650);
		Load("MainMenu");
		// Medium costs 200: 650 becomes 450.
		Click("Purchase_Medium");
		Assert.Equal("450", Shown("Cash_Text"));
		Assert.True(Interactable("Medium_Mode_Btn"));
		Click("Purchase_Hard");
		// Hard costs 400: 450 leaves 50, saved to prefs along with Hard set to 1.
		Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(1, PlayerPrefs.GetInt("Hard"));
	}

	[Fact]
	public void NotEnoughCashBuysNothingAndALockedModeCannotBeChosen()
	{
		// 399 is one short of Hard's 400, so the purchase fails and cash is unchanged.
		PlayerPrefs.SetInt("Cash", 399);
		Load("MainMenu");
		Click("Easy");
		Click("Purchase_Hard");
		Assert.Equal("Insufficient Cash", Shown("Mode_text"));
		Assert.Null(GameObject.Find("play_Btn"));
		Assert.False(Interactable("Hard_Mode_Btn"));
		Assert.Equal(399, PlayerPrefs.GetInt("Cash"));
		// Clicking the disabled Hard button changes nothing on screen.
		Click("Hard_Mode_Btn");
		Assert.Equal("Insufficient Cash", Shown("Mode_text"));
	}

	[Fact]
	public void BackReloadsTheMenuAndPlayLoadsTheMatchAfterFourSeconds()
	{
		Load("MainMenu");
		Click("Easy");
		Click("Back");
		// Back reloads the menu; the extra frame lets the reloaded scene start, after which the
		// mode text is empty.
		Engine.Frame();
		Assert.Equal("", Shown("Mode_text"));
		Click("Easy");
		Click("play_Btn");
		Assert.NotNull(GameObject.Find("Loading"));
		// At 0.02 s a frame, the click's frame plus 190 more stay just under four seconds, and 10
		// more cross that mark.
		Play(190);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Play(10);
		Assert.Equal("Football_Match", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void MatchShowsCashAndPAddsHundred()
	{
		PlayerPrefs.SetInt("Cash", 300);
		Load("Football_Match");
		Assert.Equal("300", Shown("Cash_Text"));
		// P adds 100 cash in the match scene, both on screen and in prefs: 300 becomes 400.
		Key("P");
		Assert.Equal("400", Shown("Cash_Text"));
		Assert.Equal(400, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndResumeBringsThemBack()
	{
		Load("Football_Match");
		Find<CoreGame>().score_local = 2;
		Click("Pause_Btn");
		var time = Find<CoreGame>().scorerTime;
		float stopped = time.timeMatch;
		Play(5);
		// Five frames while paused leave the match clock unchanged.
		Assert.Equal(stopped, time.timeMatch);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("2", Shown("PausePanel_Player_Score"));
		Click("Resume_Btn");
		Assert.Null(GameObject.Find("PausePanel"));
		Assert.Equal(1, AudioListener.volume);
		// After resume the clock runs again.
		Assert.True(time.timeMatch > stopped);
	}

	[Fact]
	public void ResultPanelsShowTheScoreAndSuccessPays()
	{
		Load("Football_Match");
		var ui = Find<UIScript>();
		Find<CoreGame>().score_visiting = 3;
		ui.Success();
		Assert.Equal("3", Shown("SuccessPanel_Opponent_Score"));
		// Cash starts at 0 because the constructor cleared prefs, so a success shows 100.
		Assert.Equal("100", Shown("Cash_Text"));
		ui.Fail();
		Assert.Equal("3", Shown("FailPanel_Opponent_Score"));
		ui.Draw();
		Assert.Equal("3", Shown("DrawPanel_Opponent_Score"));
	}

	[Fact]
	public void ReplayReloadsTheMatchAndHomeGoesToTheMenu()
	{
		Load("Football_Match");
		var coreGame = Find<CoreGame>();
		Click("Pause_Btn");
		Click("Replay");
		// Replay loads a fresh match with a new CoreGame and restores the sound that pausing
		// muted.
		Assert.NotSame(coreGame, Find<CoreGame>());
		Assert.Equal(1, AudioListener.volume);
		Engine.Frame();
		Click("Pause_Btn");
		Click("Home");
		// Home passes through Splash and reaches MainMenu one frame later.
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);
		Assert.Equal(1, AudioListener.volume);
		Engine.Frame();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PickedFlagShowsItsCountry()
	{
		Load("MainMenu");
		var picker = Find<NamePicker>();
		// Swapping the flag sprite is enough; the country name follows on the next frame.
		picker.GetComponent<Image>().sprite = picker.Germany;
		Engine.Frame();
		Assert.Equal("Germany", picker.Name_text.text);
		Program.Load("Football_Match");
		var setter = Find<NameSetter>();
		setter.GetComponent<SpriteRenderer>().sprite = setter.Italy;
		Engine.Frame();
		Assert.Equal("Italy", setter.Name_text.text);
	}

	[Fact]
	public void ModelWearsTheKitOfThePickedFlag()
	{
		Load("MainMenu");
		var shirt = Find<ShirtColourSet>();
		shirt.Canvas_Button.GetComponent<Image>().sprite = shirt.I_Spain;
		Engine.Frame();
		// Choosing the Spain flag on the canvas button puts the Spain material on the model.
		Assert.Same(shirt.Spain, shirt.GetComponent<Renderer>().material);
	}

	[Fact]
	public void KeeperFarFromHisAreaWalksBack()
	{
		Load("Football_Match");
		var keeper = Find<GoalKeeper>().transform;
		var origin = keeper.position;
		// Moved 10 units along x, the keeper is back exactly at his start after 200 frames.
		keeper.position = origin + new Vector3(10, 0, 0);
		Play(200);
		Assert.Equal(origin, keeper.position);
	}

	[Fact]
	public void KeeperInTheAirIsNotSentBack()
	{
		Load("Football_Match");
		var keeper = Find<GoalKeeper>().transform;
		// Lifted 2 units, the keeper is left where he is, even though he is also 10 units off
		// along x.
		var flying = keeper.position + new Vector3(10, 2, 0);
		keeper.position = flying;
		Play(10);
		Assert.Equal(flying, keeper.position);
	}

	[Fact]
	public void ButtonsAndJoystickReachTheBall()
	{
		Load("Football_Match");
		var ball = Find<Ball>();
		Key("Z");
		Assert.True(ball.bPassButton);
		// Holding Fire2 for five frames counts 0.1 s of shooting, and releasing it resets the
		// count to 0.
		Input.Press("Fire2");
		Play(5);
		Assert.True(ball.bShootButton);
		Assert.Equal(0.1f, ball.timeShootButtonPressed, 3);
		Input.Release("Fire2");
		Engine.Frame();
		Assert.Equal(0, ball.timeShootButtonPressed);
		// Joystick x and y pass straight through to the ball's horizontal and vertical input.
		Find<Joystick_Script>().position = new Vector3(0.5f, -1, 0);
		Engine.Frame();
		Assert.Equal(0.5f, ball.fHorizontal);
		Assert.Equal(-1, ball.fVertical);
		// With no joystick, the horizontal input falls back to 0.
		ball.joystick = null;
		Key("Z");
		Assert.Equal(0, ball.fHorizontal);
	}

	[Fact]
	public void NearestPlayerBecomesControlledWithTheSelectorUnderHim()
	{
		Load("Football_Match");
		var coreGame = Find<CoreGame>();
		var ball = Find<Ball>();
		Play(30);
		// After 30 frames the first player is nearest to the ball and controlled.
		Assert.Same(coreGame.players[0], ball.inputPlayer);
		Assert.Equal(State.CONTROLLING, PlayerOf(coreGame.players, 0).GetState());
		// Moving player 1 to (-1,0,0) makes him nearest, so control and the selector pass to him,
		// with the selector 0.1 above the ground.
		coreGame.players[1].transform.position = new Vector3(-1, 0, 0);
		Play(30);
		Assert.Same(coreGame.players[1], ball.inputPlayer);
		var selector = Find<RotateSelector>();
		Assert.Equal(new Vector3(-1, 0.1f, 0), selector.transform.position);
		Assert.Same(PlayerOf(coreGame.players, 1), selector.player);
		// Training mode returns control to the first player.
		ball.ChangeStateInGame(CoreGame.InGameState.TRAINING);
		Engine.Frame();
		Assert.Same(coreGame.players[0], ball.inputPlayer);
	}

	[Fact]
	public void BusyPlayersKeepTheirStateAndUnselectableOnesAreSkipped()
	{
		Load("Football_Match");
		var players = Find<CoreGame>().players;
		// Passing, shooting and tackling players are not overridden by selection.
		foreach (var busy in new[] { State.PASSING, State.SHOOTING, State.TACKLE })
		{
			PlayerOf(players, 0).SetState(busy);
			Play(30);
			Assert.Equal(busy, PlayerOf(players, 0).GetState());
		}
		// An unselectable player is skipped in favour of the next one.
		PlayerOf(players, 0).temporallyUnselectable = true;
		Play(30);
		Assert.Same(players[1], Find<Ball>().inputPlayer);
	}

	[Fact]
	public void NearestOpponentPressesAndTheOthersMoveOnTheirOwn()
	{
		Load("Football_Match");
		var oponents = Find<CoreGame>().oponents;
		// Opponent 0 presses the ball, the one set to CONTROLLING is switched to automatic
		// movement, and the tackling one keeps its state.
		PlayerOf(oponents, 1).SetState(State.CONTROLLING);
		PlayerOf(oponents, 2).SetState(State.TACKLE);
		Engine.Frame();
		Assert.Equal(State.STOLE_BALL, PlayerOf(oponents, 0).GetState());
		Assert.Equal(State.MOVE_AUTOMATIC, PlayerOf(oponents, 1).GetState());
		Assert.Equal(State.TACKLE, PlayerOf(oponents, 2).GetState());
	}

	[Fact]
	public void NoPressingWhileAnOpponentHasTheBall()
	{
		Program.Load("Football_Match");
		var oponents = Find<CoreGame>().oponents;
		// Set before any frame runs, so the very first update already sees an opponent owning the
		// ball.
		Find<Ball>().owner = oponents[1];
		Play(2);
		Assert.Equal(State.MOVE_AUTOMATIC, PlayerOf(oponents, 0).GetState());
	}

	[Fact]
	public void OwnersBallStaysInFrontAndRollsAndAPassPullsIt()
	{
		Load("Football_Match");
		var ball = Find<Ball>();
		var owner = Find<CoreGame>().players[0];
		ball.owner = owner;
		Play(30);
		// Owned for 30 frames, the ball settles within 0.01 of this point, the owner's collider
		// height is 1, and the ball faces +z.
		Assert.True((ball.transform.position - new Vector3(-5, 0, 0.8f)).magnitude < 0.01f);
		Assert.Equal(1, owner.GetComponent<CapsuleCollider>().height);
		Assert.Equal(new Vector3(0, 0, 1), ball.transform.forward);
		// Any acceleration starts the ball rolling, turning its forward direction away from +z.
		owner.GetComponent<Player>().currentAcceleration = 1;
		Engine.Frame();
		Assert.True(ball.transform.forward.z < 0.99f);
		ball.owner = null;
		// A pass with no owner pulls the ball toward player 1, which gives it negative z velocity.
		ball.isPassing = true;
		ball.passingDest = Find<CoreGame>().players[1].transform;
		Engine.Frame();
		Assert.True(ball.GetComponent<Rigidbody>().velocity.z < 0);
	}

	[Fact]
	public void BallIsPushedOffTheSceneryWhenOwnedAndHardHitsSound()
	{
		Load("Football_Match");
		var ball = Find<Ball>();
		// Tag spelled as the game checks it; each collision is built by hand with a +x contact
		// normal.
		var wall = new GameObject("Wall") { tag = "Scenary" };
		var start = ball.transform.position;
		Func<float, Collision> hit = speed => new Collision { gameObject = wall, contacts = new[] { new ContactPoint { normal = new Vector3(1, 0, 0) } }, relativeVelocity = new Vector3(speed, 0, 0) };
		// An unowned ball hit at speed 1 neither moves nor plays a sound.
		ball.gameObject.SendMessage("OnCollisionEnter", hit(1));
		Assert.Equal(start, ball.transform.position);
		Assert.False(ball.GetComponent<AudioSource>().isPlaying);
		ball.owner = Find<CoreGame>().players[0];
		// Owned and hit at speed 15, the ball is pushed 0.165 along the normal and plays at half
		// volume.
		ball.gameObject.SendMessage("OnCollisionEnter", hit(15));
		Assert.Equal(start.x + 0.165f, ball.transform.position.x, 4);
		Assert.True(ball.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0.5f, ball.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void ShadowStaysOnTheGroundUnderTheBall()
	{
		Load("Football_Match");
		Find<Ball>().transform.position = new Vector3(3, 2, 4);
		Engine.Frame();
		// The shadow keeps the ball's x and z but stays at height 0.1.
		Assert.Equal(new Vector3(3, 0.1f, 4), GameObject.FindGameObjectWithTag("ShadowBall").transform.position);
	}

	[Fact]
	public void SpawnedBallHandsItselfToEveryone()
	{
		// Checked straight after loading with no frame stepped, so the ball hands itself out while
		// it is spawned.
		Program.Load("Football_Match");
		var ball = Find<Ball>();
		var coreGame = Find<CoreGame>();
		Assert.Same(ball, coreGame.Ball);
		Assert.Same(ball, PlayerOf(coreGame.players, 2).Ball);
		Assert.Same(ball, PlayerOf(coreGame.oponents, 2).Ball);
		Assert.Same(ball, coreGame.GetComponent<MyCamera>().Ball);
		// Every goal in the scene must hold the same ball.
		Assert.All((Goal[])UnityEngine.Object.FindObjectsOfType(typeof(Goal)), goal => Assert.Same(ball, goal.Ball));
		Assert.Same(ball, Find<Pass>().Ball);
		Assert.Same(ball, Find<Shoot>().Ball);
	}

	[Fact]
	public void RpcsShareBallViewStateScoreAndTime()
	{
		// Marks the game online as a non-master client before loading.
		PhotonNetwork.connected = true;
		PhotonNetwork.isMasterClient = false;
		Load("Football_Match");
		var ball = Find<Ball>();
		var coreGame = Find<CoreGame>();
		PlayerOf(coreGame.oponents, 0).Ball = null;
		// With All, the RPC also reaches the sender's own object, which restores the opponent's
		// cleared Ball.
		ball.photonView.RPC("SetAllPlayersBall", PhotonTargets.All);
		Assert.Same(ball, PlayerOf(coreGame.oponents, 0).Ball);
		ball.ChangeOwnerPhoton();
		// The client ID must equal the ball's view ID and differ from 1.
		Assert.Equal(ball.clientID, ball.photonView.viewID);
		Assert.NotEqual(1, ball.clientID);
		// SetScorer(2, 1) gives the visiting side a score of 1.
		ball.SetScorer(2, 1);
		Assert.Equal(1, coreGame.score_visiting);
		coreGame.scorerTime.timeMatch = 30;
		ball.SetTime();
		Assert.Equal(30, coreGame.scorerTime.timeMatch);
		ball.ChangeStateInGame(CoreGame.InGameState.TRAINING);
		Assert.Equal(CoreGame.InGameState.TRAINING, coreGame.GetState());
	}

	[Fact]
	public void OtherOwnerNullReachesOnlyTheOtherCopy()
	{
		Load("Football_Match");
		var ball = Find<Ball>();
		// A second ball is given the same owner; only the copy must lose it, while the caller
		// keeps its own.
		var copy = Program.SpawnBall();
		ball.owner = copy.owner = Find<CoreGame>().players[0];
		ball.SetOtherOwnerNull();
		Assert.Null(copy.owner);
		Assert.NotNull(ball.owner);
	}
}
