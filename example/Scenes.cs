// The host's scenes: the objects, components and field links that the game's scripts look up, as
// the Unity editor holds them (no art), and the prefabs they load.
using UnityEngine;
using Vuforia;

public static class Scenes
{
	/// <summary>
	/// Engine.Load calls this after dropping the previous objects; an unknown scene name gets only
	/// the Xcode object.
	/// </summary>
	public static void Build(string scene)
	{
		// Every scene gets "Xcode", which TmpMSG looks up by name to send it messages.
		new GameObject("Xcode").AddComponent<Xcode>().guiStyle = new GUIStyle();
		if (scene == "Loading" || scene == "Menu") Lobby(scene);
		if (scene == "ChallengeMode" || scene == "ExploreMode") Battle(scene);
		if (scene == "ctr_test") TowerDefence();
	}

	// Enemies R01 to R13 and the tower gun's bullet.
	public static void Prefabs()
	{
		// The "00" format pads the number: 1 gives "R01" and 13 gives "R13".
		for (int i = 1; i <= 13; i++)
		{
			var enemy = new GameObject("R" + i.ToString("00")) { tag = "Enemy" };
			enemy.AddComponent<EnemyManager>();
			enemy.AddComponent<Animator>();
			enemy.AddComponent<AudioSource>();
			enemy.AddComponent<SphereCollider>();
			Obj("body", enemy);
			// Registering takes the enemy out of the scene's roots, so only its clones from
			// Instantiate take part in frames.
			Resources.Register(enemy);
		}
		var bullet = new GameObject("bullet") { tag = "bullet" };
		bullet.AddComponent<bullet_ctr>();
		// A trigger with a Rigidbody is the pair the engine needs to raise OnTriggerEnter, so the
		// bullet meets plain colliders such as the enemies' spheres.
		bullet.AddComponent<SphereCollider>().isTrigger = true;
		bullet.GetComponent<SphereCollider>().radius = 0.1f;
		bullet.AddComponent<Rigidbody>().useGravity = false;
		Resources.Register(bullet);
	}

