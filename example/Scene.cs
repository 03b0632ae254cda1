using System.Reflection;
using UnityEngine;

/// <summary>
/// What the game's Unity scene would hold: the camera, the four managers with the objects their
/// inspector fields point at, and the Resources that GameManager.CreatePlayer loads. Art and sound are
/// blank placeholders named after their field. The start program and the tests build the same scene.
/// </summary>
public static class Scene
{
	public const int Width = 1280, Height = 720;

	// The object each one sits under: a hidden menu hides its buttons and texts.
	static readonly string[] layout = {
		"mainMenu: play settings moreApps leaderboard character",
		"selectMenu: SBack SPlay unlock1 unlock2 restoreButton descriptionText scrollBox",
		"scrollBox: fighterPlane bomberPlane",
		"settingsMenu: sound soundFX setBack",
		"gameMenu: missile fire pause missileCountText textDistance textScore textHealth textLife",
		"pauseMenu: Quit Resume changePlane",
		"overMenu: main_menu play_again getMoreLives",
		"congratsMenu: continueButton levelCounter",
		"purchaseMenu: yes no priceText planeText buyText",
		"restorationMenu: counter",
		"planeAlert: useButton unlock2Button textPlane textPrice textAlert",
	};

	static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
	static int buttons;

	/// <summary>Builds a new scene in place of the last one. Host.Load then wakes it.</summary>
	public static void Build()
	{
		Host.Reset();
		made.Clear();
		buttons = 0;
		Screen.width = Width;
		Screen.height = Height;
		Application.platform = RuntimePlatform.Android;

		GameObject camera = Make("mainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<Skybox>();

		foreach (JetFighter plane in new[] { JetFighter.Stealth, JetFighter.Fighter, JetFighter.Bomber })
		{
			string prefab = new[] { "StealthFighter", "Fighter", "Flyer" }[(int)plane];
			JetControl jet = Prefab<JetControl>(prefab, 5);
			jet.fighter = plane;
			Resources.Add(prefab, jet.gameObject);
		}
		foreach (string material in "StealthFighter_Diffuse StealthFighter_Diffuse2 StealthFighter_Diffuse3 flyer02 flyer02_black flyer02_camo".Split(' '))
			Resources.Add(material, new Material { name = material });

		GUIManager gui = new GameObject("GUIManager").AddComponent<GUIManager>();
		gui.guiLayer = 1 << LayerMask.NameToLayer("UI");
		gui.gameLayer = 1 | 1 << LayerMask.NameToLayer("Player");
		gui.fadeColor = Color.black;
		Fill(gui);
		gui.charAnim = Make("character").AddComponent<CharacterAnimator>();
		gui.fadeMenu = Button("fadeMenu").gameObject.AddComponent<FadeTexture>();
		gui.fadeMenu.enabled = false;
		gui.fadeMenu.GetComponent<GUITexture>().enabled = false;

		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.platformOne = Make("platformOne", new Vector3(0, -10, 0)).transform;
		game.platformTwo = Make("platformTwo", new Vector3(0, -10, 496)).transform;
		Fill(game);

		EnemyManager enemies = new GameObject("EnemyManager").AddComponent<EnemyManager>();
		enemies.prefabBullet = Prefab<Bullet>("Bullet", 1).transform;
		enemies.prefabMissile = Prefab<Missile2>("Missile", 1).transform;
		Enemy f16a = Prefab<Enemy>("F16A", 6), m346 = Prefab<Enemy>("M346", 6);
		f16a.fighter = JetFighter.F16A;
		m346.fighter = JetFighter.M346;
		enemies.prefabEnemy = f16a.transform;
		enemies.prefabEnemy02 = m346.transform;
		// Caches lie far behind play, apart from each other, so idle objects touch nothing that counts.
		int far = -2000;
		foreach (string cache in "cacheEnemy cacheBulletPlayer cacheBulletEnemy cacheMissile particleCache".Split(' '))
			typeof(EnemyManager).GetField(cache).SetValue(enemies, Make(cache, new Vector3(0, 0, far -= 1000)).transform);
		for (int i = 0; i < 6; i++)
			Make("SmallExplosion", enemies.particleCache.position, enemies.particleCache).SetActive(false);
		enemies.listBlast = new ParticleSystem[4];
		for (int i = 0; i < 4; i++)
		{
			enemies.listBlast[i] = Make("Blast", new Vector3(0, 0, 600)).AddComponent<ParticleSystem>();
			enemies.listBlast[i].gameObject.SetActive(false);
		}

		AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
		audio.music = Enum.GetNames(typeof(Sound)).Select(n => new AudioClip { name = n }).ToArray();
		audio.effects = Enum.GetNames(typeof(SoundEffect)).Select(n => new AudioClip { name = n }).ToArray();
	}

	/// <summary>Sets every unset inspector field after its name: menus, buttons, texts, textures, transforms.</summary>
	static void Fill(MonoBehaviour script)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(script) != null || field.IsDefined(typeof(HideInInspector))) continue;
			Type type = field.FieldType;
			string name = field.Name;
			object value =
				type == typeof(GameObject) ? Make(name) :
				type == typeof(Transform) ? Make(name).transform :
				type == typeof(GUITexture) ? Button(name) :
				type == typeof(GUIText) ? Make(name).AddComponent<GUIText>() :
				typeof(Texture).IsAssignableFrom(type) ? new Texture2D { name = name } :
				type == typeof(Texture[]) ? Enumerable.Range(0, 3).Select(i => new Texture2D { name = name + i }).ToArray() :
				null;
			if (value is GameObject menu) menu.SetActive(name == "mainMenu");
			if (value != null) field.SetValue(script, value);
		}
	}

	// Each button has its own cell in a grid across the top of the screen; the lower part is free for swipes.
	static GUITexture Button(string name)
	{
		GUITexture button = Make(name).AddComponent<GUITexture>();
		button.texture = new Texture2D { name = name };
		button.pixelInset = new Rect(20 + buttons % 8 * 155, Height - 60 - buttons / 8 * 60, 150, 50);
		buttons++;
		return button;
	}

	static GameObject Make(string name, Vector3 position = default, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		string under = layout.FirstOrDefault(l => l.Split(' ').Skip(1).Contains(name));
		g.transform.parent = parent ?? (under == null ? null : made[under.Split(':')[0]].transform);
		g.transform.position = position;
		return made[name] = g;
	}

	// A prefab: out of the scene, with a trigger collider, a renderer and its script disabled until used.
	// Only the planes stand where play is; the others wait far behind it.
	static T Prefab<T>(string name, float radius) where T : MonoBehaviour, new()
	{
		GameObject g = new GameObject(name);
		if (typeof(T) != typeof(JetControl)) g.transform.position = new Vector3(0, 0, -1000);
		g.AddComponent<SphereCollider>().radius = radius;
		g.AddComponent<Renderer>();
		Host.Asset(g);
		T script = g.AddComponent<T>();
		script.enabled = false;
		return script;
	}

	/// <summary>A finger down and up at the centre of the button that GUIManager's field holds.</summary>
	public static void Tap(string button)
	{
		Rect rect = ((GUITexture)typeof(GUIManager).GetField(button).GetValue(GUIManager.instance)).pixelInset;
		Touch(TouchPhase.Began, rect.center, default);
		Touch(TouchPhase.Ended, rect.center, default);
	}

	/// <summary>A drag across the plane select, of one plane's width at five moves: left (1) brings the next plane, right (-1) the one before.</summary>
	public static void Swipe(int direction, int moves = 5)
	{
		Vector2 start = new Vector2(Width / 2, Height / 4), step = new Vector2(-45 * direction, 0);
		Touch(TouchPhase.Began, start, default);
		for (int i = 1; i <= moves; i++) Touch(TouchPhase.Moved, new Vector2(start.x + step.x * i, start.y), step);
		Touch(TouchPhase.Ended, new Vector2(start.x + step.x * moves, start.y), default);
	}

	static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
	{
		Input.touches = new[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
		Host.Frame();
	}

	/// <summary>The looping track playing, or none.</summary>
	public static string Music
	{
		get
		{
			AudioSource music = Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.loop && s.isPlaying);
			return music ? music.clip.name : "none";
		}
	}

	/// <summary>What a player would see: the screen, the shown texts and textures, the music and any ad on show.</summary>
	public static string Describe()
	{
		List<string> lines = new List<string> { "screen: " + GUIManager.instance.currentUI };
		foreach (GUIText text in Object.FindObjectsOfType<GUIText>().Where(t => t.enabled && t.gameObject.activeInHierarchy))
			lines.Add("  " + text.name + ": " + text.text);
		IEnumerable<GUITexture> shown = Object.FindObjectsOfType<GUITexture>().Where(t => t.enabled && t.gameObject.activeInHierarchy && t.texture);
		lines.Add("  shown: " + string.Join(", ", shown.Select(t => t.name == t.texture.name ? t.name : t.name + "=" + t.texture.name)));
		lines.Add("  music: " + Music);
		if (Chartboost.CBBinding.showing != null) lines.Add("  ad: " + Chartboost.CBBinding.showing);
		return string.Join(Environment.NewLine, lines);
	}
}
