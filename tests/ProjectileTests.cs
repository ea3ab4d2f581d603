// The bosses' projectiles: each flies as its class says, again when its pool reuses it, and stops in full when it is disabled.
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ProjectileTests {
	// The first projectile of a pool the boss keeps in a private list.
	static T pooled<T>(string list) where T : Projectile {
		Boss boss = BossManager.i.currentBoss;
		return (T)((IList)boss.GetType().GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss))[0];
	}

	// A class no boss prefab holds, made as the host makes a boss's projectile: a prefab, then a live copy.
	static T made<T>() where T : Projectile {
		return (T)Object.Instantiate(Builder.prefab(typeof(T), typeof(T).Name));
	}

	static Transform spot(float x, float y) {
		Transform t = new GameObject("spot").transform;
		t.position = new Vector3(x, y, 0);
		return t;
	}

	[Fact]
	public void a_bounce_with_a_bounce_amount_bounces_again_when_reused() {
		Host h = BossTests.level(BOSS.BLU_MOORISH);
		ProjectileBounce p = made<ProjectileBounce>();
		p.bounceAmount = 1;
		p.activate(spot(240, 600));
		h.wait(2.2f);
		Assert.False(p.gameObject.activeSelf);
		p.activate(spot(240, 600));
		h.wait(0.5f);
		Assert.True(p.gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void a_pulse_reused_through_the_one_argument_activate_can_be_seen_and_hit() {
		Host h = BossTests.level(BOSS.JUN_INSECTO);
		ProjectilePulse p = pooled<ProjectilePulse>("pulseProjectiles");
		Transform spawn = spot(240, 800);
		spawn.eulerAngles = new Vector3(0, 0, 180);
		p.activate(spawn, 300);
		h.wait(6.5f);
		Assert.False(p.gameObject.activeSelf);
		p.activate(spawn);
		h.wait(0.1f);
		Assert.True(p.renderer.enabled);
		Assert.All(p.col, c => Assert.True(c.enabled));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void a_spinner_flies_by_its_tween_after_the_three_argument_activate() {
		Host h = BossTests.level(BOSS.BLU_MOORISH);
		ProjectileSpinner p = made<ProjectileSpinner>();
		// First shot through the three-argument activate, then again after a shot that followed its spawn point.
		for (int i = 0; i < 2; i++) {
			p.activate(spot(300, 600), 1, false);
			h.wait(0.5f);
			Assert.Empty(Engine.errors);
			Assert.Equal(300, p.trans.position.x, 1);
			Assert.True(p.trans.position.y < 550);
			p.disable();
			p.activate(spot(100, 600));
			h.wait(0.5f);
			p.disable();
		}
	}

	[Fact]
	public void a_connect_shot_turns_to_its_target_and_reaches_it() {
		Host h = BossTests.level(BOSS.AIR_SVALORS);
		Play.run(h, "tap GUIManager/upgradeScreen/PLAY", "wait 4");
		BossSvalors boss = (BossSvalors)BossManager.i.currentBoss;
		ProjectileConnect p = pooled<ProjectileConnect>("connectProjectiles");
		// Fired while the two bodies are apart: a shot fired on svalor2 is done at once.
		for (int f = 0; f < 300 && (boss.spawnConnectProjectile.position - boss.svalor2.position).magnitude < 100; f++) h.wait(Host.frame);
		p.activate(boss.spawnConnectProjectile, boss.svalor2);
		h.wait(3);
		Assert.False(p.gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void a_collapse_rotate_disabled_midway_moves_no_part() {
		Host h = BossTests.level(BOSS.BLU_MOORISH);
		ProjectileCollapseRotate p = made<ProjectileCollapseRotate>();
		p.speed = 1.5f;
		p.activate(spot(240, 600));
		h.wait(0.5f);
		p.disable();
		Vector3 left = p.left.position, right = p.right.position;
		h.wait(0.5f);
		Assert.Equal(left, p.left.position);
		Assert.Equal(right, p.right.position);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void a_spring_stops_turning_once_it_is_back() {
		Host h = BossTests.level(BOSS.SPC_DETOO);
		ProjectileSpring p = pooled<ProjectileSpring>("springProjectiles");
		p.activate(BossManager.i.currentBoss.trans);
		h.wait(2.5f);
		Assert.False(p.gameObject.activeSelf);
		float z = p.trans.eulerAngles.z;
		h.wait(0.5f);
		Assert.Equal(z, p.trans.eulerAngles.z);
		Assert.Empty(Engine.errors);
	}
}
