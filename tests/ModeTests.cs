using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests : RoundTest {
	// One target at a time; a hit hides it and another one, never the same, comes up.
	[Fact]
	public void SimpleShowsOneTargetAtATime() {
		Round("simple_a_plant");
		for (int i = 0; i < 12; i++) {
			GameObject hit = Targets().Single();
			Shoot();
			Assert.False(hit.activeSelf);
			Assert.NotSame(hit, Targets().Single());
		}
		Assert.Equal("12", Shown("positiveScore"));
	}

	// The target moves sideways and stays after a hit; R hides it until the next round starts.
	[Fact]
	public void StrafingTargetMovesAndStays() {
		Round("strafing_hall");
		Transform t = Obj("strafingTarget").transform;
		Vector3 start = t.position;
		float least = start.z, most = start.z;
		for (int i = 0; i < 60; i++) {
			Run("wait 0.016");
			least = Math.Min(least, t.position.z);
			most = Math.Max(most, t.position.z);
			Assert.Equal(start.y, t.position.y, 3);
		}
		Assert.True(most - least > 1);
		Shoot("strafingTarget");
		Assert.Equal("1", Shown("positiveScore"));
		Assert.True(Obj("strafingTarget").activeSelf);
		Run("press R", "wait 0.1");
		Assert.False(t.gameObject.activeSelf);
		Run("wait 3.5");
		Assert.True(t.gameObject.activeSelf);
	}

	// Lives and level texts, miss marks for 4 s, a shrunk target costs a life, the level rises, no lives ends the round.
	[Fact]
	public void ClassicLivesLevelsAndMissMarks() {
		Round("classic_hall");
		Assert.Equal("LIVES: 5", Shown("lifesText"));
		Assert.Equal("LEVEL: 1", Shown("levelText"));
		Assert.Equal(2, Targets().Length);
		Shoot("missSpot");
		Assert.NotNull(Obj("MissMark(Clone)"));
		Run("wait 4");
		Assert.Throws<ArgumentException>(() => Obj("MissMark(Clone)"));
		Until(() => Shown("lifesText") != "LIVES: 5", 2);
		Assert.Equal("LIVES: 3", Shown("lifesText"));
		for (int i = 0; i < 100 && Shown("levelText") == "LEVEL: 1"; i++)
			foreach (GameObject t in Targets())
				Shoot(t.name);
		Assert.Equal("LEVEL: 2", Shown("levelText"));
		Assert.Equal("LIVES: 5", Shown("lifesText"));
		Run("wait 0.1");
		Assert.Equal(3, Targets().Length);
		Until(() => Shown("totalShots") != null, 15);
		Assert.Equal("LIVES: 0", Shown("lifesText"));
	}

	// shotsPerLaunch shots, then the gun stops and clicks empty until the next launch.
	[Fact]
	public void PentaGunStopsAfterItsShots() {
		Round("penta_a_plant");
		for (int i = 0; i < 5; i++)
			Shoot("missSpot");
		StringWriter heard = new StringWriter();
		TextWriter error = Console.Error;
		Console.SetError(heard);
		try {
			Shoot("missSpot");
		} finally {
			Console.SetError(error);
		}
		Assert.Contains("plays empty_click", heard.ToString());
		Assert.Equal("5", Shown("negativeScore"));
		Run("wait 1");
		Shoot("missSpot");
		Assert.Equal("6", Shown("negativeScore"));
	}

	// A near miss adds points and a popup; a shot while the target hides shows the miss popup.
	[Fact]
	public void ReflexNearMissScoresAndPopsUp() {
		float bonus = ReflexNearMiss();
		Assert.Equal("+" + (bonus - 25), Shown("ReflexScore(Clone)"));
		Assert.Equal("1", Shown("negativeScore"));
		Run("wait 2");
		Until(() => !Obj("reflexTarget").activeInHierarchy);
		AimAt(Obj("reflexTarget").transform.position);
		Run("click", "wait 0.1");
		Assert.Equal("-25", Shown("ReflexScore(Clone)"));
		Assert.Equal(bonus, GameManager.getInstance.additionalScore);
	}

	// A target every 0.8 s; the round ends once the pool has none left.
	[Fact]
	public void FastAimEndsWhenPoolRunsOut() {
		Round("fast_aim_hall", "wait 3.1");
		Assert.Single(Targets());
		Run("wait 7.5");
		Assert.Equal(10, Targets().Length);
		Assert.Null(Shown("totalShots"));
		Run("wait 0.8");
		Assert.Equal("0", Shown("totalShots"));
		Assert.Equal("0 %", Shown("accuracy"));
		Assert.Empty(Targets());
	}

	// Holding the beam on the target scores 10 per second, off it misses 10 per second; with the gamepad on,
	// the laser shows for the pad's fire button, not for the mouse.
	[Fact]
	public void LightningGunScoresTimeOnTarget() {
		Round("lightning_gun_hall");
		Run("hold mouse0");
		for (int i = 0; i < 120; i++)
			Run("aim lightningTarget", "wait 0.016");
		Assert.InRange(int.Parse(Shown("positiveScore")), 19, 20);
		Run("aim missSpot", "wait 1");
		Assert.InRange(int.Parse(Shown("negativeScore")), 9, 10);
		OptionsManager.getInstnce.gamepadActive = true;
		Run("pad connect", "wait 0.1");
		Assert.False(Obj("lightningLaser").activeSelf);
		Run("pad RightTrigger", "wait 0.016");
		Assert.True(Obj("lightningLaser").activeSelf);
	}

	// A silhouette activated while hidden runs its behaviour once, to its end; right click cycles the scope and R resets it; the rifle counts only in the round; the three kinds of target
	// come one after another, falling ones fall, a hit one goes; R counts from 0; the results name the mode.
	[Fact]
	public void SniperZoomsCountsInRoundAndLaunchesEachKind() {
		Play("sniper_range", "wait 0.1");
		GameObject silhouette = Obj("silouetteTarget");
		silhouette.GetComponent<SilouetteTarget>().Activate();
		Run("wait 1.5");
		Assert.True(silhouette.activeSelf);
		Run("wait 3");
		Assert.False(silhouette.activeSelf);
		Shoot("rangeBackWall");
		Assert.Equal(0, GameManager.getInstance.totalShots);
		float[] fov = new float[4];
		for (int i = 0; i < 4; i++) {
			Run("click 1", "wait 0.1");
			fov[i] = Camera.main.fieldOfView;
			Assert.Equal(i != 2, Obj("sniperScope").activeInHierarchy);
		}
		Assert.Equal(new[] { 15f, 7.5f, 60f, 15f }, fov);
		Run("press R", "wait 3.5");
		Assert.Equal(60f, Camera.main.fieldOfView);
		Assert.False(Obj("sniperScope").activeInHierarchy);
		HashSet<string> kinds = new HashSet<string>();
		int hits = 0;
		for (; kinds.Count < 3; hits++) {
			Assert.True(hits < 40);
			Until(() => Targets().Length == 1, 3);
			GameObject t = Targets().Single();
			float y = t.transform.position.y;
			Run("wait 0.3");
			Assert.True(t.name != "FallingTarget(Clone)" || t.transform.position.y < y - 0.05f);
			kinds.Add(t.name);
			Shoot();
			Assert.False(t.activeSelf);
		}
		Assert.Equal(hits.ToString(), Shown("positiveScore"));
		Assert.Equal(hits, GameManager.getInstance.totalShots);
		Run("press R", "wait 3.5");
		Until(() => Targets().Length == 1, 3);
		Shoot();
		Assert.Equal("1", Shown("positiveScore"));
		Run("wait 181");
		Assert.Equal("SNIPER", Shown("mode"));
	}

	// The 360 target moves around the player.
	[Fact]
	public void Classic360TargetMoves() {
		Play("classic_360", "wait 0.1");
		Vector3 start = Obj("classic360Target").transform.position;
		Run("wait 2");
		Assert.True(Vector3.Distance(start, Obj("classic360Target").transform.position) > 0.1f);
	}
}
