/*
 * Checks particular damage paths between units: an enemy ninja damaging a blue soldier, the fire
 * sword's skill three hitting a boss once whether it is the target or stands beside it, skill
 * damage that must read the right skill level, and a red soldier killed by a skill-three crit
 * leaving the enemy list. Expected hits are recomputed from defence, attack and level and allowed
 * a 10% spread.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The five slips mended in the first commit's scripts.
public class FixTests
{
	[Fact]
	public void EarthSwordEnemyNinjaHitsABlueSoldier()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.EnemyNinja, s.Blue);
		Battle.Place(s.Blue, 0f);
		Battle.Place(s.EnemyNinja, 0.5f);
		Battle.Run(2f);
		Assert.True(s.Blue.mCurrentHpEnemy < s.Blue.mMaxHpEnemy);
	}

	[Fact]
	public void FireSwordSkillThreeHitsEachBossNearTheTargetOnce()
	{
		BattleScene s = Battle.Start(0, 1);
		RedEnemyController red = s.Reds[0];
		Battle.Only(s, s.Hero, red, s.Boss);
		Battle.Freeze(red);
		Battle.Freeze(s.Boss);
		Battle.Tough(red);
		s.Boss.mCurrentHpEnemy = s.Boss.mMaxHpEnemy = 100000f;
		Battle.Face(s, 1);
		s.Hero.DetailPlayer.mCrit = 0f;
		float hit = 100f / (100f + s.Boss.getDefense()) * s.Hero.DetailPlayer.mAttack * 2f * 1.25f;

		// The red soldier is the target and the boss stands beside it.
		Battle.Place(red, s.Hero.transform.position.x + 0.6f);
		Battle.Place(s.Boss, s.Hero.transform.position.x + 0.9f);
		Assert.InRange(SkillThree(s), hit * 0.9f, hit * 1.1f);

		// The boss is the target with the red soldier beside it.
		Battle.Run(1f);
		Battle.Place(s.Boss, s.Hero.transform.position.x + 0.6f);
		Battle.Place(red, s.Hero.transform.position.x + 0.9f);
		Assert.InRange(SkillThree(s), hit * 0.9f, hit * 1.1f);
	}

	static float SkillThree(BattleScene s)
	{
		// The step after the placements comes before the hp is read, so the returned drop comes
		// from the skill alone.
		EngineHost.Step();
		float hp = s.Boss.mCurrentHpEnemy;
		s.Hero.Skill_3();
		Battle.Run(0.6f);
		return hp - s.Boss.mCurrentHpEnemy;
	}

	[Fact]
	public void EarthSwordSkillThreeCritTakesSkillThreesLevelOnARedSoldier()
	{
		BattleScene s = Battle.Duel(2, 0.6f, true);
		RedEnemyController red = s.Reds[0];
		// Hero 2's third skill level becomes 3, so a crit hit is scaled by 4 × 3 × 1.25.
		GameManager.instance().SkillLevel[2].array = new[] { 1, 1, 3 };
		s.Hero.DetailPlayer.mCrit = 1f;
		float hit = 100f / (100f + red.DetailEnemy.mDefen) * s.Hero.DetailPlayer.mAttack * 4f * 3f * 1.25f;
		EngineHost.Step();
		float hp = red.mCurrentHpEnemy;
		s.Hero.Skill_3();
		Battle.Run(0.6f);
		Assert.InRange(hp - red.mCurrentHpEnemy, hit * 0.9f, hit * 1.1f);
	}

	[Fact]
	public void WaterBowSkillTwoArrowTakesTheWaterBowsLevel()
	{
		BattleScene s = Battle.Duel(5, 1.5f, false);
		RedEnemyController red = s.Reds[0];
		GameManager.instance().SkillLevel[5].array[1] = 3;
		s.Hero.DetailPlayer.mCrit = 0f;
		float hit = 100f / (100f + red.DetailEnemy.mDefen) * s.Hero.DetailPlayer.mAttack * 3f * 1.25f * 2f;
		float hp = red.mCurrentHpEnemy;
		s.Hero.Skill_2();
		for (int f = 0; f < 100 && red.mCurrentHpEnemy == hp; f++)
		{
			EngineHost.Step();
		}
		// The ice arrow's chill takes its first tenth in the same frame.
		Assert.Equal(hit, hp - red.mCurrentHpEnemy / 0.9f, 2);
	}

	[Fact]
	public void ARedSoldierKilledByAFireSwordSkillThreeCritLeavesTheField()
	{
		BattleScene s = Battle.Duel(0, 0.6f, false);
		RedEnemyController red = s.Reds[0];
		s.Hero.DetailPlayer.mCrit = 1f;
		red.mCurrentHpEnemy = 1f;
		s.Hero.Skill_3();
		Battle.Run(2f);
		Assert.True(red.isDie);
		Assert.DoesNotContain(red.gameObject, s.Controller.Enemys);
	}
}