	/// <summary>
	/// Builds a named object at a position local to its parent, or a root when there is none; text
	/// adds a TextMesh, and active false leaves it off, so Find misses it.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string text = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		if (text != null) go.AddComponent<TextMesh>().text = text;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Returns the object so that calls can nest, as for the game-over buttons.
	/// </summary>
	static GameObject Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return go;
	}

	// Loading and Menu: the mode buttons, the searching text, the About panel.
	static void Lobby(string scene)
	{
		var camera = Obj("Main Camera", null, 0, 0, -10);
		// The MainCamera tag lets Camera.main, and so the host's tap, measure from this camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		var page = camera.AddComponent<loadingPageAn>();
		// The mode objects start off, so taps and Find cannot reach them until a script turns them
		// on.
		page.SearchingMode = Obj("SearchingMode", null, -1.5f, 1, 0, active: false);
		page.EndlessMode = Obj("EndlessMode", null, 1.5f, 1, 0, active: false);
		page.LoadingText = Obj("LoadingText", null, 0, -2, 0, "Searching for AR Core.");
		page.LoadingText.AddComponent<SearchingTextAn>();
		page.ExploreMode = Obj("ExploreMode", null, -2.8f, -1, 0, "Explore Mode", false);
		page.ChanllengeMode = Obj("ChallengeMode", null, 2.8f, -1, 0, "Challenge Mode", false);
		// The 3 by 1 boxes are what a tap on the mode texts hits.
		Box(page.ExploreMode, 3, 1, 1);
		Box(page.ChanllengeMode, 3, 1, 1);
		page.bGObj = Obj("bg", active: false);
		page.loadingObj = Obj("loading", active: false);

		// AboutUs and LanguageSetting get the same objects as the loading page, so a change made
		// by one shows in the others.
		var about = new GameObject("AboutUs").AddComponent<AboutUs>();
		about.version = Obj("version", null, 0, 2, 0);
		about.version.transform.localScale = Vector3.zero;
		about.SearchingMode = page.SearchingMode;
		about.EndlessMode = page.EndlessMode;
		about.LoadingText = page.LoadingText;
		about.ChallengeMode = page.ChanllengeMode;
		about.ExploreMode = page.ExploreMode;

		var language = new GameObject("LanguageSetting").AddComponent<LanguageSetting>();
		language.challengeText = page.ChanllengeMode;
		language.exploreText = page.ExploreMode;
		language.Linding = page.LoadingText;

		// Only Menu adds the Menu and gomenu scripts; Loading is otherwise the same.
		if (scene == "Menu")
		{
			var menu = new GameObject("Menu");
			menu.AddComponent<Menu>();
			menu.AddComponent<gomenu>();
		}
	}

	// ChallengeMode and ExploreMode: the AR battlefield, the controls and the map.
	static void Battle(string scene)
	{
		var messages = new GameObject("TmpMSg");
		messages.AddComponent<TmpMSG>();
		new GameObject("PlayState").AddComponent<PlayState>();
		new GameObject("ARCamera").AddComponent<VuforiaBehaviour>();
		// UICamera sits at y 50 beside GameOver and is the MainCamera here, so host taps are
		// measured from it.
		var ui = Obj("UICamera", null, 0, 50, -10);
		ui.tag = "MainCamera";
		ui.AddComponent<Camera>();
		ui.AddComponent<AudioSource>();
		// i - 3 spreads life1 to life5 from x -2 to 2.
		for (int i = 1; i <= 5; i++) Obj("life" + i, ui, i - 3, 3, 10);

		// The guns aim straight ahead, at their aim children.
		var guns = new GameObject("Legs_Transformer_Med 2").AddComponent<ARBattleManager>();
		guns.rayObj1 = Obj("gun1", guns.gameObject, -3, 0, 3).transform;
		guns.rayObj2 = Obj("gun2", guns.gameObject, 3, 0, 3).transform;
		Obj("aim", guns.rayObj1.gameObject, 0, 0, 7);
		Obj("aim", guns.rayObj2.gameObject, 0, 0, 7);
		guns.uicamera = ui;
		guns.loadingObj = Obj("loading", ui, 0, 0, 10, active: false);
		guns.bgObj = Obj("bg", ui, 0, 0, 11, active: false);
		new GameObject("Legs_Transformer_Med 1");

		Obj("ImageTarget").transform.localScale = Vector3.one * 5;
		Obj("enemy");
		// Pos1 and Pos2 lie at z 20, and Pos3 and Pos4 nearer at z 12, each 3 to either side.
		Obj("Pos1", null, -3, 0, 20);
		Obj("Pos2", null, 3, 0, 20);
		Obj("Pos3", null, -3, 0, 12);
		Obj("Pos4", null, 3, 0, 12);
		var home = Obj("base", null, 0, 0, -1);
		// The base is an 8 by 4 by 4 trigger with a Rigidbody, so any collider overlapping it
		// raises OnTriggerEnter on both.
		Box(home, 8, 4, 4, true);
		home.AddComponent<Rigidbody>().useGravity = false;
		home.AddComponent<AudioSource>();
		home.AddComponent<destory>();

		// The panel, a child of GameOver, starts inactive and at zero scale.
		var panel = Obj("panel", Obj("GameOver", null, 0, 50, 0), active: false);
		panel.AddComponent<AudioSource>();
		// Read from the inside out: the button is made under the panel, Box gives it a collider
		// and returns it as the parent of its "Menu" label.
		Obj("label", Box(Obj("BtnMenu", panel, -2, -1, 0), 3, 1, 1), text: "Menu");
		Obj("label", Box(Obj("BtnRetry", panel, 2, -1, 0), 3, 1, 1), text: "Retry");
		Obj("score", panel, 0, 1, 0, "0");
		panel.transform.localScale = Vector3.zero;

		var controls = Obj("Root");
		var player = new GameObject("3rdPerson").AddComponent<battle_control>();
		player.joystick = Obj("Movejoystick", controls);
		player.joystick.AddComponent<EasyJoystick>();
		player.shootBtn = Obj("Firebutton", controls);
		player.shootBtn.AddComponent<EasyButton>();
		player.shootBtn.AddComponent<ExitButton>();
		player.ChangeWeapon = Obj("ChangeWeapon", controls);
		player.ChangeWeapon.AddComponent<EasyButton>();
		Obj("Occlusion_vuforia", controls).AddComponent<EasyButton>();

		// The map: the player, the cannon, the radar and the enemy point.
		player.transform.position = new Vector3(100, 0, 0);
		player.player = player.gameObject;
		player.cannon = Obj("cannon", player.gameObject);
		player.map = Obj("map", null, 100, 0, 0);
		player.Ts_fire = Obj("Ts_fire", active: false);
		player.TmpMSg = messages;
		player.scanObj = Obj("scanObj", player.gameObject);
		player.scanObj.AddComponent<ScanObjAn>();
		// Enamy_point1 lies 20 units along x from the player at 100.
		player.Enamy_point = Obj("Enamy_point1", null, 120, 0, 0);
		var marker = Obj("marker", player.Enamy_point);

		// ChallengeMode stops here, so its enemy point has no EnemyPointEnable or sound, and its
		// marker has no SpriteRenderer, which the host's "marker shown" needs.
		if (scene == "ChallengeMode")
		{
			new GameObject("ChallengeManager").AddComponent<ChallengeManager>();
			return;
		}
		player.Enamy_point.AddComponent<EnemyPointEnable>().playerPos = player.transform;
		player.Enamy_point.AddComponent<AudioSource>();
		marker.AddComponent<SpriteRenderer>().enabled = false;
		marker.AddComponent<ScaleAn>();
		new GameObject("ExploreManager").AddComponent<ExploreManager>();
	}

	// ctr_test: the tower, its gun and the enemies that walk to it.
	static void TowerDefence()
	{
		var tower = Obj("tower", null, 0, 0, -6);
		var state = Box(tower, 4, 4, 2).AddComponent<plyer_state>();
		// The game-over text starts off and, as set below, at zero scale; end_score sits one unit
		// under it.
		state.gamaover = Obj("gameover", null, 0, 3, -6, "Game Over", false);
		state.end_score = Obj("end_score", state.gamaover, 0, -1, 0, "0");
		state.gamaover.transform.localScale = Vector3.zero;
		Box(Obj("targetPoint"), 4, 4, 8, true);
		Obj("raypiont1", null, 0, 0, -4.5f).AddComponent<gun_crl>();
		Obj("time", null, 0, 4, -6, "600");
		Box(Obj("plane", null, 0, 0, 16), 20, 10, 1).AddComponent<test>();
		var enemies = Obj("enemies");
		enemies.AddComponent<AudioSource>();
		// These three enemies are scene objects named like the prefabs, not clones of them; each
		// is tagged Enemy and has a sphere collider.
		foreach (var (name, x, z) in new[] { ("R09", 0, 12), ("R01", 4, 6), ("R02", -4, 6) })
		{
			var enemy = Obj(name, enemies, x, 0, z);
			enemy.tag = "Enemy";
			enemy.AddComponent<SphereCollider>();
			enemy.AddComponent<trigger_enemy>();
		}
	}
}
