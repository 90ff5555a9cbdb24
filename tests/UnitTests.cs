/*
 * Drives whole battles through the Battle helper and checks how the ally, enemy ninjas, red and
 * blue soldiers and the boss move, fight, retreat, take effects, die and come back from the "Pool"
 * pool. Each test starts a scene with Battle.Start and narrows it with Battle.Only to the units
 * under test. It then pins units with Freeze and Place, alternates Battle.Run spans with direct
 * calls such as AIHit or ChangeColor, and asserts on positions, facing, hp bars, animation clips
 * and the controller's Players and Enemys lists. Facing is read from localScale.x: 1 when heading
 * into the fight, -1 while retreating. Battle.Bar reads 0 for a full bar and -1 for an empty one.
 */
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class UnitTests
{
	[Fact]
	public void AllyAdvancesFightsRetreatsTakesBuffsDiesAndIsReused()
	{
		BattleScene s = Battle.Start(0, 1);
		RedEnemyController red = s.Reds[0];
		Battle.Only(s, s.Ally, red);
		Battle.Freeze(red);
		Battle.Tough(red);
		Battle.Place(s.Ally, -3f);
		Battle.Place(red, 3f);

		Battle.Run(1f);
		// Starting at -3, the ally must have covered more than a unit toward the frozen red within
		// the first second.
		Assert.True(s.Ally.transform.position.x > -2f);
		Battle.Run(6f);
		Assert.True(red.mCurrentHpEnemy < red.mMaxHpEnemy);

		float attack = s.Ally.DataPlayer.mAttack;
		s.Ally.AttackUp();
		// The boost multiplies the stored attack, so an attack of 20 reads 26 here; the icon in
		// img_support[0] is shown while it lasts.
		Assert.Equal(attack * 1.3f, s.Ally.DataPlayer.mAttack, 3);
		Assert.True(s.Ally.img_support[0].activeSelf);
		// A second boost overlaps the first; once both end the attack is the ally's own.
		Battle.Run(1f);
		s.Ally.AttackUp();
		Battle.Run(4f);
		Assert.Equal(attack, s.Ally.DataPlayer.mAttack, 3);

		// A hit of 60% of mHp leaves the ally at 40%, under half, which starts a retreat: it turns
		// to face -1 and moves left.
		s.Ally.AIHit(false, s.Ally.DataPlayer.mHp * 0.6f);
		float x = s.Ally.transform.position.x;
		Battle.Run(0.5f);
		Assert.Equal(-1f, s.Ally.transform.localScale.x);
		Assert.True(s.Ally.transform.position.x < x);

		s.Ally.AIHit(false, s.Ally.DataPlayer.mHp);
		// The ally's death alone takes the second achievement's y from its start to 1.
		Assert.Equal(1f, GameManager.instance().Achievments[1].y);
		Battle.Run(1f);
		Assert.DoesNotContain(s.Ally.gameObject, s.Controller.Players);
		Assert.False(s.Ally.gameObject.activeSelf);

		// The water clone comes from the pool: once it has died, the next one is the same ninja,
		// alive again, and with its own stats and no icons though it died boosted.
		GameObject clone = s.Controller.sumon_water_player_sword_clone(0f);
		AIPlayer ai = clone.GetComponent<AIPlayer>();
		attack = ai.DataPlayer.mAttack;
		float speed = ai.mSpeed;
		ai.AttackUp();
		ai.MoveUp();
		// A hit far above any hp kills the boosted clone outright, so the pool gets it back with
		// the boost and icon still on.
		ai.AIHit(false, 100000f);
		Battle.Run(1f);
		Assert.False(clone.activeSelf);
		// Only one clone has been spawned and it is now inactive, so the next summon hands back
		// that same object.
		Assert.Same(clone, s.Controller.sumon_water_player_sword_clone(0f));
		Assert.False(clone.GetComponent<AIPlayer>().isDie);
		Assert.True(clone.GetComponent<BoxCollider2D>().enabled);
		// Zero means the bar was refilled to full on reuse, not left at the empty reading of the
		// death.
		Assert.Equal(0f, Battle.Bar(clone.GetComponent<AIPlayer>().bar_fill_hp));
		Assert.Equal(attack, ai.DataPlayer.mAttack);
		Assert.Equal(speed, ai.mSpeed);
		Assert.False(ai.img_support[0].activeSelf);
	}

	[Fact]
	public void RetreatLastsAtMostThreeSecondsALife()
	{
		BattleScene s = Battle.Start(0, 1);
		RedEnemyController red = s.Reds[0];
		Battle.Only(s, s.Ally, red);
		Battle.Freeze(red);
		Battle.Tough(red);
		Battle.Place(s.Ally, 1f);
		Battle.Place(red, 2f);
		Battle.Run(0.2f);
		// The 0.2 s before the hit lets the ally settle next to the red, so the retreat starts
		// from a fight.
		s.Ally.AIHit(false, s.Ally.DataPlayer.mHp * 0.6f);
		Battle.Run(2.9f);
		// At 2.9 s after the hit the ally still faces away; at 3.2 s it faces the red again,
		// though its hp is still under half.
		Assert.Equal(-1f, s.Ally.transform.localScale.x);
		Battle.Run(0.3f);
		Assert.Equal(1f, s.Ally.transform.localScale.x);
		// Still under half, it comes back and fights to the end.
		Battle.Run(5f);
		Assert.Equal(1f, s.Ally.transform.localScale.x);
		// Staying within 2.2 of the red means the ally went back to it and did not start another
		// retreat.
		Assert.True(Math.Abs(s.Ally.transform.position.x - red.transform.position.x) < 2.2f);
	}

	[Fact]
	public void UnitsCarryOnWhenEveryFoeInTheListIsDestroyed()
	{
		// The enemies' side: the hero stands, the ally walks on, a skill-two arrow still flies.
		BattleScene s = Battle.Start(1, 1);
		// DestroyImmediate leaves the destroyed objects in the Enemys list, so the units must cope
		// with a list holding only destroyed entries.
		s.Controller.Enemys.ForEach(e => UnityEngine.Object.DestroyImmediate(e));
		float x = s.Ally.transform.position.x;
		Battle.Run(0.5f);
		Assert.True(s.Ally.transform.position.x > x);
		s.Hero.Skill_2();
		Battle.Run(1f);
		// The skill flag is cleared within a second even with no live target for the arrow.
		Assert.False(s.Hero._bIsSkill);

		// The players' side: the enemy ninja and the red soldiers walk on, the boss stands.
		s = Battle.Start(0, 1);
		s.CameraFollow.enabled = false;
		// Same check from the other side: every Players entry is destroyed in place.
		s.Controller.Players.ForEach(p => UnityEngine.Object.DestroyImmediate(p));
		x = s.EnemyNinja.transform.position.x;
		float red = s.Reds[0].transform.position.x;
		Battle.Run(0.5f);
		Assert.True(s.EnemyNinja.transform.position.x < x);
		Assert.True(s.Reds[0].transform.position.x < red);
		// The boss keeps its stand clip, while the ninja and the red soldier keep walking left.
		Assert.Equal("red-enemy-boss-stand", Battle.Clip(s.Boss.animatorEnemy));
	}

	[Fact]
	public void DarkSwordNinjasStrikeOnBothSides()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Ally, s.EnemyNinja);
		s.Ally.mTypeOfPlayer = 8;
		// The reset comes after the type change, so the unit fights as type 8 and not as the type
		// the scene gave it.
		s.Ally.ResetAI();
		s.EnemyNinja.mTypeOfEnemy = 8;
		s.EnemyNinja.ResetAIEnemy();
		Battle.Place(s.Ally, 0f);
		Battle.Place(s.EnemyNinja, 0.5f);
		Battle.Run(2f);
		// Half a unit apart, both bars drop below full within two seconds, so each side lands
		// hits.
		Assert.True(Battle.Bar(s.Ally.bar_fill_hp) < 0f);
		Assert.True(Battle.Bar(s.EnemyNinja.bar_fill_hp) < 0f);
	}

	[Fact]
	public void EnemyNinjaAdvancesFightsDiesOnceAndIsReused()
	{
		BattleScene s = Battle.Start(0, 1);
		// A fresh ninja from the pool is not in the controller's list until it is added by hand.
		AIEnemy ninja = PoolManager.Pools["Pool"].Spawn(s.AIEnemyPrefab).GetComponent<AIEnemy>();
		s.Controller.Enemys.Add(ninja.gameObject);
		// Enemys[0], the enemy base, stands behind: the ninja may retreat.
		Battle.Only(s, ninja, s.Ally, s.EnemyHome);
		Battle.Freeze(s.Ally);
		Battle.Place(s.Ally, -2f);
		Battle.Place(ninja, 2f);
		int killed = 0;
		// The handler counts kill events; it stays subscribed through the pooling below.
		ninja.EnemyKilled += (o, e) => killed++;

		Battle.Run(1f);
		Assert.True(ninja.transform.position.x < 1.5f);
		Battle.Run(4f);
		Assert.True(Battle.Bar(s.Ally.bar_fill_hp) < 0f);

		// It dies retreating, and comes back from the pool fighting.
		ninja.AIEnemyHit(0, false, ninja.DataEnemy.mHp * 0.6f);
		Battle.Run(0.5f);
		Assert.Equal(-1f, ninja.transform.localScale.x);
		ninja.AIEnemyHit(0, false, 100000f);
		// The second lethal hit lands on a ninja that is already dead and must not raise the event
		// again, so the count stays at 1.
		ninja.AIEnemyHit(0, false, 100000f);
		Assert.Equal(1, killed);
		Battle.Run(1f);
		Assert.False(ninja.gameObject.activeSelf);
		Assert.DoesNotContain(ninja.gameObject, s.Controller.Enemys);

		Assert.Same(ninja, PoolManager.Pools["Pool"].Spawn(s.AIEnemyPrefab).GetComponent<AIEnemy>());
		// The reset after the spawn clears the death flag and refills the bar before the ninja
		// goes back into Enemys.
		ninja.ResetAIEnemy();
		Assert.False(ninja.isDie);
		Assert.Equal(0f, Battle.Bar(ninja.bar_fill_hp));
		s.Controller.Enemys.Add(ninja.gameObject);
		Battle.Run(0.5f);
		Assert.Equal(1f, ninja.transform.localScale.x);
		ninja.AIEnemyHit(0, false, 100000f);
		// The handler added before the first death fires again for the reused ninja, giving 2.
		Assert.Equal(2, killed);
	}

	[Fact]
	public void EnemyNinjaRetreatsBurnsIsPushedPulledAndHurt()
	{
		BattleScene s = Battle.Start(0, 1);
		AIEnemy ninja = s.EnemyNinja;
		// Enemys[0], the red sword, stands behind: only a ninja left of it may retreat.
		Battle.Only(s, s.Reds[0], ninja, s.Ally);
		Battle.Freeze(s.Reds[0]);
		Battle.Freeze(s.Ally);
		// The red sword, eight units right, is the ally the ninja may fall back toward.
		Battle.Place(s.Reds[0], 8f);
		Battle.Place(s.Ally, 0f);
		Battle.Place(ninja, 0.5f);
		Battle.Run(0.1f);
		float max = ninja.DataEnemy.mHp;

		ninja.AIEnemyHit(0, false, max * 0.6f);
		Battle.Run(1f);
		Assert.Equal(-1f, ninja.transform.localScale.x);
		// An enemy retreats to the right: from 0.5 it passes 1 within a second while facing -1.
		Assert.True(ninja.transform.position.x > 1f);
		Battle.Run(2.5f);

		float bar = Battle.Bar(ninja.bar_fill_hp);
		ninja.ChangeColor(new Color(240f, 90f, 15f));
		Assert.True(Battle.Tinted(ninja));
		Battle.Run(1.1f);
		// Six ticks of 10% of what is left, the first at once: 0.4 x (1 - 0.9^6).
		Assert.Equal(bar - 0.4f * (1f - (float)Math.Pow(0.9, 6)), Battle.Bar(ninja.bar_fill_hp), 3);
		Battle.Run(2f);
		Assert.False(Battle.Tinted(ninja));
		bar = Battle.Bar(ninja.bar_fill_hp);
		Battle.Run(0.5f);
		// Once the tint is gone the burn has ended, and half a second more costs nothing.
		Assert.Equal(bar, Battle.Bar(ninja.bar_fill_hp));

		float x = ninja.transform.position.x;
		ninja.PushFromPlayer();
		Battle.Run(0.2f);
		// The push throws the ninja more than 0.4 units right, away from the ally, within 0.2 s.
		Assert.True(ninja.transform.position.x > x + 0.4f);
		Battle.Run(1f);

		ninja.AbsorbToPlayer(new Vector3(-1f, 0f, 0f));
		Battle.Run(2f);
		// The pull brings the ninja to the given point, x = -1, within two seconds, to one
		// decimal.
		Assert.Equal(-1f, ninja.transform.position.x, 1);

		ninja.Hurt();
		Battle.Run(0.3f);
		Assert.Equal("Ninja-Earth-Sword-Hurt", Battle.Clip(ninja.animator));
	}

	[Fact]
	public void RedSoldiersTakeStageStatsFightBurnDieAndAreReused()
	{
		BattleScene s = Battle.Start(0, 12);
		RedEnemyController sword = s.Reds[0], samurai = s.Reds[1], bow = s.Reds[2];
		// At stage 12 the soldiers read row 11 of the first enemy table, so the row index is the
		// stage minus one.
		Enemy row = DataService.instance.DataEnemy[0][11];
		Assert.Equal(row.mHp, sword.mMaxHpEnemy);
		Assert.Equal(row.mAttack, sword.DetailEnemy.mAttack);
		// Rows 0 and 11 differ in hp, so a soldier still on row 0 would fail here.
		Assert.NotEqual(DataService.instance.DataEnemy[0][0].mHp, sword.mMaxHpEnemy);

		Battle.Only(s, sword, samurai, bow, s.Ally);
		Battle.Freeze(s.Ally);
		Battle.Place(s.Ally, 0f);
		Battle.Place(sword, 0.6f);
		// The sword is placed 0.6 from the frozen ally; the samurai and the bow are tested next,
		// each alone in reach.
		Battle.Run(1.5f);
		float afterSword = Battle.Bar(s.Ally.bar_fill_hp);
		Assert.True(afterSword < 0f);

		Battle.Freeze(sword);
		Battle.Place(sword, 20f);
		Battle.Place(samurai, 1.5f);
		Battle.Place(bow, 20f);
		Battle.Run(1.5f);
		float afterSamurai = Battle.Bar(s.Ally.bar_fill_hp);
		Assert.True(afterSamurai < afterSword);

		Battle.Freeze(samurai);
		Battle.Place(samurai, 20f);
		Battle.Place(bow, 2f);
		Battle.Run(1.5f);
		// The bow hits from 2 units, farther than the sword's 0.6 and the samurai's 1.5.
		Assert.True(Battle.Bar(s.Ally.bar_fill_hp) < afterSamurai);

		float hp = sword.mCurrentHpEnemy;
		sword.ChangeColor(new Color(60f, 128f, 255f));
		Battle.Run(3.1f);
		// Fifteen ticks in three seconds.
		Assert.Equal(hp * (float)Math.Pow(0.9, 15), sword.mCurrentHpEnemy, 1);
		Assert.False(Battle.Tinted(sword));

		sword.EnemyHit(0, false, 100000f);
		// The bar reads empty at once, before any Battle.Run.
		Assert.Equal(-1f, Battle.Bar(sword.bar_fill_hp));
		Battle.Run(1f);
		Assert.DoesNotContain(sword.gameObject, s.Controller.Enemys);
		// The counter counts only the sword's death here, since the boss and other soldiers are
		// not killed.
		Assert.Equal(1, GameManager.instance().killEnemy);

		RedEnemyController reused = PoolManager.Pools["Pool"].Spawn(s.RedPrefab).GetComponent<RedEnemyController>();
		EngineHost.Step();
		reused.EnemyHit(0, false, 100000f);
		Battle.Run(1f);
		// The soldier killed after one step comes back from the pool as the same component.
		Assert.Same(reused, PoolManager.Pools["Pool"].Spawn(s.RedPrefab).GetComponent<RedEnemyController>());
		reused.ResetEnemy();
		Assert.False(reused.isDie);
		// ResetEnemy refills current hp from DetailEnemy and turns the collider back on.
		Assert.Equal(reused.DetailEnemy.mHp, reused.mCurrentHpEnemy);
		Assert.True(reused.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void BlueSoldierDiesAndGoesBackToThePool()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Blue);
		s.Blue.EnemyHit(false, 100000f);
		Assert.Equal("blue-enemy-sword-die", Battle.Clip(s.Blue.animatorEnemy));
		Battle.Run(1f);
		Assert.DoesNotContain(s.Blue.gameObject, s.Controller.Players);
		Assert.False(s.Blue.gameObject.activeSelf);
	}

	[Fact]
	public void BossAttacksANearTargetOnItsLeftBurnsAndDies()
	{
		BattleScene s = Battle.Start(0, 1);
		BossController boss = s.Boss;
		Battle.Only(s, boss, s.Ally);
		Battle.Freeze(s.Ally);
		// 208 is the stage-1 hp also checked in the theory below.
		Assert.Equal(208f, boss.mMaxHpEnemy);

		Battle.Place(s.Ally, boss.transform.position.x + 1f);
		// A hit with nothing in reach plays out, so the boss attacks again later.
		boss.PushFromPlayer();
		Battle.Run(2f);
		// With the target one unit to its right the push-triggered swing plays out and deals
		// nothing.
		Assert.Equal(0f, Battle.Bar(s.Ally.bar_fill_hp));
		Battle.Place(s.Ally, boss.transform.position.x - 1f);
		Battle.Run(2f);
		Assert.True(Battle.Bar(s.Ally.bar_fill_hp) < 0f);
		// The boss does not walk: it keeps x = 7.3 while it fights the ally on its left.
		Assert.Equal(7.3f, boss.transform.position.x, 3);

		boss.ChangeColor(new Color(240f, 90f, 15f));
		Battle.Run(0.1f);
		// The burn's first tick lands within 0.1 s, so hp is already under 208.
		Assert.True(boss.mCurrentHpEnemy < 208f);
		Battle.Run(3f);
		Assert.False(Battle.Tinted(boss));

		boss.EnemyHit(1, false, 100000f);
		Assert.Equal(1, GameManager.instance().killEnemy);
		// The collider is turned off by the lethal hit itself, before the death plays out.
		Assert.False(boss.GetComponent<BoxCollider2D>().enabled);
		Battle.Run(1f);
		Assert.DoesNotContain(boss.gameObject, s.Controller.Enemys);
	}

	[Fact]
	public void ABossSwingPastTheBattlesEndHarmsNoOne()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Boss, s.Ally);
		Battle.Freeze(s.Ally);
		Battle.Place(s.Ally, s.Boss.transform.position.x - 1f);
		Battle.Run(0.2f);
		Assert.Equal("red-enemy-boss-attack", Battle.Clip(s.Boss.animatorEnemy));
		// The battle ends and the player list empties before the strike frame.
		s.Controller._bIsFinish = true;
		s.Controller.Players.Clear();
		Battle.Run(1f);
		// After the finish flag and the cleared list the swing that began earlier does no damage
		// to the ally.
		Assert.Equal(0f, Battle.Bar(s.Ally.bar_fill_hp));
	}

	[Theory]
	[InlineData(1, 16f, 208f)]
	[InlineData(4, 46f, 458f)]
	public void BossStatsFollowTheStageWithIntegerDivision(int stage, float attack, float hp)
	{
		// The stage is set before the boss exists, and the boss is built on a bare GameObject
		// outside any battle.
		GameManager.instance().currentStage = stage;
		BossController boss = new GameObject().AddComponent<BossController>();
		Assert.Equal(attack, boss.getAttack());
		Assert.Equal(hp, boss.getMaxHp());
		// Defense is 0.1 plus 0.002 a stage: 0.102 at stage 1 and 0.108 at stage 4.
		Assert.Equal(stage * 0.002f + 0.1f, boss.getDefense(), 5);
	}
}
