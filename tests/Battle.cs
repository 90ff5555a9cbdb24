using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the start's battle scene for a test and trims it to the units the test is about.
/// </summary>
static class Battle
{
	public static BattleScene Start(int hero = 0, int stage = 1)
	{
		GameManager gm = GameManager.instance();
		foreach (GameManager.SkillRow row in gm.SkillLevel)
		{
			row.array = new[] { 1, 1, 1 };
		}
		gm.isHp = false;
		gm.killEnemy = 0;
		gm.exp = 0;
		gm.Achievments = new Vector2[2];
		gm.RemoveAds = 0;
		UnityEngine.Random.InitState(7);
		BattleScene s = BattleScene.Build(hero, stage);
		EngineHost.Step();
		return s;
	}

	/// <summary>
	/// The hero facing the red sword soldier, who stands still at the gap; the others are gone.
	/// </summary>
	public static BattleScene Duel(int hero, float gap, bool tough)
	{
		BattleScene s = Start(hero, 1);
		RedEnemyController red = s.Reds[0];
		Only(s, s.Hero, red);
		Freeze(red);
		if (tough)
		{
			Tough(red);
		}
		Face(s, 1);
		Place(red, s.Hero.transform.position.x + gap);
		return s;
	}

	public static void Run(float seconds)
	{
		EngineHost.Run(seconds);
	}

	/// <summary>
	/// Keeps only the given units in the fight; the others leave the scene and the lists. The hero
	/// stays Players[0], switched off and far away, when it is not kept.
	/// </summary>
	public static void Only(BattleScene s, params MonoBehaviour[] keep)
	{
		foreach (GameObject unit in s.Controller.Players.Concat(s.Controller.Enemys).ToList())
		{
			if (keep.Any(k => k.gameObject == unit))
			{
				continue;
			}
			if (unit == s.Hero.gameObject)
			{
				s.Hero.enabled = false;
				Place(s.Hero, -100f);
				continue;
			}
			unit.SetActive(false);
			s.Controller.Players.Remove(unit);
			s.Controller.Enemys.Remove(unit);
		}
	}

	/// <summary>
	/// Switches a unit's own script off and stops it where it stands: it takes hits, no turns.
	/// </summary>
	public static void Freeze(MonoBehaviour unit)
	{
		unit.enabled = false;
		unit.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}

	public static void Place(Component unit, float x)
	{
		unit.transform.position = new Vector3(x, 0f, 0f);
	}

	/// <summary>
	/// Holds a press on the given side of the hero (1 right, -1 left), or releases it (0).
	/// </summary>
	public static void Press(BattleScene s, int side)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(s.Hero.transform.position);
		EngineHost.SetMouse(side != 0, new Vector3(screen.x + 200f * side, screen.y, 0f));
	}

	/// <summary>
	/// A tap on one side (1 right, toward the enemies; -1 left) turns the hero without moving it.
	/// </summary>
	public static void Face(BattleScene s, int side)
	{
		float x = s.Hero.transform.position.x;
		Press(s, side);
		EngineHost.Step();
		Press(s, 0);
		EngineHost.Step();
		Place(s.Hero, x);
	}

	/// <summary>
	/// The health bar's fill: 0 full, -1 empty.
	/// </summary>
	public static float Bar(GameObject bar)
	{
		return bar.GetComponent<tk2dClippedSprite>().ClipRect.x;
	}

	public static int Played(BattleScene s, AudioClip clip)
	{
		return s.Audio.played.Count(c => c == clip);
	}

	public static bool Tinted(Component unit)
	{
		Color c = unit.GetComponentInChildren<tk2dSprite>().color;
		return c.r < 1f || c.g < 1f || c.b < 1f;
	}

	public static string Clip(tk2dSpriteAnimator animator)
	{
		return animator.CurrentClip == null ? null : animator.CurrentClip.name;
	}

	// A unit that takes hits but never dies during the test.
	public static void Tough(RedEnemyController red)
	{
		red.mMaxHpEnemy = 100000f;
		red.mCurrentHpEnemy = 100000f;
	}
}
