/*
 * Drives the hero through a trimmed battle: moving and turning toward a held press, auto-attacking
 * a nearby red soldier, defence-scaled damage with its spread and crit, the exp and kill counts
 * paid per filled hero slot, one check per skill of each of the eight heroes, health loss,
 * regeneration, healing, immunity and the water clone. Most tests use Battle.Duel or Battle.Only
 * to leave just the units under test, then step the engine frame by frame or for a span of seconds
 * and read health, flags, clips and played sounds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests
{
	[Fact]
	public void HeroRunsTowardThePressAndStopsOnRelease()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Hero);
		float x = s.Hero.transform.position.x;

		Battle.Press(s, 1);
		Battle.Run(0.5f);
		Assert.True(s.Hero.transform.position.x > x + 0.8f);
		Assert.Equal(1f, s.Hero.transform.localScale.x);

		// The extra 0.1 seconds after release lets the hero come to rest before its position is
		// taken.
		Battle.Press(s, 0);
		Battle.Run(0.1f);
		x = s.Hero.transform.position.x;
		Battle.Run(0.5f);
		Assert.Equal(x, s.Hero.transform.position.x, 3);

		Battle.Press(s, -1);
		Battle.Run(0.5f);
		Assert.True(s.Hero.transform.position.x < x - 0.8f);
		Assert.Equal(-1f, s.Hero.transform.localScale.x);
	}

	[Theory]
	[InlineData(0, 0.6f)]
	[InlineData(1, 1.8f)]
	public void HeroAttacksTheNearestEnemyInRangeAndAKillPays(int hero, float gap)
	{
		// Hero 0 fights at a 0.6 gap and hero 1 at 1.8; one second is enough for a first hit and
		// seven in all for the kill, the removal and the rewards.
		BattleScene s = Battle.Duel(hero, gap, false);
		RedEnemyController red = s.Reds[0];

		Battle.Run(1f);
		Assert.True(red.mCurrentHpEnemy < red.mMaxHpEnemy);
		Battle.Run(6f);
		Assert.DoesNotContain(red.gameObject, s.Controller.Enemys);
		Assert.False(red.gameObject.activeSelf);
		Assert.Equal(1, GameManager.instance().killEnemy);
		// Two exp for each of the two filled hero slots.
		Assert.Equal(4, GameManager.instance().exp);
	}

	[Fact]
	public void ABowHeroFacingLeftShootsTheEnemyOnItsLeft()
	{
		BattleScene s = Battle.Duel(1, 5f, true);
		RedEnemyController red = s.Reds[0];
		Battle.Face(s, -1);
		Battle.Place(red, s.Hero.transform.position.x - 1.8f);
		Battle.Run(2f);
		Assert.True(red.mCurrentHpEnemy < red.mMaxHpEnemy);
	}

	[Fact]
	public void ASwordHeroHitsAHomeOncePerStrike()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Hero, s.EnemyHome);
		Battle.Face(s, 1);
		Battle.Place(s.EnemyHome, s.Hero.transform.position.x + 0.6f);
		s.Hero.DetailPlayer.mCrit = 0f;
		float hp = s.EnemyHome.mCurrentHp;
		// Steps until the base's hp first changes, at most 100 frames, so exactly one strike is
		// measured; it must equal mAttack with no defence factor or doubling.
		for (int f = 0; f < 100 && s.EnemyHome.mCurrentHp == hp; f++)
		{
			EngineHost.Step();
		}
		Assert.Equal(s.Hero.DetailPlayer.mAttack, hp - s.EnemyHome.mCurrentHp);
	}

	[Fact]
	public void DefenceScalesAHitAndACritDoublesIt()
	{
		BattleScene s = Battle.Duel(0, 0.6f, true);
		RedEnemyController red = s.Reds[0];
		float normal = 100f / (100f + red.DetailEnemy.mDefen) * s.Hero.DetailPlayer.mAttack * 2f;

		s.Hero.DetailPlayer.mCrit = 0f;
		float[] hits = Hits(red, 6);
		// The 0.01 slack covers rounding at the ±10% edges, and a gap of over 0.5 between the six
		// hits shows the roll really varies.
		Assert.All(hits, h => Assert.InRange(h, normal * 0.9f - 0.01f, normal * 1.1f + 0.01f));
		Assert.True(hits.Max() - hits.Min() > 0.5f);

		// With a crit every hit is exactly twice the normal value, with no roll.
		s.Hero.DetailPlayer.mCrit = 1f;
		Assert.All(Hits(red, 3), h => Assert.Equal(normal * 2f, h, 2));
	}

	// The hero's fire sword rolls its spread on normal hits only.
	static float[] Hits(RedEnemyController red, int count)
	{
		// Each entry waits up to 100 frames for the hp to change, so one entry is one hit; no hit
		// within 100 frames records 0.
		float[] hits = new float[count];
		for (int i = 0; i < count; i++)
		{
			float hp = red.mCurrentHpEnemy;
			for (int f = 0; f < 100 && red.mCurrentHpEnemy == hp; f++)
			{
				EngineHost.Step();
			}
			hits[i] = hp - red.mCurrentHpEnemy;
		}
		return hits;
	}

	[Fact]
	public void KillRewardsCountEachFilledSlot()
	{
		BattleScene s = Battle.Start(0, 1);
		GameManager gm = GameManager.instance();
		gm.HeroSelectedCheck = new[] { 0, 3, 5 };
		// Three filled slots: the red soldier pays 2 each (6) and the ninja 4 each (12, giving
		// 18); with one slot left the next red pays 2 (20).
		s.Reds[0].EnemyHit(1, false, 10000f);
		Assert.Equal(6, gm.exp);
		s.EnemyNinja.AIEnemyHit(1, false, 100000f);
		Assert.Equal(18, gm.exp);
		gm.HeroSelectedCheck = new[] { 0, -1, -1 };
		s.Reds[1].EnemyHit(1, false, 10000f);
		Assert.Equal(20, gm.exp);
		// A kill by a unit, not the hero, pays no exp.
		s.Reds[2].EnemyHit(0, false, 10000f);
		Assert.Equal(20, gm.exp);
		Assert.Equal(4, gm.killEnemy);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	public void EachHeroSkillTakesEffect(int hero)
	{
		BattleScene s = Battle.Start(hero, 1);
		RedEnemyController red = s.Reds[0];
		Battle.Only(s, s.Hero, red, s.Ally, s.Blue);
		Battle.Freeze(red);
		Battle.Freeze(s.Ally);
		Battle.Tough(red);
		// The ally and the blue soldier stand behind the hero for the support skills, and the red
		// soldier 0.6 ahead for the attacking ones.
		Battle.Place(s.Ally, s.Hero.transform.position.x - 1f);
		Battle.Place(s.Blue, s.Hero.transform.position.x - 1.5f);
		Battle.Face(s, 1);
		Battle.Place(red, s.Hero.transform.position.x + 0.6f);
		Battle.Run(0.1f);

		for (int skill = 1; skill <= 3; skill++)
		{
			// Waits up to 200 frames for the previous skill's flag to clear, then notes how many
			// sounds were played so only this cast's sounds are read.
			for (int f = 0; f < 200 && s.Hero._bIsSkill; f++)
			{
				EngineHost.Step();
			}
			int sounds = s.Audio.played.Count;
			if (skill == 1) { s.Hero.Skill_1(); }
			if (skill == 2) { s.Hero.Skill_2(); }
			if (skill == 3) { s.Hero.Skill_3(); }
			Assert.True(s.Hero._bIsSkill);
			Battle.Run(0.9f);
			string[] heard = s.Audio.played.Skip(sounds).Select(c => c.name).ToArray();
			Assert.True(Took(s, red, hero, skill, heard), "hero " + hero + " skill " + skill);
		}
	}

	static bool Took(BattleScene s, RedEnemyController red, int hero, int skill, string[] heard)
	{
		GameObject[] icons = s.Hero.img_support;
		// Hero and skill fold into one key, so hero 3's skill 2 is case 32; the default stands for
		// hero 7's skill 3.
		switch (hero * 10 + skill)
		{
			case 1: return Battle.Tinted(red);
			case 2: return s.Hero.IncludePlayer[0].GetComponent<tk2dSprite>().color.b == 0f;
			case 3: return heard.Contains("bomb");
			case 11: return s.Ally.img_support[0].activeSelf && s.Blue.img_support[0].activeSelf;
			case 12: return Battle.Tinted(red) && heard.Contains("fire1");
			case 13: return heard.Contains("fire3");
			case 21: return icons[1].activeSelf;
			case 22: return Battle.Clip(red.animatorEnemy) == "red-enemy-sword-hurt";
			case 23: return heard.Contains("shock");
			case 31: return s.Ally.img_support[1].activeSelf && s.Blue.img_support[1].activeSelf;
			case 32: return Battle.Tinted(red);
			case 33: return heard.Contains("rock");
			case 41: return s.Controller.Players.Any(p => p.name == "WaterClone");
			case 42: return heard.Contains("ice1");
			case 43: return heard.Any(h => h == "ice2" || h == "ice3" || h == "ice4");
			case 51: return icons[2].activeSelf && s.Hero.DetailPlayer.mCrit == 1f;
			case 52: return Battle.Tinted(red);
			case 53: return heard.Any(h => h.StartsWith("heal")) && s.Ally.img_support[2].activeSelf;
			case 61: return s.Ally.img_support[3].activeSelf && s.Blue.img_support[3].activeSelf;
			case 62: return heard.Contains("ice4");
			case 63: return Battle.Clip(red.animatorEnemy) == "red-enemy-sword-hurt";
			case 71: return icons[0].activeSelf;
			case 72: return Battle.Clip(red.animatorEnemy) == "red-enemy-sword-hit";
			default: return Battle.Clip(red.animatorEnemy) == "red-enemy-sword-hurt";
		}
	}

	[Fact]
	public void AnAreaSkillSkipsAMissingEntryInTheEnemyList()
	{
		BattleScene s = Battle.Duel(0, 0.6f, true);
		RedEnemyController red = s.Reds[0];
		// The null entry must be passed over while the area skill still damages the soldier.
		s.Controller.Enemys.Add(null);
		float hp = red.mCurrentHpEnemy;
		s.Hero.Skill_3();
		Battle.Run(0.6f);
		Assert.True(red.mCurrentHpEnemy < hp);
	}

	[Fact]
	public void ResetEffectReplaysAssignedAnimatorsAndSkipsAnUnassignedOne()
	{
		BattleScene s = Battle.Start(0, 1);
		// The first skill's first effect prefab comes out of the pool with no crack animator, and
		// ResetEffect must still play back and front.
		Effect effect = PathologicalGames.PoolManager.Pools["Pool"].Spawn(s.Hero.EffectOfSkill[0].EffectPrefab[0]).GetComponent<Effect>();
		Assert.Null(effect.crack);
		effect.ResetEffect();
		Assert.True(effect.back.IsPlaying("skill-back"));
		Assert.True(effect.front.IsPlaying("skill-front"));
	}

	[Fact]
	public void HeroIsHurtRegeneratesHealsAndItsDeathEndsTheBattle()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Hero);
		float max = s.Hero.mMaxHpPlayer;
		s.Hero.PlayerHit(300f);
		Assert.Equal(max - 300f, s.Hero.mCurrentHpPlayer);
		// The bar's clip x is minus the lost share: with 1000 max hp, 300 lost gives -0.3.
		Assert.Equal(-300f / max, s.Hero.bar_fill_player.ClipRect.x, 4);
		Battle.Run(5f);
		Assert.True(s.Hero.mCurrentHpPlayer > max - 300f);
		s.Hero.healup();
		Assert.True(s.Hero.mCurrentHpPlayer > max - 200f);

		// A hit far past the remaining hp stops at 0, finishes the battle, opens the result window
		// and plays the lose sound once.
		s.Hero.PlayerHit(100000f);
		Assert.Equal(0f, s.Hero.mCurrentHpPlayer);
		Assert.True(s.Controller._bIsFinish);
		Assert.True(s.ResultWindow.activeSelf);
		Assert.Equal(1, Battle.Played(s, AudioController.Instance.lose));
	}

	[Fact]
	public void RegenerationWaitsThreeSecondsAfterAHitAndStopsAtFull()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Hero);
		// A tick is 2% of mHp, 20 for an mHp of 1000.
		float max = s.Hero.mMaxHpPlayer, tick = s.Hero.DetailPlayer.mHp * 0.02f;
		Battle.Run(0.5f);
		s.Hero.PlayerHit(5f * tick);
		// 2.9 seconds after the hit nothing has returned; by 4 seconds one tick has.
		Battle.Run(2.9f);
		Assert.Equal(max - 5f * tick, s.Hero.mCurrentHpPlayer, 2);
		Battle.Run(1.1f);
		Assert.Equal(max - 4f * tick, s.Hero.mCurrentHpPlayer, 2);
		// Even a half-tick hit restarts the three-second wait, so 2.9 seconds later hp is still
		// 4.5 ticks short.
		s.Hero.PlayerHit(tick / 2f);
		Battle.Run(2.9f);
		Assert.Equal(max - 4.5f * tick, s.Hero.mCurrentHpPlayer, 2);
		// Six more seconds refill the rest, and regeneration stops at max with the bar back at 0.
		Battle.Run(6f);
		Assert.Equal(max, s.Hero.mCurrentHpPlayer, 2);
		Assert.Equal(0f, s.Hero.bar_fill_player.ClipRect.x, 4);
	}

	[Fact]
	public void HealupGivesStageTimesFiftyPlusFiftyDoubledByIsHpAndCaps()
	{
		BattleScene s = Battle.Start(0, 3);
		Battle.Only(s, s.Hero);
		float max = s.Hero.mMaxHpPlayer;
		s.Hero.PlayerHit(1000f);
		// At stage 3 one heal gives 3 × 50 + 50 = 200, so 1000 lost becomes 800; with isHp the
		// stage part doubles to 300 plus 50, so 350 more leaves 450 lost; the two heals after that
		// are capped at max.
		s.Hero.healup();
		Assert.Equal(max - 800f, s.Hero.mCurrentHpPlayer);
		GameManager.instance().isHp = true;
		s.Hero.healup();
		Assert.Equal(max - 450f, s.Hero.mCurrentHpPlayer);
		s.Hero.healup();
		s.Hero.healup();
		Assert.Equal(max, s.Hero.mCurrentHpPlayer);
	}

	[Fact]
	public void FireSwordSkillTwoIgnoresDamageForItsOwnLevelTimesOneAndAHalfSeconds()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Hero);
		// Skill two at level 2 gives 2 × 1.5 = 3 seconds of immunity, so the hits at 0 and 2.9
		// seconds are ignored and the one at 3.1 lands.
		GameManager.instance().SkillLevel[0].array[1] = 2;
		float max = s.Hero.mMaxHpPlayer;
		s.Hero.Skill_2();
		s.Hero.PlayerHit(500f);
		Battle.Run(2.9f);
		s.Hero.PlayerHit(500f);
		Assert.Equal(max, s.Hero.mCurrentHpPlayer);
		Battle.Run(0.2f);
		s.Hero.PlayerHit(500f);
		Assert.Equal(max - 500f, s.Hero.mCurrentHpPlayer);
	}

	[Fact]
	public void ASecondWaterCloneReplacesTheFirst()
	{
		BattleScene s = Battle.Duel(4, 0.6f, true);
		s.Hero.Skill_1();
		Battle.Run(1f);
		GameObject first = s.Controller.Players.Single(p => p.name == "WaterClone");
		s.Hero.Skill_1();
		Battle.Run(1f);
		Assert.Single(s.Controller.Players, p => p.name == "WaterClone");
		// The first clone went back to the pool and came out again as the second.
		Assert.Same(first, s.Controller.Players.Single(p => p.name == "WaterClone"));
	}
}
