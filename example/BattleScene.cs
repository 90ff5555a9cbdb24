/*
 * Builds a whole battle in code and wakes it the way a loaded scene wakes. Build fills GameManager
 * with the hero pair, stage and levels, and creates every object inactive through Node. It then
 * sets each component's fields and activates only the objects collected in roots, last of all.
 * That way each component's fields are set before its Awake and Start run. Templates for bullets,
 * effects, the water clone, the red soldier and the enemy ninja hang under the never-activated
 * "Prefabs" holder, so they stay asleep. ClipLibrary supplies every clip name the helper calls
 * pass to Animator.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Builds the battle scene that a scene file would hold: objects are made inactive, their fields
/// set, then activated, as the engine loads a scene. Prefabs live under an inactive holder, so
/// only their instances wake.
/// </summary>
public class BattleScene
{
	/// <summary>
	/// Index is the hero type: it selects the "Ninja-&lt;name&gt;" clips and models, and Program
	/// accepts 0-8 to match these nine entries.
	/// </summary>
	public static readonly string[] Heroes = { "Fire-Sword", "Fire-Bow", "Earth-Sword", "Earth-Shuriken", "Water-Sword", "Water-Bow", "Wind-Sword", "Wind-Shuriken", "Dark-Sword" };
	/// <summary>
	/// Index is the soldier type shared by red and blue soldiers, and it forms their clip names,
	/// e.g. type 1 gives "red-enemy-samurai-stand".
	/// </summary>
	public static readonly string[] Soldiers = { "sword", "samurai", "bow" };

	public GameController Controller;
	public PlayerController Hero;
	public AIPlayer Ally;
	public BlueEnemyController Blue;
	public Home PlayerHome;
	public RedEnemyController[] Reds;
	public AIEnemy EnemyNinja;
	public BossController Boss;
	public Home EnemyHome;
	public GameObject ResultWindow;
	public AudioSource Audio;
	public SmoothCamera2D CameraFollow;
	public tk2dSpriteAnimation Library;
	public GameObject Prefabs;
	public GameObject PlayerBullet;
	public GameObject EnemyBullet;
	public GameObject HpHitPrefab;
	public GameObject WaterClone;
	public GameObject AIEnemyPrefab;
	public GameObject RedPrefab;
	/// <summary>
	/// One array shared by reference with every bullet made by Bullet, so it must exist before the
	/// first Bullet call.
	/// </summary>
	GameObject[] BulletEffects;

	/// <summary>
	/// Layer numbers are looked up once by name and reused for the collision rules and for every
	/// unit's and bullet's layer.
	/// </summary>
	static readonly int PlayerLayer = LayerMask.NameToLayer("Player");
	static readonly int EnemyLayer = LayerMask.NameToLayer("Enemy");

	/// <summary>
	/// Sets what the menu would leave in GameManager, then builds and wakes the scene.
	/// </summary>
	public static BattleScene Build(int hero, int stage)
	{
		GameManager gm = GameManager.instance();
		// The ally is the next hero modulo 8, so hero 3 gets ally 4 and hero 8 (Dark-Sword) wraps
		// to ally 1. The third slot is -1.
		gm.HeroSelectedCheck = new int[] { hero, (hero + 1) % 8, -1 };
		// Soldiers read this back in Awake as row stage - 1. The level line below gives stage 1 →
		// 0, stage 10 → 3 and stage 30 → 9. The Min cap only matters for stages past 30.
		gm.currentStage = stage;
		// A player who reached this stage has levelled the heroes up along the way.
		gm.PlayerLevel = Enumerable.Repeat(System.Math.Min(9, (stage - 1) / 3), 9).ToArray();
		EngineHost.NewScene();
		// Units on the same layer pass through one another, so allies can overlap while walking,
		// while a Player-layer unit still meets an Enemy-layer unit.
		Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerLayer);
		Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyLayer);

		BattleScene s = new BattleScene();
		s.Library = ClipLibrary();
		// A root Node stays inactive, and this one is never added to roots, so everything parented
		// here stays asleep.
		s.Prefabs = Node("Prefabs", null);
		// Only objects in this list are activated at the end, in this order.
		List<GameObject> roots = new List<GameObject>();

		GameObject audio = Node("AudioController", null);
		s.Audio = audio.AddComponent<AudioSource>();
		AudioController sounds = audio.AddComponent<AudioController>();
		// Every public AudioClip field gets a clip named after the field itself, so the sounds
		// Program reports from s.Audio.played read as field names.
		foreach (System.Reflection.FieldInfo f in typeof(AudioController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			// The field name doubles as the clip name, which is what Program groups and counts at
			// the end.
			f.SetValue(sounds, new AudioClip(f.Name));
		}
		GameObject pool = Node("Pool", null);
		// The name must be "Pool", because the units and the controller look the pool up as
		// PoolManager.Pools["Pool"].
		pool.AddComponent<SpawnPool>().poolName = "Pool";
		GameObject controller = Node("GameController", null);
		s.Controller = controller.AddComponent<GameController>();
		// It is not in roots, so the window stays closed until something activates it; Program
		// prints its activeSelf.
		s.ResultWindow = Node("WindowsResult", null);
		GameObject ads = Node("AdsController", null);
		ads.AddComponent<AdsController>();
		roots.AddRange(new[] { audio, pool, controller, ads });

		// These effects and HpHitPrefab must be made before the first Bullet call, since Bullet
		// copies both references into each bullet.
		s.BulletEffects = new GameObject[] { Effect("bomb-arrow", s.Prefabs, s.Library), Effect("frost-arrow", s.Prefabs, s.Library) };
		s.HpHitPrefab = Node("HpHit", s.Prefabs);
		// The floating damage number writes into a text mesh on its own object.
		s.HpHitPrefab.AddComponent<HpHit>().textHp = s.HpHitPrefab.AddComponent<tk2dTextMesh>();
		s.PlayerBullet = Bullet(s, "arrow", PlayerLayer, 0);
		s.EnemyBullet = Bullet(s, "red-arrow", EnemyLayer, 0);

		// The hero comes first of all objects tagged Player, so the camera finds it.
		GameObject heroObject = Unit(s, "Hero", null, -6f, "Player", PlayerLayer);
		// In roots, the hero comes after the manager objects, so the audio and controller
		// instances exist before it wakes.
		roots.Add(heroObject);
		s.Hero = heroObject.AddComponent<PlayerController>();
		s.Hero.mSpeed = 2f;
		s.Hero.HpHitPrefab = s.HpHitPrefab;
		// One inactive model per hero, nine in all, each already set to its own stand clip.
		s.Hero.IncludePlayer = Heroes.Select(h => Model("Ninja-" + h, heroObject, s.Library, "Ninja-" + h + "-Stand")).ToArray();
		// Unlike the Bar helper, this bar is left active. Program reads it directly as the hero's
		// tk2dClippedSprite.
		s.Hero.bar_fill_player = Node("bar", heroObject, 0f, 0.7f).AddComponent<tk2dClippedSprite>();
		// The hero gets three hidden support icons, while other units get four from Supports.
		s.Hero.img_support = Enumerable.Range(0, 3).Select(i => Node("support" + i, heroObject, 0f, 0.9f, false)).ToArray();
		s.Hero.HealthEffect = Effect("heal", s.Prefabs, s.Library);
		// Twelve weapon entries that mix bullets (with their bullet types) and one-shot effects.
		// Entry 0 is the same PlayerBullet the AI allies fire.
		s.Hero.WeaponPrefab = new GameObject[]
		{
			s.PlayerBullet, Bullet(s, "shuriken", PlayerLayer, 0), Bullet(s, "fire-arrow", PlayerLayer, 2), Bullet(s, "fire-arrow-big", PlayerLayer, 0),
			Bullet(s, "earth-shuriken", PlayerLayer, 4), Effect("rock", s.Prefabs, s.Library), Effect("ice-storm", s.Prefabs, s.Library), Bullet(s, "ice-arrow", PlayerLayer, 7),
			Effect("tornado", s.Prefabs, s.Library), Bullet(s, "wind-shuriken", PlayerLayer, 0), Bullet(s, "wind-shuriken-big", PlayerLayer, 10), Effect("thunder", s.Prefabs, s.Library)
		};
		// Only the first eight heroes get skill effects, so Dark-Sword has no entry. Each gets
		// three effects named like "Fire-Sword-skill1".."skill3", and only skill3 adds a crack
		// layer.
		s.Hero.EffectOfSkill = Enumerable.Range(0, 8).Select(h => new PlayerController.EffectSkill
		{
			EffectPrefab = Enumerable.Range(1, 3).Select(k => SkillEffect(Heroes[h] + "-skill" + k, s.Prefabs, s.Library, k == 3)).ToArray()
		}).ToArray();

		// The ally starts at x -7, one unit behind the hero at -6.
		GameObject ally = Unit(s, "Ally", null, -7f, "Player", PlayerLayer);
		roots.Add(ally);
		// The ally's type is the second hero chosen above.
		s.Ally = Ninja(s, ally, gm.HeroSelectedCheck[1]);
		// This template sits under Prefabs at x 0. Type 4 is Water-Sword, and GameController
		// spawns its clones at a given x.
		s.WaterClone = Unit(s, "WaterClone", s.Prefabs, 0f, "Player", PlayerLayer);
		Ninja(s, s.WaterClone, 4);

		// A player-side soldier, tagged Player and placed on the Player layer, ahead of the heroes
		// at x 1.
		GameObject blue = Unit(s, "Blue-sword", null, 1f, "Player", PlayerLayer);
		roots.Add(blue);
		s.Blue = blue.AddComponent<BlueEnemyController>();
		// Type 0 makes GetNameAnimation pick the sword clips, matching the default clip given on
		// the next lines.
		s.Blue.mTypeOfEnemy = 0;
		s.Blue.mArmySpeed = 0.8f;
		s.Blue.animatorEnemy = Animator(blue, s.Library, "blue-enemy-sword-stand");
		s.Blue.HpHitPrefab = s.HpHitPrefab;
		s.Blue.bar_fill_hp = Bar(blue);
		s.Blue.img_support = Supports(blue, s.Library);

		// The home starts at x -8.5, behind every player unit, and HomeOf widens its collider.
		GameObject playerHome = Unit(s, "PlayerHome", null, -8.5f, "Home", PlayerLayer);
		roots.Add(playerHome);
		s.PlayerHome = HomeOf(s, playerHome);

		s.Reds = new RedEnemyController[3];
		for (int t = 0; t < 3; t++)
		{
			// Red soldiers line up at x 4.5, 5.3 and 6.1 for sword, samurai and bow.
			GameObject red = Unit(s, "Red-" + Soldiers[t], null, 4.5f + 0.8f * t, "Enemy", EnemyLayer);
			roots.Add(red);
			s.Reds[t] = Red(s, red, t);
		}
		// A sleeping sword soldier under Prefabs, wired the same way as the live ones.
		s.RedPrefab = Unit(s, "Red-sword", s.Prefabs, 6f, "Enemy", EnemyLayer);
		Red(s, s.RedPrefab, 0);

		GameObject ninja = Unit(s, "EnemyNinja", null, 6.2f, "Enemy", EnemyLayer);
		roots.Add(ninja);
		// Enemy ninja type 2 is Earth-Sword, and its level follows the same stage formula as the
		// player's, e.g. stage 7 → 2.
		s.EnemyNinja = EnemyNinjaOf(s, ninja, 2, (stage - 1) / 3);
		// This is a sleeping copy of the enemy ninja, with the same type and level.
		s.AIEnemyPrefab = Unit(s, "EnemyNinja", s.Prefabs, 6.2f, "Enemy", EnemyLayer);
		EnemyNinjaOf(s, s.AIEnemyPrefab, 2, (stage - 1) / 3);

		GameObject boss = Unit(s, "Boss", null, 7.3f, "Enemy", EnemyLayer);
		roots.Add(boss);
		s.Boss = boss.AddComponent<BossController>();
		// The Rigidbody2D that Unit added is the one handed to the boss script.
		s.Boss.rigi2D = boss.GetComponent<Rigidbody2D>();
		s.Boss.animatorEnemy = Animator(boss, s.Library, "red-enemy-boss-stand");
		s.Boss.HpHitPrefab = s.HpHitPrefab;
		// The boss gets a bar but no support icons.
		s.Boss.bar_fill_hp = Bar(boss);

		// The enemy home stands at x 8.5, mirroring the player home.
		GameObject enemyHome = Unit(s, "EnemyHome", null, 8.5f, "Home", EnemyLayer);
		roots.Add(enemyHome);
		s.EnemyHome = HomeOf(s, enemyHome);

		// Tagged MainCamera so Camera.main finds it, which Program relies on for screen positions.
		// At z -10 it looks at units on z 0.
		GameObject cam = Node("Main Camera", null, 0f, 0f);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<Camera>();
		s.CameraFollow = cam.AddComponent<SmoothCamera2D>();
		// Three named collections are offered to the camera script. Program prints which one bg_1
		// ends up using.
		s.CameraFollow.BarrackCollection = new tk2dSpriteCollectionData("Barrack");
		s.CameraFollow.PortCollection = new tk2dSpriteCollectionData("Port");
		s.CameraFollow.DesertCollection = new tk2dSpriteCollectionData("Desert");
		s.CameraFollow.bg_1 = Node("bg-1", cam, 0f, 0f).AddComponent<tk2dSprite>();
		// The second background layer sits one unit above the first, and both are parented to the
		// camera.
		s.CameraFollow.bg_2 = Node("bg-2", cam, 0f, 1f).AddComponent<tk2dSprite>();
		roots.Add(cam);

		// The hero goes first, then the ally, the blue soldier and the player's home.
		s.Controller.Players.AddRange(new[] { heroObject, ally, blue, playerHome });
		// The enemy order is reds by type, then the ninja, the boss and the enemy home.
		s.Controller.Enemys.AddRange(s.Reds.Select(r => r.gameObject).Concat(new[] { ninja, boss, enemyHome }));
		s.Controller.WindowsResult = s.ResultWindow;
		s.Controller.water_player_sword_clone = s.WaterClone;

		// Activation comes last, after the controller lists are filled. Roots wake in list order,
		// so audio, pool and controller set their statics before any unit.
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}
		return s;
	}

	/// <summary>
	/// Each object starts inactive. A root stays that way for the caller to activate. A child takes
	/// the active flag, but it only wakes if its parents are active too. Position is set after
	/// parenting, so x and y are local to the parent.
	/// </summary>
	static GameObject Node(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.SetActive(active);
		}
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>
	/// Every unit gets a 0.5 by 1 box and a Rigidbody2D. The tag and layer decide which side it
	/// fights on.
	/// </summary>
	static GameObject Unit(BattleScene s, string name, GameObject parent, float x, string tag, int layer)
	{
		GameObject go = Node(name, parent, x, 0f);
		go.tag = tag;
		go.layer = layer;
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1f);
		go.AddComponent<Rigidbody2D>();
		return go;
	}

	/// <summary>
	/// Adds the sprite the animator draws on. The default clip name must exist in the library that
	/// ClipLibrary builds.
	/// </summary>
	static tk2dSpriteAnimator Animator(GameObject go, tk2dSpriteAnimation library, string clip)
	{
		go.AddComponent<tk2dSprite>();
		tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.Library = library;
		animator.DefaultClipName = clip;
		return animator;
	}

	/// <summary>
	/// Made inactive so only the model the hero script picks is shown.
	/// </summary>
	static GameObject Model(string name, GameObject parent, tk2dSpriteAnimation library, string clip)
	{
		GameObject go = Node(name, parent, 0f, 0f, false);
		Animator(go, library, clip);
		return go;
	}

	/// <summary>
	/// Starts hidden. BlueEnemyController shows it on the first hit the unit survives.
	/// </summary>
	static GameObject Bar(GameObject unit)
	{
		GameObject bar = Node("bar", unit, 0f, 0.7f, false);
		bar.AddComponent<tk2dClippedSprite>();
		return bar;
	}

	/// <summary>
	/// Four icons for attack, defense, heal and move buffs. Only icon 2 has an animator, because
	/// the heal buff restarts and plays that icon's animation.
	/// </summary>
	static GameObject[] Supports(GameObject unit, tk2dSpriteAnimation library)
	{
		GameObject[] icons = Enumerable.Range(0, 4).Select(i => Node("support" + i, unit, 0f, 0.9f, false)).ToArray();
		Animator(icons[2], library, "heal");
		return icons;
	}

	// An animation that plays once where it is made; the scripts destroy it when it completes.
	static GameObject Effect(string clip, GameObject prefabs, tk2dSpriteAnimation library)
	{
		// Parented under the sleeping Prefabs holder, so it only plays once it is copied out of
		// the holder.
		GameObject go = Node(clip, prefabs);
		Animator(go, library, clip).playAutomatically = true;
		return go;
	}

	/// <summary>
	/// The back and front layers always exist. The crack layer is added only when asked, which
	/// Build does for skill 3.
	/// </summary>
	static GameObject SkillEffect(string name, GameObject prefabs, tk2dSpriteAnimation library, bool crack)
	{
		GameObject go = Node(name, prefabs);
		Effect effect = go.AddComponent<Effect>();
		effect.back = Animator(Node("back", go), library, "skill-back");
		effect.front = Animator(Node("front", go), library, "skill-front");
		if (crack)
		{
			effect.crack = Animator(Node("crack", go), library, "skill-crack");
		}
		return go;
	}

	/// <summary>
	/// A 0.3 by 0.3 trigger on the shooter's layer, so a bullet overlaps rather than pushes what it
	/// reaches. typeOfBullet is stored as given.
	/// </summary>
	static GameObject Bullet(BattleScene s, string name, int layer, int typeOfBullet)
	{
		GameObject go = Node(name, s.Prefabs);
		go.layer = layer;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(0.3f, 0.3f);
		go.AddComponent<Rigidbody2D>();
		BulletController bullet = go.AddComponent<BulletController>();
		bullet.mTypeOfBullet = typeOfBullet;
		bullet.HpHitPrefab = s.HpHitPrefab;
		bullet.BulletEffect = s.BulletEffects;
		return go;
	}

	/// <summary>
	/// Allies and the water clone share this wiring: speed 1.2, the player's plain arrow, a hidden
	/// bar and four support icons.
	/// </summary>
	static AIPlayer Ninja(BattleScene s, GameObject go, int type)
	{
		AIPlayer ai = go.AddComponent<AIPlayer>();
		ai.mTypeOfPlayer = type;
		ai.mSpeed = 1.2f;
		ai.rigi2D = go.GetComponent<Rigidbody2D>();
		// The stand clip follows the hero type, e.g. type 4 gives "Ninja-Water-Sword-Stand".
		ai.animator = Animator(go, s.Library, "Ninja-" + Heroes[type] + "-Stand");
		ai.bulletPrefab = s.PlayerBullet;
		ai.HpHitPrefab = s.HpHitPrefab;
		ai.bar_fill_hp = Bar(go);
		ai.img_support = Supports(go, s.Library);
		return ai;
	}

	/// <summary>
	/// The same wiring serves live soldiers and the sleeping template, with the enemy arrow as
	/// their bullet.
	/// </summary>
	static RedEnemyController Red(BattleScene s, GameObject go, int type)
	{
		RedEnemyController red = go.AddComponent<RedEnemyController>();
		red.mTypeOfEnemy = type;
		// Red soldiers face left: a negative speed walks them toward the player's side.
		red.mArmySpeed = -0.8f;
		red.animatorEnemy = Animator(go, s.Library, "red-enemy-" + Soldiers[type] + "-stand");
		red.bulletPrefab = s.EnemyBullet;
		red.HpHitPrefab = s.HpHitPrefab;
		red.bar_fill_hp = Bar(go);
		return red;
	}

	/// <summary>
	/// This mirrors Ninja for the enemy side, with speed 1, the enemy arrow and a level from the
	/// stage.
	/// </summary>
	static AIEnemy EnemyNinjaOf(BattleScene s, GameObject go, int type, int level)
	{
		AIEnemy ai = go.AddComponent<AIEnemy>();
		ai.mTypeOfEnemy = type;
		ai.mLevelOfEnemy = level;
		ai.mSpeed = 1f;
		ai.rigi2D = go.GetComponent<Rigidbody2D>();
		ai.animator = Animator(go, s.Library, "Ninja-" + Heroes[type] + "-Stand");
		ai.bulletPrefab = s.EnemyBullet;
		ai.HpHitPrefab = s.HpHitPrefab;
		ai.bar_fill_hp = Bar(go);
		return ai;
	}

	/// <summary>
	/// A home is wider than a soldier (1 by 2) and starts from a max hp of 1000.
	/// </summary>
	static Home HomeOf(BattleScene s, GameObject go)
	{
		go.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		Home home = go.AddComponent<Home>();
		home.mMaxHp = 1000f;
		home.HpHitPrefab = s.HpHitPrefab;
		home.bar_fill_hp = Bar(go);
		return home;
	}

	/// <summary>
	/// Every clip the scripts play, with blank art: stand and run loop; attack and skill clips
	/// carry an event frame; the rest play once.
	/// </summary>
	static tk2dSpriteAnimation ClipLibrary()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		foreach (string h in Heroes)
		{
			foreach (string a in new[] { "Stand", "Run", "Attack", "Skill", "Hit", "Hurt", "Die" })
			{
				// Nine heroes times seven actions gives 63 hero clips.
				clips.Add(Clip("Ninja-" + h + "-" + a, a));
			}
		}
		// Three red soldiers plus the boss, times six actions, gives 24 clips.
		foreach (string unit in Soldiers.Select(t => "red-enemy-" + t).Concat(new[] { "red-enemy-boss" }))
		{
			foreach (string a in new[] { "stand", "run", "attack", "hit", "hurt", "die" })
			{
				clips.Add(Clip(unit + "-" + a, a));
			}
		}
		// Blue soldiers only need the stand and die clips, because they never walk or attack.
		foreach (string t in Soldiers)
		{
			clips.Add(Clip("blue-enemy-" + t + "-stand", "stand"));
			clips.Add(Clip("blue-enemy-" + t + "-die", "die"));
		}
		foreach (string e in new[] { "heal", "rock", "ice-storm", "tornado", "thunder", "bomb-arrow", "frost-arrow", "skill-back", "skill-front", "skill-crack" })
		{
			// Effects use the action "effect", so each plays once with no event frame.
			clips.Add(Clip(e, "effect"));
		}
		return new tk2dSpriteAnimation { name = "Library", clips = clips.ToArray() };
	}

	/// <summary>
	/// The match is case-insensitive, so "Stand" and "stand" both loop. Six frames at 8 fps last
	/// 0.75 s. Hurt gets 8 frames, 1 s. Attack and skill fire an event on frame 3.
	/// </summary>
	static tk2dSpriteAnimationClip Clip(string name, string action)
	{
		string a = action.ToLowerInvariant();
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = name, fps = 8f, frameCount = 6 };
		clip.loop = a == "stand" || a == "run";
		if (a == "attack" || a == "skill")
		{
			clip.eventFrames = new[] { 3 };
		}
		if (a == "hurt")
		{
			clip.frameCount = 8;
		}
		return clip;
	}
}
