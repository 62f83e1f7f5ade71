// The host: plays the Unity player's part for the game. It registers the Resources (blank
// placeholder prefabs and assets under the names the scripts load), builds scenes Loader and Main
// with the inspector values the scripts need, runs the frames, and hands typed commands (taps,
// keys, touches) to the scripts. See README.md for the commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part for the game from standard input. On the first Start it does three
/// things: it registers blank prefabs and textures in Resources under the names the game scripts
/// load, it registers builders for the Loader and Main scenes, and it points NTP_SERVER at a local
/// time server unless the variable is already set. Main then reads one command per line. Do splits
/// each line with Words, resolves hierarchy paths with Find and turns arguments into values with
/// Parse. It then runs frames, presses keys, sends messages, starts or ends touches, or prints
/// objects and prefs. The scene builders set the scripts' fields while Engine.Build holds Awake
/// back, so every script wakes with those values already in place.
/// </summary>
public static class Host
{
	/// <summary>
	/// Stays set, so a later Start only reloads Loader and runs one frame, without registering
	/// Resources, scenes or the time server again.
	/// </summary>
	static bool registered;

	public static void Main()
	{
		Start();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) Do(line);
	}

	/// <summary>Opens scene Loader, as the Unity player opens the first scene.</summary>
	public static void Start()
	{
		if (!registered)
		{
			registered = true;
			Engine.Build(Assets);
			Engine.scenes["Loader"] = () => Obj("LoaderObject", null, typeof(LoaderObjectScript));
			Engine.scenes["Main"] = MainScene;
			if (Environment.GetEnvironmentVariable("NTP_SERVER") == null)
				Environment.SetEnvironmentVariable("NTP_SERVER", "127.0.0.1:" + Ntp.NtpServer.Start());
		}
		Engine.Load("Loader");
		// One frame runs before the first command is read, so Loader's scripts have had Start and
		// Update.
		Engine.Frame();
	}

	/// <summary>
	/// Components are attached in the order given, and Engine.Activate and Engine.Frame walk them
	/// in that order, so the order is also the order of Awake and Update among one object's
	/// scripts.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		// The position is zeroed after parenting so that a child starts at its parent's origin; At
		// sets a world position afterwards where one is needed.
		g.transform.localPosition = Vector3.zero;
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	static GameObject Tag(this GameObject g, string tag) { g.tag = tag; return g; }
	static GameObject Off(this GameObject g) { g.SetActive(false); return g; }
	static GameObject At(this GameObject g, float x, float y) { g.transform.position = new Vector3(x, y, 0); return g; }
	/// <summary>
	/// Shortens GetComponent so that the wiring below can chain on a freshly built object.
	/// </summary>
	static T C<T>(this GameObject g) => g.GetComponent<T>();
	/// <summary>The clip that the trigger starts calls the method through an animation event.</summary>
	static GameObject Clip(this GameObject g, string trigger, string method) { g.C<Animator>().events[trigger] = method; return g; }

	/// <summary>
	/// Returns the registered object so the call can sit inside a chain, as for the Tutorial3 block
	/// that EndZone is parented to.
	/// </summary>
	static GameObject Asset(string folder, GameObject g)
	{
		Resources.Register(folder + "/" + g.name, g);
		return g;
	}

	static void Assets()
	{
		foreach (int hat in new[] { 0, 1 }) Resources.Register("Hats/Hat (" + hat + ")", new Texture2D { name = "Hat (" + hat + ")" });
		foreach (string skin in new[] { "blob1", "blob2" })
		{
			Resources.Register("Skins/" + skin, new Texture2D { name = skin });
			// Seven sprites per skin are registered under the same path as the skin's texture,
			// named blob1_0 to blob1_6 and blob2_0 to blob2_6.
			for (int i = 0; i < 7; i++) Resources.Register("Skins/" + skin, new Sprite { name = skin + "_" + i });
		}
		GameObject explosion = Asset("Effects", Obj("SmallExplosion", null));
		Asset("Effects/Burns", Obj("Burn1", null));
		Asset("Effects", Obj("Bling", null));
		GameObject ribbon = Asset("Effects", Obj("tutorialRibbon", null, typeof(SpriteRenderer)));
		// The RibbonCut child starts inactive under the ribbon prefab.
		Obj("RibbonCut", ribbon).Off();
		Asset("Capsules", Obj("Capsule", null));

		GameObject holder = Asset("Coins", Obj("CoinHolder", null, typeof(CoinSpawnScript)));
		// The coin starts inactive inside its holder. Setting its "collect" trigger makes the
		// engine call CollectCoin on the coin one frame later.
		Obj("coin", holder, typeof(CoinCollect), typeof(Animator), typeof(CircleCollider2D)).Tag("Coin").Clip("collect", "CollectCoin").Off();

		GameObject bullet = Asset("Bullets", Obj("Bullet", null, typeof(BulletScript), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D)));
		bullet.Clip("hit", "AddExplosion");
		Obj("Exhaust1", bullet);
		Obj("Exhaust2", bullet);
		var b = bullet.C<BulletScript>();
		b.SmallExplosion = explosion;
		b.speed = 30;
		b.distanceOffset = -2;
		// With the stub's AddForce, velocity grows by force / mass / 60. At mass 0.05, a force of
		// (0, 30) therefore adds 10 to the bullet's speed.
		bullet.C<Rigidbody2D>().mass = 0.05f;

		// Every block holds one hazard or pickup, so that each of them meets the blob in play.
		string[] types = { "BB", "BR", "BL", "LL", "LR", "LB", "RR", "RL", "RB" };
		foreach (string level in new[] { "Easy", "Medium", "Hard" })
			for (int i = 0; i < types.Length; i++)
			{
				GameObject block = Asset("Blocks", Obj(level + types[i] + "1", null));
				// Across the nine types, i % 5 runs 0,1,2,3,4,0,1,2,3. Each level thus gets two
				// time power-ups, two turrets, two lasers, two spikes and one trap; EasyLB1 (i =
				// 5), for example, holds a TimePowerup.
				switch (i % 5)
				{
					case 0:
						Obj("TimePowerup", block, typeof(TimePowerup), typeof(Animator), typeof(CircleCollider2D)).Tag("Powerup").Clip("Pickup", "DestroyThis").At(1, 2);
						break;
					case 1:
						// The Shoot trigger calls Turret.Shoot through a clip event. Turret.bullet
						// is the registered Bullet prefab, the one carrying the explosion, speed
						// and mass set above.
						GameObject turret = Obj("Turret", block, typeof(Turret), typeof(Animator)).Clip("Shoot", "Shoot").At(-3, 2);
						var t = turret.C<Turret>();
						t.bullet = bullet;
						t.rateOfFire = 2;
						t.startDelay = 1;
						break;
					case 2:
						GameObject laser = Obj("Laser", block, typeof(LaserScript), typeof(Animator), typeof(BoxCollider2D)).Tag("Trap");
						laser.Clip("Laserstart", "PutOn").Clip("Laserend", "PutOff");
						// Engine.Touch only sends OnTriggerEnter2D when both colliders are
						// enabled. Touching the laser therefore has no effect until something
						// enables this collider.
						laser.C<BoxCollider2D>().enabled = false;
						var l = laser.C<LaserScript>();
						l.lasercd = 2;
						l.lasertimeon = 1;
						l.delay = 0.5f;
						break;
					case 3:
						Obj("Spike", block, typeof(SpikeScript), typeof(Animator), typeof(BoxCollider2D)).At(2, 0);
						break;
					default:
						Obj("Trap", block, typeof(TrapScript), typeof(BoxCollider2D)).Tag("Trap").At(-2, 0);
						break;
				}
			}

		// A vent event: two entry pieces, the event's shaft, two exit pieces.
		Asset("Blocks/Special", Obj("SpecialVentStart1", null, typeof(VentEnterScript), typeof(BoxCollider2D))).C<VentEnterScript>().flightSpeed = 8;
		Asset("Blocks/Special", Obj("SpecialVentStart2", null, typeof(VentExitScript), typeof(BoxCollider2D)));
		Asset("Blocks/Special", Obj("SpecialVentEnd1", null, typeof(VentEnterScript), typeof(BoxCollider2D))).C<VentEnterScript>().flightSpeed = 8;
		var end = Asset("Blocks/Special", Obj("SpecialVentEnd2", null, typeof(VentExitScript), typeof(BoxCollider2D))).C<VentExitScript>();
		end.isEnd = true;
		// Only the second end piece is marked as the end; both Start pieces and SpecialVentEnd1
		// keep the script defaults apart from flightSpeed.
		end.launchForceY = 600;
		Asset("Blocks/Special", Obj("SpecialVent1", null, typeof(ventcontrols), typeof(BoxCollider2D)));

		Asset("Blocks/Tutorial", Obj("Tutorial1", null));
		Asset("Blocks/Tutorial", Obj("Tutorial2", null));
		Obj("EndZone", Asset("Blocks/Tutorial", Obj("Tutorial3", null)), typeof(TutorialEndZoneScript), typeof(BoxCollider2D)).At(0, 4);
	}

	/// <summary>
	/// Runs on every load of Main, including the reload that OverlayScript.ReloadScene asks for.
	/// Each load therefore rebuilds all of these objects with the same field values.
	/// </summary>
	static void MainScene()
	{
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraFollow)).Tag("MainCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		Obj("TurboMode", cam, typeof(Animator));
		Obj("SlowmoEffect", cam).Off();
		Obj("Airflow", cam).Off();

		// Nothing collides here, so the blob has no ground to rest on: it floats, and a jump carries it up.
		GameObject blob = Obj("char", null, typeof(MoveScript), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(SpriteSwitch)).Tag("Player").At(-1.5f, -2);
		// Rigidbody2D.Step scales gravity by gravityScale. At 0 a jump, which sets velocity.y to
		// jumpSpeed (10), keeps the blob rising 10 units a second until its velocity changes.
		blob.C<Rigidbody2D>().gravityScale = 0;
		// Eyes must stay the first child and SlimeTrail the second, because
		// MoveScript.SetEyeSprite and SetSlimeTrailColor reach them by GetChild(0) and
		// GetChild(1).
		Obj("Eyes", blob, typeof(SpriteRenderer));
		Obj("SlimeTrail", blob, typeof(SpriteRenderer));
		Obj("Hat", blob, typeof(SpriteRenderer), typeof(SpriteSwitch));
		Obj("CoinEffect", blob).Off();
		Obj("SlowEffect", blob).Off();

		// The Fluid tag makes MoveScript call Kill(true), a death that goes through immunity.
		GameObject fluidObj = Obj("fluid", null, typeof(fluid), typeof(Rigidbody2D), typeof(BoxCollider2D)).Tag("Fluid").At(0, -12);
		fluidObj.C<Rigidbody2D>().gravityScale = 0;
		var f = fluidObj.C<fluid>();
		f.speedUpFactor = 30;
		f.startingSpeed = 0.5f;
		f.maxDistanceFromCamera = 12;

		var spawner = Obj("Terrain Spawner", null, typeof(TerrainSpawner)).C<TerrainSpawner>();
		spawner.difficultyIncreaseFactor = 0.5f;
		spawner.hardIncreseMultiplyer = 0.5f;
		Obj("AudioManager", null, typeof(MusicManager));

		// MoveScript.Kill finds this object by the name "Gamemanager" and broadcasts GameOver to
		// it. That broadcast reaches ScoreManager.GameOver, so the name must stay as it is.
		GameObject gm = Obj("Gamemanager", null, typeof(Manager), typeof(SpecialEventManager), typeof(ScoreManager)).Tag("Gamemanager");
		var m = gm.C<Manager>();
		m.heartActiveTime = 10;
		m.coinsActiveTime = 10;
		m.slowMotionActiveTime = 4;
		m.slowMotionFactor = 0.5f;
		m.slowMotionResetRampUpFactor = 0.01f;
		var events = gm.C<SpecialEventManager>();
		events.chanceFactor = 2;
		events.eventMinDuration = 4;
		events.eventMaxDuration = 7;
		// These load the prefabs that Assets registered, so Assets has to have run before Main is
		// built.
		gm.C<ScoreManager>().coinHolder = (GameObject)Resources.Load("Coins/CoinHolder");
		gm.C<ScoreManager>().blingEffect = (GameObject)Resources.Load("Effects/Bling");

		// ScoreManager looks up "GUI" by name, then its children "DailyScreen", "LossPopup" and
		// "LossPopup/Score", and AddCoin looks up "GameUi/Coins". Renaming any of these breaks
		// those lookups.
		GameObject gui = Obj("GUI", null, typeof(Buttons), typeof(AdvertisementManager));
		GameObject menu = Obj("Menu", gui, typeof(MainMenuScript), typeof(Animator)).Clip("close", "MenuDisable");
		Obj("SelectGameBubble", menu).Off();
		Obj("NewItems", menu).Off();
		GameObject professor = Obj("Proffaholder", gui, typeof(Animator));
		Obj("GiftBubble", professor);
		Obj("Proffamias", professor, typeof(Button));
		GameObject currency = Obj("CurrencyUI", gui);
		GameObject gameUi = Obj("GameUi", gui).Off();
		Obj("Coins", gameUi, typeof(Text));
		Obj("TheCoin", gameUi, typeof(Animator));
		menu.C<MainMenuScript>().gameUI = gameUi;

		GameObject daily = Obj("DailyScreen", gui, typeof(DailyScreenScript), typeof(Animator), typeof(AnimTriggers));
		var screen = daily.C<DailyScreenScript>();
		screen.hearts = new[] { 1, 2, 3 }.Select(i => Obj("Heart" + i, daily, typeof(HeartIcon))).ToArray();
		// The play button starts hidden; DailyScreenScript.ShowHearts turns it on and Close turns
		// it off again.
		screen.playButton = Obj("PlayButton", daily, typeof(DailyPlayButton)).Off();
		screen.scoreText = Obj("Score", daily, typeof(Text)).C<Text>();

		Obj("Exit", Obj("ExitUi", gui, typeof(ExitMenuScript)).Off()).Off();
		GameObject shop = Obj("Shop", gui, typeof(ShopScript), typeof(Animator)).Off();
		// The tab order has to match ShopScript's indices: 0 skins, 1 hats, 2 tokens. Only the
		// skins tab starts visible.
		shop.C<ShopScript>().tabs = new[] { Obj("SkinsTab", shop), Obj("HatsTab", shop).Off(), Obj("TokensTab", shop).Off() };
		GameObject settings = Obj("Settings", gui, typeof(Animator), typeof(VibratorManagerScript)).Off();
		GameObject credits = Obj("Credits", gui, typeof(CreditsScript), typeof(Animator)).Clip("Creditsoff", "CloseUp").Off();
		GameObject buyHearts = Obj("BuyHearts", gui).Off();
		// The overlay's "close" trigger calls OverlayScript.ReloadScene one frame later, which
		// loads Main again.
		GameObject overlay = Obj("Overlay", gui, typeof(Animator), typeof(OverlayScript)).Clip("close", "ReloadScene");
		Obj("Score", Obj("LossPopup", gui).Off(), typeof(Text));
		GameObject machineButton = Obj("CapsuleMachineButton", gui, typeof(Button), typeof(CapsuleMachineButton));
		// The capsule machine button starts disabled; CapsuleMachineButton.Enable turns it back
		// on.
		machineButton.C<Button>().enabled = false;
		GameObject machine = Obj("CapsuleMachine", null, typeof(CapsuleMachine)).At(5, 0);
		machine.C<CapsuleMachine>().capsule = (GameObject)Resources.Load("Capsules/Capsule");

		var buttons = gui.C<Buttons>();
		buttons.Overlay = overlay;
		buttons.gameui = gameUi;
		buttons.buyHearts = buyHearts;
		buttons.menu = menu;
		buttons.shopUI = shop;
		buttons.settingsMenu = settings;
		buttons.professor = professor;
		buttons.credits = credits;
		buttons.currencyUi = currency;

		var follow = cam.C<CameraFollow>();
		follow.target = blob.transform;
		follow.yAxisOffset = 2;
		follow.shopUI = shop;
		follow.menu = menu;
		follow.settingsUI = settings;
		follow.currencyUI = currency;
		follow.professor = professor;
		follow.capsuleMachineButton = machineButton;
		follow.capsuleMachine = machine;
	}

	/// <summary>Runs one typed command; a mistyped one prints why.</summary>
	public static void Do(string line)
	{
		List<string> w = Words(line);
		if (w.Count == 0) return;
		try
		{
			switch (w[0])
			{
				case "frames":
					// "frames N" runs at most N frames and stops early if the game quits; a count
					// of zero or below runs none.
					for (int i = int.Parse(w[1]); i > 0 && !Application.quit; i--) Engine.Frame();
					break;
				case "press":
					Input.Press(w[1]);
					break;
				case "click":
					// Without a fourth word the argument is null, and Engine.Call then uses the
					// method's overload that takes no parameters.
					Find(w[1]).SendMessage(w[2], w.Count > 3 ? Parse(w[3]) : null);
					break;
				case "touch":
				case "part":
					// OTHER defaults to "char", the blob. "touch" starts contact and sends
					// OnTriggerEnter2D to both objects, while "part" only ends it.
					string why = Engine.Touch(Find(w[1]), Find(w.Count > 2 ? w[2] : "char"), w[0] == "touch");
					if (why != null) Console.WriteLine(why);
					break;
				case "pause":
				case "resume":
					// This is sent quietly, so objects whose scripts have no OnApplicationPause
					// raise no warning.
					Engine.SendToAll("OnApplicationPause", w[0] == "pause");
					break;
				case "show":
					Show(Find(w[1]));
					break;
				case "tree":
					foreach (GameObject g in Engine.Active())
						Console.WriteLine(new string(' ', 2 * Engine.PathOf(g).Count(c => c == '/')) + g.name);
					break;
				case "prefs":
					foreach (var p in PlayerPrefs.All()) Console.WriteLine(p.Key + " = " + p.Value);
					break;
				default:
					Console.WriteLine("unknown command: " + w[0]);
					break;
			}
		}
		catch (ArgumentOutOfRangeException)
		{
			// Indexing past the end of the word list, for example "press" with no key, throws
			// ArgumentOutOfRangeException. That type derives from ArgumentException, so this
			// clause must stay ahead of the next one.
			Console.WriteLine("missing argument: " + line);
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
		{
			// Catches bad paths from Find, bad numbers from int.Parse and Parse's number lists,
			// and the like. Any other exception leaves Do and ends Main.
			Console.WriteLine(e.Message);
		}
	}

	static List<string> Words(string line)
	{
		var words = new List<string>();
		// After a split on double quotes, the parts at odd indices were inside quotes and stay
		// whole. For example, click "A B" x gives click, A B and x. An unclosed quote keeps the
		// rest of the line as one word.
		string[] parts = line.Split('"');
		for (int i = 0; i < parts.Length; i++)
			if (i % 2 == 1) words.Add(parts[i]);
			else foreach (string s in parts[i].Split(' ')) words.Add(s);
		// Doubled spaces and an empty pair of quotes would leave empty words, so those are
		// dropped.
		words.RemoveAll(s => s.Length == 0);
		return words;
	}

	/// <summary>The object at a hierarchy path from a root object, active or not.</summary>
	public static GameObject Find(string path)
	{
		string rootName = path.Split('/')[0];
		GameObject root = Engine.roots.FirstOrDefault(g => g.name == rootName);
		// The first segment picks the first root with that name; the remainder goes to
		// Transform.Find. For example, "GUI/Menu" finds the root GUI and then its child Menu.
		Transform t = root == null ? null : rootName == path ? root.transform : root.transform.Find(path.Substring(rootName.Length + 1));
		// The ArgumentException lets Do print the bad path instead of failing on a null object.
		if (t == null) throw new ArgumentException("nothing at " + path);
		return t.gameObject;
	}

	static object Parse(string arg)
	{
		// The order of tests matters: "2" stays an int, "0.5" becomes a float in any locale
		// because of the invariant culture, and "true" becomes a bool. "1,2" fails all three and
		// becomes an int[] of 1 and 2; a word in such a list that is not a number throws
		// FormatException.
		if (int.TryParse(arg, out int i)) return i;
		if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		if (bool.TryParse(arg, out bool b)) return b;
		if (arg.Contains(',')) return arg.Split(',').Select(int.Parse).ToArray();
		return arg;
	}

	static void Show(GameObject g)
	{
		Console.WriteLine(Engine.PathOf(g) + (g.activeInHierarchy ? " active " : " inactive ") + g.transform.position);
		foreach (Component c in g.GetComponents<Component>())
		{
			// Only public fields are listed, so private state such as MoveScript.dead does not
			// appear.
			var fields = c.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(c)));
			Console.WriteLine("  " + c.GetType().Name + " " + string.Join(" ", fields));
		}
	}

	static string Format(object v)
	{
		// Unity objects print by name, or as null when their bool test fails.
		if (v is UnityEngine.Object o) return o ? o.name : "null";
		// Strings are left out here because a string is also IEnumerable and would otherwise print
		// as a list of characters.
		if (v is IEnumerable list && !(v is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
		return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
