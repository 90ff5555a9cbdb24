/*
 * Runs one battle from the command line and narrates it. Main checks the hero and stage, seeds the
 * random generator from both, and builds the scene. It then holds a press to the right of the hero
 * for 1.5 s. After that it steps 0.02 s frames until the controller finishes or 300 s pass. Each
 * frame it may press again, fire the next of skills 1-3, and log joins, deaths, retreats, kills
 * and a report every 5 s. The static scene s and clock are shared by the helpers. Snapshot must
 * run before a skill so that Effects can report what changed 1.2 s later.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Reign;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- [hero 0-8] [stage 1-30]. Builds the battle scene,
/// presses toward the enemies, taps skills 1-3 as the skill buttons would, plays the battle to its
/// end and prints what happened.
/// </summary>
public static class Program
{
	static BattleScene s;
	static float clock;

	public static int Main(string[] args)
	{
		// The invariant culture makes number formats such as "0.00" print with a dot.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// A non-numeric argument makes int.Parse throw before the range check.
		int hero = args.Length > 0 ? int.Parse(args[0]) : 0;
		int stage = args.Length > 1 ? int.Parse(args[1]) : 1;
		if (hero < 0 || hero > 8 || stage < 1 || stage > 30)
		{
			Console.Error.WriteLine("usage: HERO (0-8) STAGE (1-30)");
			return 2;
		}
		// The seed is fixed per argument pair, e.g. hero 3 on stage 12 seeds 312.
		UnityEngine.Random.InitState(hero * 100 + stage);
		s = BattleScene.Build(hero, stage);
		GameManager gm = GameManager.instance();
		Console.WriteLine("hero " + hero + " (" + BattleScene.Heroes[hero] + "), stage " + stage + ", ally " + BattleScene.Heroes[gm.HeroSelectedCheck[1]] + "; background " + s.CameraFollow.bg_1.Collection.name);
		Console.WriteLine("hero hp " + s.Hero.mCurrentHpPlayer + ", attack " + s.Hero.DetailPlayer.mAttack + ", boss hp " + s.Boss.mCurrentHpEnemy);

		// These are the units seen so far. Comparing this list with the controller lists reveals
		// joins and deaths.
		List<GameObject> known = s.Controller.Players.Concat(s.Controller.Enemys).ToList();
		// Holds the units currently facing left, so each retreat is printed once per turn-around.
		HashSet<GameObject> retreating = new HashSet<GameObject>();
		int kills = 0, exp = 0, nextSkill = 1;
		// A watchUntil of -1 lets the first skill fire at once. Reports fall due at 5 s, 10 s and
		// so on.
		float watchUntil = -1f, nextReport = 5f;
		// Null means no skill is being watched.
		Dictionary<GameObject, float> before = null;
		int heard = 0;
		HashSet<string> struck = new HashSet<string>();

		// The press: held to the right of the hero for a moment, then released.
		for (int i = 0; i < 75; i++)
		{
			// The press lands 200 pixels right of the hero on screen. Seventy-five frames of 0.02
			// s hold it for 1.5 s.
			Vector3 screen = Camera.main.WorldToScreenPoint(s.Hero.transform.position);
			EngineHost.SetMouse(true, new Vector3(screen.x + 200f, screen.y, 0f));
			Frame();
		}
		EngineHost.SetMouse(false, Vector3.zero);
		Console.WriteLine(At() + "press released, hero at x " + s.Hero.transform.position.x.ToString("0.00"));

		float idle = 0f;
		// At most 300 s, which is 15000 frames.
		while (!s.Controller._bIsFinish && clock < 300f)
		{
			// With nothing in reach for two seconds, the player presses toward the enemies again.
			bool inReach = s.Controller.Enemys.Any(e => Mathf.Abs(e.transform.position.x - s.Hero.transform.position.x) < s.Hero.DetailPlayer.mRange / 100f + 0.25f);
			// The idle time grows by one frame while nothing is in reach. Reach is mRange/100 +
			// 0.25 world units, e.g. range 150 gives 1.75.
			idle = inReach ? 0f : idle + 0.02f;
			Vector3 screen = Camera.main.WorldToScreenPoint(s.Hero.transform.position);
			// The press is held only after more than 2 s idle, i.e. from the 101st idle frame, and
			// released as soon as an enemy is in reach.
			EngineHost.SetMouse(idle > 2f, new Vector3(screen.x + 200f, screen.y, 0f));
			Frame();
			// Once the 1.2 s window closes, the watched skill is reported and the watch state is
			// reset.
			if (before != null && clock >= watchUntil)
			{
				Effects(before, heard, struck);
				before = null;
				struck.Clear();
			}
			// Blows are gathered only while a skill is being watched.
			foreach (GameObject unit in before == null ? new List<GameObject>() : s.Controller.Enemys)
			{
				tk2dSpriteAnimator animator = unit.GetComponentInChildren<tk2dSpriteAnimator>();
				string clip = animator == null || animator.CurrentClip == null ? "" : animator.CurrentClip.name;
				if (clip.EndsWith("-hit") || clip.EndsWith("-Hit") || clip.EndsWith("-hurt") || clip.EndsWith("-Hurt"))
				{
					// Clips ending in "-hit" or "-Hit" end in "it" and count as pushed back, the
					// rest as hurt. The set keeps each report once.
					struck.Add(unit.name + (clip.EndsWith("it") ? " pushed back" : " hurt"));
				}
			}
			// The next skill waits for the hero to be free, for the last watch window to close,
			// and for an enemy to be in reach.
			if (nextSkill <= 3 && !s.Hero._bIsSkill && watchUntil < clock && inReach)
			{
				// Health bars and the played-sound count are captured before the skill, so Effects
				// shows only its changes.
				before = Snapshot();
				heard = s.Audio.played.Count;
				if (nextSkill == 1) { s.Hero.Skill_1(); }
				else if (nextSkill == 2) { s.Hero.Skill_2(); }
				else { s.Hero.Skill_3(); }
				// _bIsSkill is read straight after the call, so a skill that did not start it
				// prints as doing nothing.
				Console.WriteLine(At() + "skill " + nextSkill + (s.Hero._bIsSkill ? " used" : " does nothing"));
				nextSkill++;
				// The 1.2 s watch window also delays the next skill.
				watchUntil = clock + 1.2f;
			}
			// Any Players entry not seen before is announced as a water clone joining.
			foreach (GameObject unit in s.Controller.Players.Where(p => !known.Contains(p)).ToList())
			{
				Console.WriteLine(At() + "water clone joins at x " + unit.transform.position.x.ToString("0.00"));
				known.Add(unit);
			}
			// Iterates over a copy because entries are removed from known inside the loop.
			foreach (GameObject unit in known.ToList())
			{
				// A unit gone from both lists has removed itself on death.
				if (!s.Controller.Players.Contains(unit) && !s.Controller.Enemys.Contains(unit))
				{
					Console.WriteLine(At() + unit.name + " dies");
					known.Remove(unit);
				}
				else if (unit.transform.localScale.x < 0f && retreating.Add(unit))
				{
					// HashSet.Add is false for a unit already retreating, so the message prints
					// once until the unit faces right again.
					Console.WriteLine(At() + unit.name + " retreats at " + Health(unit) + " hp");
				}
				else if (unit.transform.localScale.x > 0f)
				{
					// Forgetting the unit once it faces right lets a later retreat print again.
					retreating.Remove(unit);
				}
			}
			// Prints only when kills or exp changed since the last print.
			if (gm.killEnemy != kills || gm.exp != exp)
			{
				kills = gm.killEnemy;
				exp = gm.exp;
				Console.WriteLine(At() + "kills " + kills + ", exp " + exp);
			}
			if (clock >= nextReport)
			{
				// Advancing by 5 rather than setting to clock + 5 keeps reports on 5 s marks.
				nextReport += 5f;
				Console.WriteLine(At() + "hero hp " + s.Hero.mCurrentHpPlayer.ToString("0") + ", boss hp " + s.Boss.mCurrentHpEnemy.ToString("0") + ", homes " + s.PlayerHome.mCurrentHp.ToString("0") + " / " + s.EnemyHome.mCurrentHp.ToString("0"));
			}
		}

		// The cases are checked in order: hero death wins over a fallen base, and "time is up"
		// remains only if none apply.
		string end = s.Hero.mCurrentHpPlayer <= 0 ? "the hero falls" : s.PlayerHome.isDie ? "the player's base falls" : s.EnemyHome.isDie ? "the enemy base falls" : "time is up";
		Console.WriteLine(At() + (s.Controller._bIsFinish ? "battle ends: " : "no end: ") + end + "; result window " + (s.ResultWindow.activeSelf ? "open" : "closed"));
		Console.WriteLine("kills " + gm.killEnemy + ", exp " + gm.exp + ", fallen allies " + gm.Achievments[1].y);
		// Each sound name is listed once, alphabetically, with its count.
		Console.WriteLine("sounds: " + string.Join(", ", s.Audio.played.GroupBy(c => c.name).OrderBy(g => g.Key).Select(g => g.Key + " x" + g.Count())));

		// The result screen asks for a full-screen ad, as the game's menus do.
		AdsController.CacheFullScreen();
		AdsController.CreateFullScreen();
		Console.WriteLine("ads: banners " + AdManager.Ads.Count + " (" + (AdManager.Ads.Any(a => a.Visible) ? "shown" : "hidden") + "), full-screen ads " + InterstitialAdManager.Ads.Count + ", shown " + InterstitialAdManager.Ads.Sum(a => a.Shown) + " time(s)");
		return 0;
	}

	/// <summary>
	/// Engine time and clock advance together by a fixed 0.02 s.
	/// </summary>
	static void Frame()
	{
		EngineHost.Step(0.02f);
		clock += 0.02f;
	}

	static string At()
	{
		// A clock of 12.5 prints as "[ 12.50s] ", padded to six characters.
		return "[" + clock.ToString("0.00").PadLeft(6) + "s] ";
	}

	// Hit points as the health bar shows them.
	static string Health(GameObject unit)
	{
		// ClipRect.x runs from 0 when full to -1 when empty, so x = -0.25 shows 75%.
		return ((1f + Bar(unit).ClipRect.x) * 100f).ToString("0") + "%";
	}

	/// <summary>
	/// The components are tried in this order. A unit that matches none is taken to be a Home.
	/// </summary>
	static tk2dClippedSprite Bar(GameObject unit)
	{
		if (unit.GetComponent<PlayerController>() != null) { return unit.GetComponent<PlayerController>().bar_fill_player; }
		if (unit.GetComponent<AIPlayer>() != null) { return unit.GetComponent<AIPlayer>().bar_fill_hp.GetComponent<tk2dClippedSprite>(); }
		if (unit.GetComponent<AIEnemy>() != null) { return unit.GetComponent<AIEnemy>().bar_fill_hp.GetComponent<tk2dClippedSprite>(); }
		if (unit.GetComponent<RedEnemyController>() != null) { return unit.GetComponent<RedEnemyController>().bar_fill_hp.GetComponent<tk2dClippedSprite>(); }
		if (unit.GetComponent<BlueEnemyController>() != null) { return unit.GetComponent<BlueEnemyController>().bar_fill_hp.GetComponent<tk2dClippedSprite>(); }
		if (unit.GetComponent<BossController>() != null) { return unit.GetComponent<BossController>().bar_fill_hp.GetComponent<tk2dClippedSprite>(); }
		return unit.GetComponent<Home>().bar_fill_hp.GetComponent<tk2dClippedSprite>();
	}

	static Dictionary<GameObject, float> Snapshot()
	{
		// Stores each unit's bar position, which Effects later compares against.
		return s.Controller.Players.Concat(s.Controller.Enemys).ToDictionary(u => u, u => Bar(u).ClipRect.x);
	}

	// What a skill changed: sounds, blows, health bars, tints, buff icons, the hero's own stats.
	static void Effects(Dictionary<GameObject, float> before, int heard, HashSet<string> struck)
	{
		List<string> seen = new List<string> { "sounds " + string.Join(" ", s.Audio.played.Skip(heard).Select(c => c.name).Distinct()) };
		seen.AddRange(struck);
		foreach (KeyValuePair<GameObject, float> b in before)
		{
			// Bar movement in percent, e.g. from -0.5 to -0.3 gives +20%. Changes under half a
			// percent are not listed.
			float change = (Bar(b.Key).ClipRect.x - b.Value) * 100f;
			if (Math.Abs(change) >= 0.5f)
			{
				seen.Add(b.Key.name + " health " + (change > 0 ? "+" : "") + change.ToString("0") + "%");
			}
		}
		foreach (GameObject unit in s.Controller.Players.Concat(s.Controller.Enemys))
		{
			tk2dSprite sprite = unit.GetComponentInChildren<tk2dSprite>();
			// Any colour channel below 1 counts as a tint.
			if (sprite != null && (sprite.color.r < 1f || sprite.color.g < 1f || sprite.color.b < 1f))
			{
				seen.Add(unit.name + " tinted " + sprite.color);
			}
			// Only the hero, AI allies and blue soldiers carry support icons; other units
			// contribute none.
			GameObject[] icons = unit.GetComponent<PlayerController>() != null ? unit.GetComponent<PlayerController>().img_support : unit.GetComponent<AIPlayer>() != null ? unit.GetComponent<AIPlayer>().img_support : unit.GetComponent<BlueEnemyController>() != null ? unit.GetComponent<BlueEnemyController>().img_support : new GameObject[0];
			for (int i = 0; i < icons.Length; i++)
			{
				if (icons[i].activeSelf)
				{
					seen.Add(unit.name + " buff icon " + i);
				}
			}
		}
		Player p = s.Hero.DetailPlayer;
		seen.Add("hero attack " + p.mAttack.ToString("0.#") + ", defense " + p.mDefen.ToString("0.#") + ", crit " + p.mCrit.ToString("0.##"));
		Console.WriteLine("         effect: " + string.Join("; ", seen));
	}
}
