// The game's start: it does Unity's part. It builds each scene as the Unity scene and its inspector hold it,
// plays frames and turns typed lines into clicks, keys and the on-screen joystick.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// The order here sets the order of Flags and Kits, so the index that the flag command finds
	/// with Array.IndexOf picks the matching sprite; for example, "Spain" is index 7 and gives
	/// Flags[7].
	/// </summary>
	static readonly string[] Countries = { "Argentina", "Brazil", "EEUU", "England", "France", "Germany", "Italy", "Spain" };
	/// <summary>
	/// These are the only names that press and release accept, and the match is case-sensitive;
	/// Input stores them as strings, so "Escape", "P", "X" and "Z" must spell the KeyCode names
	/// exactly for GetKey to see them.
	/// </summary>
	static readonly string[] Keys = { "Z", "X", "P", "Escape", "Fire1", "Fire2" };
	/// <summary>
	/// Each sprite and material is named exactly after its country, because Fill builds field names
	/// from asset.name.
	/// </summary>
	static readonly Sprite[] Flags = Countries.Select(c => new Sprite { name = c }).ToArray();
	static readonly Material[] Kits = Countries.Select(c => new Material { name = c }).ToArray();
	/// <summary>
	/// This is static, so the flag chosen in the menu lives through scene reloads; Match shows it
	/// on the scoreboard, and it starts as Flags[0], "Argentina".
	/// </summary>
	static Sprite picked = Flags[0];
	/// <summary>
	/// Set when Application.Quit raises quitting; it ends the read loop in Main and cuts short a
	/// running wait.
	/// </summary>
	static bool quit;

	/// <summary>
	/// Runs before Main, so the sceneLoaded handler is in place before the first scene loads; each
	/// scene's objects are built only when Engine.Frame loads that scene at a frame's end.
	/// </summary>
	static Program()
	{
		Application.bundleIdentifier = "com.football.match";
		Application.quitting += () => quit = true;
		SceneManager.sceneLoaded += scene =>
		{
			// Splash only asks for MainMenu, which loads at the end of the following frame; Splash
			// gets no objects of its own.
			if (scene.name == "Splash")
				SceneManager.LoadScene("MainMenu");
			else if (scene.name == "MainMenu")
				MainMenu();
			else if (scene.name == "Football_Match")
				Match();
		};
	}

	/// <summary>
	/// LoadScene only records the next scene, and it is this Frame that loads it and runs the
	/// builder, so callers see the new scene once Load returns; the old scene's scripts still
	/// update during that frame.
	/// </summary>
	public static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	static GameObject Make(string name, string tag = null, Transform parent = null)
	{
		var go = new GameObject(name) { tag = tag };
		// The parent drives activeInHierarchy, so a child of an inactive panel is hidden from
		// PlayFrame and its button ignores clicks.
		go.transform.parent = parent;
		return go;
	}

	static GameObject Button(string name, Action onClick, Transform parent = null)
	{
		var go = Make(name, null, parent);
		go.AddComponent<Button>().onClick = onClick;
		return go;
	}

	static Text Text(string name, Transform parent = null)
	{
		return Make(name, null, parent).AddComponent<Text>();
	}

	static GameObject Image(string name)
	{
		var go = Make(name);
		go.AddComponent<Image>();
		return go;
	}

	/// <summary>
	/// The two score texts are children of the panel, so they appear and disappear with it; every
	/// panel starts hidden.
	/// </summary>
	static GameObject Panel(string name, out Text player, out Text opponent)
	{
		var panel = Image(name);
		player = Text(name + "_Player_Score", panel.transform);
		opponent = Text(name + "_Opponent_Score", panel.transform);
		panel.SetActive(false);
		return panel;
	}

	// Sets the fields prefix + country of a script to the assets named after the countries.
	static void Fill(object script, string prefix, UnityEngine.Object[] assets)
	{
		// GetField finds only public fields, and it gives null when no field is named prefix plus
		// asset name, so SetValue then throws; for example, prefix "I_" with the sprite "Spain"
		// sets the field I_Spain.
		foreach (var asset in assets)
			script.GetType().GetField(prefix + asset.name).SetValue(script, asset);
	}

	static void MainMenu()
	{
		// AddComponent runs Awake at once, before the fields below are wired, but Start waits for
		// the next frame, by which time every reference is set.
		var menu = Make("MainMenu").AddComponent<MainMenuScript>();
		menu.Sound_On_Btn = Button("Sound_On_Btn", menu.SoundsOn);
		menu.Sound_Off_Btn = Button("Sound_Off_Btn", menu.SoundsOff);
		Button("Rate_Us", menu.Rate_Us);
		Button("PrivacyBtn", () => menu.PrivacyBtn("https://football-match.example/privacy"));

		var mode = Make("ModePanel").AddComponent<ModeScript>();
		mode.Mode_text = Text("Mode_text");
		mode.Cash_Text = Text("Cash_Text");
		mode.play_Btn = Button("play_Btn", mode.Play);
		Button("Easy", mode.Easy);
		mode.Medium_Mode_Btn = Button("Medium_Mode_Btn", mode.Medium);
		mode.Hard_Mode_Btn = Button("Hard_Mode_Btn", mode.Hard);
		// Medium and Hard start locked: Shows prints them as [locked], and Click does nothing for
		// them until a script sets interactable again.
		mode.Medium_Mode_Btn.GetComponent<Button>().interactable = false;
		mode.Hard_Mode_Btn.GetComponent<Button>().interactable = false;
		mode.Med_Lock = Image("Med_Lock");
		mode.Hard_Lock = Image("Hard_Lock");
		mode.Loading = Image("Loading");
		mode.Loading.SetActive(false);
		Button("Purchase_Medium", mode.Purchase_Medium);
		Button("Purchase_Hard", mode.Purchase_Hard);
		Button("Back", mode.Back);
		Make("ButtonSound").AddComponent<AudioSource>();

		var flag = Make("Team_Flag");
		// The image shows the last flag picked, so returning to the menu keeps the earlier choice.
		flag.AddComponent<Image>().sprite = picked;
		var namePicker = flag.AddComponent<NamePicker>();
		Fill(namePicker, "", Flags);
		namePicker.Name_text = Text("Team_Name");
		var model = Make("Player_Model");
		model.AddComponent<Renderer>();
		var shirt = model.AddComponent<ShirtColourSet>();
		shirt.Canvas_Button = flag;
		Fill(shirt, "I_", Flags);
		Fill(shirt, "", Kits);
	}

	static GameObject[] Team(string name, string tag, float side)
	{
		// The three places are mirrored by side; for example, side -1 puts the home players at
		// (-5,0,0), (-15,0,-10) and (-15,0,10).
		var places = new[] { new Vector3(5, 0, 0), new Vector3(15, 0, 10), new Vector3(15, 0, -10) };
		return places.Select((place, i) =>
		{
			var go = Make(name + (i + 1), tag);
			go.transform.position = place * side;
			// The collider must exist before Player is added, because Player's Awake reads its
			// height straight away.
			go.AddComponent<CapsuleCollider>();
			go.AddComponent<Player>();
			return go;
		}).ToArray();
	}

	// The ball as Photon spawns it: each copy of it is one client's.
	public static Ball SpawnBall()
	{
		var go = Make("Ball");
		// A height of 0.11 equals the sphere's radius, so the ball rests on the ground plane at y
		// 0.
		go.transform.position = new Vector3(0, 0.11f, 0);
		go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>().radius = 0.11f;
		go.AddComponent<AudioSource>();
		// Every copy gets the same fixed viewID 1, so an RPC from any copy reaches all of them.
		go.AddComponent<PhotonView>().viewID = 1;
		var ball = go.AddComponent<Ball>();
		// This calls OnPhotonInstantiate on the ball's behaviours right after they are added,
		// before any Start runs.
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo());
		return ball;
	}

	static void Match()
	{
		var controller = Make("GameController");
		var coreGame = controller.AddComponent<CoreGame>();
		controller.AddComponent<MyCamera>();
		coreGame.scorerTime = controller.AddComponent<ScorerTime>();
		// These tags are how objects are looked up later; the stick command, for one, finds the
		// joystick by its "joystick" tag.
		Make("ShadowBall", "ShadowBall");
		Make("Selector", "PlayerSelected").AddComponent<RotateSelector>();
		Make("Joystick", "joystick").AddComponent<Joystick_Script>();
		coreGame.players = Team("Player", "PlayerTeam1", -1);
		coreGame.oponents = Team("Oponent", "PlayerTeam2", 1);
		foreach (var side in new[] { -1, 1 })
		{
			var keeper = Make(side < 0 ? "GoalKeeper1" : "GoalKeeper2");
			// The keepers stand at x -38 and 38, with each area on its keeper and each goal
			// further out at x -40 or 40.
			keeper.transform.position = new Vector3(38 * side, 0, 0);
			var area = Make("Area").AddComponent<Area>();
			area.transform.position = keeper.transform.position;
			area.goalkeeper = keeper.AddComponent<GoalKeeper>();
			Make("Goal").AddComponent<Goal>().transform.position = new Vector3(40 * side, 0, 0);
		}
		Make("Pass").AddComponent<Pass>();
		Make("Shoot").AddComponent<Shoot>();
		SpawnBall();

		var ui = Make("UI").AddComponent<UIScript>();
		ui.Cash_Text = Text("Cash_Text");
		ui.PausePanel = Panel("PausePanel", out ui.Player_Score1, out ui.Opponent_Score1);
		ui.FailPanel = Panel("FailPanel", out ui.Player_Score2, out ui.Opponent_Score2);
		ui.SuccesspanelPanel = Panel("SuccessPanel", out ui.Player_Score3, out ui.Opponent_Score3);
		ui.DrawPanel = Panel("DrawPanel", out ui.Player_Score4, out ui.Opponent_Score4);
		Button("Pause_Btn", ui.Pause_Btn);
		// Only Resume_Btn is parented to PausePanel, so it can be clicked only while that panel is
		// shown; the buttons without a parent can always be clicked.
		Button("Resume_Btn", ui.Resume_Btn, ui.PausePanel.transform);
		Button("Replay", ui.Replay);
		Button("Home", ui.Home);
		Make("ButtonSound").AddComponent<AudioSource>();

		var board = Make("Scoreboard_Flag");
		board.AddComponent<SpriteRenderer>().sprite = picked;
		var nameSetter = board.AddComponent<NameSetter>();
		Fill(nameSetter, "", Flags);
		nameSetter.Name_text = Text("Scoreboard_Name");
	}

	static string Shows(GameObject go)
	{
		// An empty result means there is nothing worth printing, and PlayFrame skips that object.
		string s = "";
		foreach (var c in go.GetComponents<Component>())
		{
			if (c is Text t) s += " \"" + t.text + "\"";
			if (c is Button b) s += b.interactable ? " [button]" : " [locked]";
			// An Image with a sprite prints its flag; one without a sprite, such as a lock, prints
			// " shown".
			if (c is Image i) s += i.sprite ? " flag " + i.sprite.name : " shown";
			if (c is SpriteRenderer r) s += " flag " + r.sprite.name;
			if (c is Renderer k) s += " kit " + (k.material ? k.material.name : "none");
			if (c is Player p) s += " " + p.GetState() + " at " + go.transform.position;
			if (c is GoalKeeper) s += " at " + go.transform.position;
			if (c is Joystick_Script j) s += " stick " + j.position;
			if (c is RotateSelector sel && sel.player) s += " under " + sel.player.gameObject.name + " at " + go.transform.position;
			// The shoot time is printed with two decimals, for example " shoot 0.40 s".
			if (c is Ball ball) s += " at " + go.transform.position + (ball.owner ? " owned by " + ball.owner.name : "")
				+ (ball.bPassButton ? " pass" : "") + (ball.bShootButton ? " shoot " + ball.timeShootButtonPressed.ToString("0.00") + " s" : "");
			if (c is ScorerTime time) s += " time " + time.timeMatch.ToString("0.00");
		}
		return s;
	}

	static string Do(string[] w)
	{
		// A missing argument becomes "", which then fails each command's own check.
		string arg = w.Length > 1 ? w[1] : "";
		float x, y = 0;
		switch (w[0])
		{
			case "click":
				// This searches every object, inactive ones included, and takes the first button
				// with that name; if the button is locked or hidden, Click does nothing, yet no
				// error is returned and a frame still plays.
				var button = Engine.objects.Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b && b.gameObject.name == arg);
				if (!button)
					return "no button " + arg;
				button.Click();
				return null;
			case "press":
			case "release":
				if (!Keys.Contains(arg))
					return "no key " + arg;
				// Pressing a key that is already held registers no new down event, because the
				// held set refuses the duplicate.
				if (w[0] == "press")
					Input.Press(arg);
				else
					Input.Release(arg);
				return null;
			case "stick":
				var stick = GameObject.FindGameObjectWithTag("joystick");
				if (!stick || w.Length < 3 || !float.TryParse(arg, out x) || !float.TryParse(w[2], out y))
					return "stick needs X Y in the match";
				// The stick keeps this position until the next stick command.
				stick.GetComponent<Joystick_Script>().position = new Vector3(x, y, 0);
				return null;
			case "flag":
				var flag = GameObject.Find("Team_Flag");
				int index = Array.IndexOf(Countries, arg);
				if (!flag || index < 0)
					return "flag needs the menu and a country";
				// picked is updated together with the image, so the next match shows this flag.
				flag.GetComponent<Image>().sprite = picked = Flags[index];
				return null;
			case "wait":
				if (!float.TryParse(arg, out x))
					return "wait needs SECONDS";
				// This counts frames, not game seconds; "wait 1" gives Round(50) = 50, so the loop
				// runs 49 frames and the PlayFrame after it makes 50, which is 1 s only when
				// timeScale is 1; values below 0.03 round to 1 and run no extra frame.
				for (int i = 1; i < MathF.Round(x / 0.02f) && !quit; i++)
					Engine.Frame();
				return null;
		}
		return "unknown command " + w[0];
	}

	public static void Main()
	{
		// This frame loads Splash, whose handler asks for MainMenu; the next Frame loads MainMenu,
		// and PlayFrame then runs and prints the menu's first frame.
		Load("Splash");
		Engine.Frame();
		PlayFrame();
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			// Runs of spaces collapse, so a blank or all-space line has no words and is skipped.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string error = Do(words);
			// A failed command prints its error and plays no frame, so the game state stays as it
			// was.
			if (error != null)
			{
				Console.WriteLine(error);
				continue;
			}
			PlayFrame();
		}
	}

	static void PlayFrame()
	{
		Engine.Frame();
		Console.WriteLine("== " + SceneManager.GetActiveScene().name + ": volume " + AudioListener.volume + ", timeScale " + Time.timeScale);
		// Only objects active in the hierarchy are listed, so hidden panels and their children are
		// left out.
		foreach (var go in Engine.Active())
		{
			string shows = Shows(go);
			if (shows != "")
				Console.WriteLine("  " + go.name + ":" + shows);
		}
	}
}
