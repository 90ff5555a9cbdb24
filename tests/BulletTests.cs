/*
 * Fires pooled projectiles straight onto units of a trimmed battle scene and checks what one
 * engine step does with them: which side an arrow may hit, how much health each kind of target
 * loses, how a base's fall ends the battle, how the damage number rises and returns to the pool,
 * and what the typed arrows add. Each test starts a fresh scene through Battle.Start and freezes
 * the units it shoots at, so their own scripts stay out of the numbers.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class BulletTests
{
	// A projectile of the given prefab, still, over the target.
	static BulletController Fire(GameObject prefab, float attack, float crit, Component target, int typeOfBullet = 0)
	{
		// Spawning at the target's position means the projectile already overlaps it, so a single
		// EngineHost.Step decides the hit; mTypeOfBullet picks the arrow's extra effect and stays
		// 0 for a plain arrow.
		Transform t = PoolManager.Pools["Pool"].Spawn(prefab);
		t.position = target.transform.position;
		BulletController bullet = t.GetComponent<BulletController>();
		bullet.attack = attack;
		bullet.crit = crit;
		bullet.type = 1;
		bullet.mTypeOfBullet = typeOfBullet;
		return bullet;
	}

	[Fact]
	public void ArrowsHitOnlyTheOtherSideAndGoBackToThePool()
	{
		BattleScene s = Battle.Start(0, 1);
		RedEnemyController red = s.Reds[0];
		Battle.Only(s, red, s.Ally);
		Battle.Freeze(red);
		Battle.Freeze(s.Ally);
		// Moving the ally to x = -3 keeps it apart from the red soldier, so each of the two arrows
		// overlaps only the unit it was spawned on.
		Battle.Place(s.Ally, -3f);

		BulletController passing = Fire(s.PlayerBullet, 20f, 0f, s.Ally);
		BulletController hitting = Fire(s.PlayerBullet, 20f, 0f, red);
		EngineHost.Step();
		Assert.True(passing.gameObject.activeSelf);
		Assert.Equal(0f, Battle.Bar(s.Ally.bar_fill_hp));
		Assert.False(hitting.gameObject.activeSelf);
		// Attack 20 without a crit takes 40 scaled by 100/(100 + defence); with a defence of 25
		// that is 40 × 0.8 = 32.
		Assert.Equal(red.mMaxHpEnemy - 100f / (100f + red.DetailEnemy.mDefen) * 40f, red.mCurrentHpEnemy, 3);
		Assert.Equal(1, Battle.Played(s, AudioController.Instance.hit4));
	}

	[Fact]
	public void DamageFollowsTheTargetKind()
	{
		BattleScene s = Battle.Start(0, 1);
		RedEnemyController red = s.Reds[0];
		Battle.Only(s, s.Hero, red, s.Blue, s.EnemyHome);
		Battle.Freeze(s.Hero);
		Battle.Freeze(red);
		Battle.Place(s.Hero, -2f);
		Battle.Place(s.Blue, -4f);
		// With a defence of 50 the factor is 100/150 ≈ 0.667, so the hero's doubled 100 must land
		// between about 60 and 73.3.
		float scale = 100f / (100f + s.Hero.DetailPlayer.mDefen);

		// The hero: defence-scaled, twice the attack, with a spread and no crit.
		Fire(s.EnemyBullet, 50f, 1f, s.Hero);
		EngineHost.Step();
		Assert.InRange(s.Hero.mMaxHpPlayer - s.Hero.mCurrentHpPlayer, scale * 100f * 0.9f, scale * 100f * 1.1f);

		// A blue soldier: defence-scaled, four times on a crit, no spread.
		Fire(s.EnemyBullet, 10f, 1f, s.Blue);
		EngineHost.Step();
		Assert.Equal(s.Blue.mMaxHpEnemy - 100f / (100f + s.Blue.DetailEnemy.mDefen) * 40f, s.Blue.mCurrentHpEnemy, 3);

		// A red soldier: four times on a crit.
		Battle.Tough(red);
		Fire(s.PlayerBullet, 10f, 1f, red);
		EngineHost.Step();
		Assert.Equal(100000f - 100f / (100f + red.DetailEnemy.mDefen) * 40f, red.mCurrentHpEnemy, 2);

		// A base: the flat attack, doubled on a crit, with one of its own three sounds.
		Fire(s.PlayerBullet, 30f, 0f, s.EnemyHome);
		EngineHost.Step();
		// The base takes no defence factor: 30 from its starting 1000 leaves 970, and the crit hit
		// below takes 60 more.
		Assert.Equal(970f, s.EnemyHome.mCurrentHp);
		Fire(s.PlayerBullet, 30f, 1f, s.EnemyHome);
		EngineHost.Step();
		Assert.Equal(910f, s.EnemyHome.mCurrentHp);
		Assert.Equal(2, Battle.Played(s, AudioController.Instance.hit5) + Battle.Played(s, AudioController.Instance.hit6) + Battle.Played(s, AudioController.Instance.hit7));
	}

	[Fact]
	public void ABaseAtZeroEndsTheBattleOnce()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.EnemyHome);
		Fire(s.PlayerBullet, 1000f, 0f, s.EnemyHome);
		EngineHost.Step();
		Assert.True(s.EnemyHome.isDie);
		Assert.True(s.Controller._bIsFinish);
		Assert.True(s.ResultWindow.activeSelf);

		// A later hit on the fallen base changes nothing.
		s.ResultWindow.SetActive(false);
		Fire(s.PlayerBullet, 30f, 0f, s.EnemyHome);
		EngineHost.Step();
		Assert.False(s.ResultWindow.activeSelf);
	}

	[Fact]
	public void ADamageNumberFloatsUpAndGoesBackToThePool()
	{
		BattleScene s = Battle.Start(0, 1);
		RedEnemyController red = s.Reds[0];
		Battle.Only(s, red);
		Battle.Freeze(red);
		// The pool hands this number to the next hit.
		Transform number = PoolManager.Pools["Pool"].Spawn(s.HpHitPrefab);
		PoolManager.Pools["Pool"].Despawn(number);

		Fire(s.PlayerBullet, 20f, 0f, red);
		EngineHost.Step();
		Assert.True(number.gameObject.activeSelf);
		float y = number.position.y;
		// After 0.5 seconds the number has risen and is still shown; by 0.9 seconds it has gone
		// back to the pool.
		Battle.Run(0.5f);
		Assert.True(number.position.y > y);
		Assert.True(number.gameObject.activeSelf);
		Battle.Run(0.4f);
		Assert.False(number.gameObject.activeSelf);
	}

	[Fact]
	public void FirePoisonIceAndPushArrows()
	{
		BattleScene s = Battle.Start(0, 1);
		RedEnemyController red = s.Reds[0];
		Battle.Only(s, red);
		Battle.Freeze(red);
		Battle.Tough(red);

		Fire(s.PlayerBullet, 1f, 0f, red, 2);
		EngineHost.Step();
		Assert.Equal(new Color(240f / 255f, 90f / 255f, 15f / 255f, 1f), red.GetComponent<tk2dSprite>().color);
		Assert.Equal(1, Battle.Played(s, AudioController.Instance.fire1));
		// Each 3.1-second run lets the previous arrow's tint wear off before the next arrow lands,
		// which the check after the third run confirms.
		Battle.Run(3.1f);

		Fire(s.PlayerBullet, 1f, 0f, red, 4);
		EngineHost.Step();
		Assert.Equal(new Color(153f / 255f, 50f / 255f, 204f / 255f, 1f), red.GetComponent<tk2dSprite>().color);
		Battle.Run(3.1f);

		Fire(s.PlayerBullet, 1f, 0f, red, 7);
		EngineHost.Step();
		Assert.Equal(new Color(60f / 255f, 128f / 255f, 1f, 1f), red.GetComponent<tk2dSprite>().color);
		Battle.Run(3.1f);
		Assert.False(Battle.Tinted(red));

		// Type 10 switches the soldier to its hit clip and plays no hit4 sound, unlike the plain
		// arrow in the first test.
		Fire(s.PlayerBullet, 1f, 0f, red, 10);
		EngineHost.Step();
		Assert.Equal("red-enemy-sword-hit", Battle.Clip(red.animatorEnemy));
		Assert.Equal(0, Battle.Played(s, AudioController.Instance.hit4));
	}
}
