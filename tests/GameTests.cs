/*
 * Drives a scene built by Arena through scripted Run steps, then checks what the game did by
 * reading rigidbodies, animator flags, clip names recorded on named AudioSources, pad vibration
 * and printed console text. The helpers shorten those reads, and NextWave and PickAndThrow bundle
 * step sequences that several tests share. xUnit builds a fresh GameTests for each test, so each
 * test gets its own Arena, but the engine scene, the layer names and the pad states are static and
 * shared by every test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VelvoMex;
using Xunit;
using XInputDotNetPure;

/// <summary>
/// One test for each thing the game does, through the example's scene and input steps, then the
/// rules those rest on. The engine stand-in is one static scene, so these run one at a time.
/// </summary>
public class GameTests
{
	private readonly Arena _arena = new Arena();

	private static Rigidbody2D Body(Component c) { return c.GetComponent<Rigidbody2D>(); }
	private static bool Flag(PlayerController p, string name) { return p.GetComponent<Animator>().GetBool(name); }
	/// <summary>
	/// The Vector3-to-Vector2 conversion drops z, so position checks compare only x and y.
	/// </summary>
	private static Vector2 At(Component c) { return c.transform.position; }
	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for a pad that was never given a
	/// vibration, so any check through here also proves SetVibration was called for that pad.
	/// </summary>
	private static float[] Rumble(PlayerIndex pad) { return GamePad.vibration[pad]; }

	private static string[] Heard(string source)
	{
		// First throws when no scene object has that name; the asserts compare the clip names in
		// order, so an extra, missing or reordered clip fails them.
		return Engine.scene.First(go => go.name == source).GetComponent<AudioSource>().played.Select(c => c.name).ToArray();
	}

	private static string Printed(Action action)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		action();
		// Output written while action runs is captured. Afterwards Console goes to a new
		// auto-flushing writer on standard output, so later prints are not caught by the old
		// buffer.
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		return output.ToString();
	}

	private void NextWave()
	{
		// This leaves only 0.01 of the wave, so the single step below ends it;
		// WaveEndStartsTheNextWave checks the switch and the reset to 0.
		_arena.Manager.nextWaveElapsedTime = _arena.Manager.waveTime - 0.01f;
		_arena.Run("1");
	}

	private void PickAndThrow(string aim)
	{
		// RB with the stick at (1,0) pulls. The middle step holds only the aim, so RB is released
		// there and the third step presses it anew to throw along aim.
		_arena.Run("1 One:RB One:right=1,0");
		_arena.Run("1 One:right=" + aim);
		_arena.Run("1 One:RB One:right=" + aim);
	}

	[Fact]
	public void MoveWalksDriftsWithoutGravityAndSlidesOnSlidingWaves()
	{
		_arena.Run("21 One:left=1,0");
		Assert.Equal(0f, At(_arena.One).x, 3);
		Assert.Equal(0f, Body(_arena.One).velocity.x);
		NextWave();
		_arena.Run("20 One:left=0,1");
		// With gravityScale 0 the stub adds no downward pull, so any upward speed here comes from
		// the stick.
		Assert.True(Body(_arena.One).velocity.y > 0.3f);
		_arena.Run("30 wave=Normal");
		_arena.Run("20 One:left=-1,0");
		Assert.True(Body(_arena.One).velocity.x < -1f);
	}

	[Fact]
	public void JumpDoubleJumpsButNotThriceAndLands()
	{
		_arena.Run("1 One:LB");
		_arena.Run("10");
		Assert.True(At(_arena.One).y > 1f);
		Assert.True(Flag(_arena.One, "jumping"));
		_arena.Run("1 One:LB");
		_arena.Run("10");
		// This third press comes after two jumps with no landing in between, so the expected clips
		// jump, jump, land show it was ignored; 0.5 is One's resting height on the ground, the
		// height other tests assume too.
		_arena.Run("1 One:LB");
		_arena.Run("70");
		Assert.Equal(new[] { "jump", "jump", "land" }, Heard("One feet"));
		Assert.Equal(0.5f, At(_arena.One).y, 2);
	}

	[Fact]
	public void NoJumpWithGravityOff()
	{
		// With gravity off, holding LB for 5 steps must play nothing and leave One at its ground
		// height.
		_arena.One.SetGravity(0f);
		_arena.Run("5 One:LB");
		Assert.Empty(Heard("One feet"));
		Assert.Equal(0.5f, At(_arena.One).y, 3);
	}

	[Fact]
	public void AimPutsTheTargetAlongTheStickAndFacesIt()
	{
		// The target sits 1.7 along the normalized stick: 1.7 × 0.7071 ≈ 1.202 on each axis, the
		// same 1.7 reach the alternate-controls test finds straight up. Aiming left while running
		// right flips the skeleton and sets reverse.
		_arena.Run("2 One:left=1,0 One:right=-1,-1");
		Assert.Equal(-1.202f, _arena.One.target.transform.localPosition.x, 3);
		Assert.Equal(-1.202f, _arena.One.target.transform.localPosition.y, 3);
		Assert.True(_arena.One.GetComponent<Spine.Unity.SkeletonAnimator>().skeleton.flipX);
		Assert.True(Flag(_arena.One, "running") && Flag(_arena.One, "reverse"));
	}

	[Fact]
	public void AlternateControlsAimWithTheLeftStickAndJumpWithA()
	{
		// The printed line shows F5 switched the setting; from then on the left stick aims, so
		// (0,1) puts the target 1.7 straight up, and A jumps.
		Assert.Contains("Alternate controls = True", Printed(() => _arena.Run("1 F5 One:left=0,1")));
		Assert.Equal(1.7f, _arena.One.target.transform.localPosition.y, 3);
		_arena.Run("1 One:A One:left=0,1");
		Assert.Equal(new[] { "jump" }, Heard("One feet"));
	}

	[Fact]
	public void GunPullsTheObjectInReachOrMisses()
	{
		// Two presses RB with nothing in reach, so its gun plays miss. The held crate moves to the
		// PickedUp layer with gravity 0, and two more steps bring it onto the target.
		_arena.Run("1 One:RB One:right=1,0 Two:RB");
		Assert.Equal(_arena.One, _arena.Crate.owner);
		Assert.Equal(LayerMask.NameToLayer("PickedUp"), _arena.Crate.gameObject.layer);
		Assert.Equal(0f, Body(_arena.Crate).gravityScale);
		_arena.Run("2 One:right=1,0");
		Assert.Equal(At(_arena.One.target.transform), At(_arena.Crate));
		Assert.Equal(new[] { "pull" }, Heard("One gun"));
		Assert.Equal(new[] { "miss" }, Heard("Two gun"));
	}

	[Fact]
	public void GunTakesNothingOutsideTheConeOrBehindABox()
	{
		// The first pull aims along (1,1), outside the cone, and misses. The static 0.2-wide Block
		// at x -1.4 stands between One at -2 and the crate at -0.8, so the raycast stops on it and
		// the second pull misses as well.
		_arena.Run("1 One:RB One:right=1,1");
		var block = new GameObject("Block");
		block.transform.position = new Vector3(-1.4f, 0.5f, 0);
		block.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 1);
		_arena.Run("1 One:right=1,0");
		_arena.Run("1 One:RB One:right=1,0");
		Assert.False(_arena.Crate.owner);
		Assert.Equal(new[] { "miss", "miss" }, Heard("One gun"));
	}

	[Fact]
	public void ThrowSendsTheObjectAwayFromTheHolder()
	{
		// Once released, the crate gets gravityScale 1 back, returns to the Pickupable layer and
		// has no owner.
		PickAndThrow("1,1");
		_arena.Run("1");
		Assert.Equal(7.1f, Body(_arena.Crate).velocity.x, 1);
		Assert.Equal(1f, Body(_arena.Crate).gravityScale);
		Assert.Equal(LayerMask.NameToLayer("Pickupable"), _arena.Crate.gameObject.layer);
		Assert.False(_arena.Crate.owner);
		Assert.Equal(new[] { "pull", "push" }, Heard("One gun"));
	}

	[Fact]
	public void FastObjectKillsThePlayerItHitsAndGoesBack()
	{
		// Thrown straight right, the crate reaches Two within 15 steps; the kill plays one voice
		// clip and the crate is put back at (-0.8, 0.25).
		PickAndThrow("1,0");
		_arena.Run("15");
		Assert.Single(Heard("Two voice"));
		Assert.Equal(new Vector2(-0.8f, 0.25f), At(_arena.Crate));
	}

	[Fact]
	public void OnlyObjectsFasterThanSevenKill()
	{
		// The speeds straddle the limit of 7: 6.5 for the crate and -7.5 for the barrel. One voice
		// clip means only the barrel killed, so the limit applies to speed, not to signed x; the
		// barrel is sent to (6, 0.25) while the crate moves on.
		_arena.Crate.transform.position = new Vector3(1.2f, 0.5f, 0);
		Body(_arena.Crate).velocity = new Vector2(6.5f, 0);
		_arena.Barrel.transform.position = new Vector3(2.8f, 0.5f, 0);
		Body(_arena.Barrel).velocity = new Vector2(-7.5f, 0);
		_arena.Run("1");
		Assert.Single(Heard("Two voice"));
		Assert.Equal(new Vector2(6f, 0.25f), At(_arena.Barrel));
		Assert.True(At(_arena.Crate).x > 1.2f);
	}

	[Fact]
	public void DeathDropsTheObjectRumblesAndRespawns()
	{
		// One holds the crate when F4 kills it, so the death must free the crate. While dead, 20
		// steps of walking and RB change nothing; 30 more bring One back at (-2, 0.5), able to
		// pull again.
		_arena.Run("1 One:RB One:right=1,0");
		_arena.Run("5 F4");
		Assert.False(_arena.Crate.owner);
		Assert.Single(Heard("One voice"));
		Assert.True(Flag(_arena.One, "die_1") || Flag(_arena.One, "die_2"));
		Assert.Contains(Engine.scene, go => go.name == "Blood mark(Clone)" && At(go.transform) == new Vector2(-2f, 0.22f));
		Assert.Equal(new[] { 1f, 1f }, Rumble(PlayerIndex.One));
		_arena.Run("20 One:left=1,0 One:RB");
		Assert.Equal(-2f, At(_arena.One).x);
		Assert.Single(Heard("One gun"));
		_arena.Run("30");
		Assert.Equal(new Vector2(-2f, 0.5f), At(_arena.One));
		_arena.Run("1 One:RB One:right=1,0");
		Assert.Equal(_arena.One, _arena.Crate.owner);
	}

	[Fact]
	public void RumblesStayApartPerController()
	{
		VibrationManager.AddRumble(new RumbleEvent(PlayerIndex.One, 1f, 0.5f, Vector2.one));
		VibrationManager.AddRumble(new RumbleEvent(PlayerIndex.Two, 1f, 0.5f, new Vector2(0.2f, 0.3f)));
		_arena.Run("1");
		Assert.Equal(new[] { 1f, 1f }, Rumble(PlayerIndex.One));
		Assert.Equal(new[] { 0.2f, 0.3f }, Rumble(PlayerIndex.Two));
	}

	[Fact]
	public void RumbleFadesInItsLastFadeTimeAndEnds()
	{
		// The short first event must not cut off the second. Checks after 20, 40 and 51 more steps
		// fall before, inside and past the second event's fade.
		VibrationManager.AddRumble(new RumbleEvent(PlayerIndex.One, 0.01f, 0.5f, Vector2.one));
		VibrationManager.AddRumble(new RumbleEvent(PlayerIndex.One, 1f, 0.5f, Vector2.one));
		_arena.Run("20");
		Assert.Equal(1f, Rumble(PlayerIndex.One)[0]);
		_arena.Run("20");
		Assert.Equal(0.4f, Rumble(PlayerIndex.One)[0], 3);
		_arena.Run("11");
		Assert.Equal(new[] { 0f, 0f }, Rumble(PlayerIndex.One));
	}

	[Fact]
	public void WaveEndStartsTheNextWave()
	{
		// One NextWave reaches No gravity: elapsed time resets, the announcement plays on
		// Managers, gravity goes off and the barrel gets the sliding material. The effect starts
		// somewhere between x -20 and 0 and after 50 steps rests at (20, 5).
		NextWave();
		Assert.Equal("No gravity", _arena.Waves.CurrentWave.waveName);
		Assert.Equal(0f, _arena.Manager.nextWaveElapsedTime);
		Assert.Equal(new[] { "No gravity announcement" }, Heard("Managers"));
		Assert.Equal(0f, Body(_arena.Two).gravityScale);
		Assert.Equal(0f, Body(_arena.Barrel).gravityScale);
		Assert.Equal("sliding", Body(_arena.Barrel).sharedMaterial.name);
		Assert.InRange(At(_arena.Effect).x, -20f, 0f);
		_arena.Run("50");
		Assert.Equal(new Vector2(20, 5), At(_arena.Effect));
	}

	[Fact]
	public void LavaRisesKillsHoldsAndLowersWithHighRespawns()
	{
		// Adding 0.6 to the lava's y gives the height that is checked, so the final -0.6 is a
		// height of 0, where the collider is also off. One, killed once the lava reaches 0.5,
		// respawns high at (-0.5, 3.75).
		NextWave();
		NextWave();
		_arena.Run("25");
		Assert.Equal(0.5f, At(_arena.Lava).y + 0.6f, 1);
		Assert.Single(Heard("One voice"));
		_arena.Run("75");
		Assert.Equal(new Vector2(-0.5f, 3.75f), At(_arena.One));
		_arena.Run("195");
		Assert.Equal(1f, At(_arena.Lava).y + 0.6f, 3);
		_arena.Run("60");
		Assert.Equal(-0.6f, At(_arena.Lava).y, 3);
		Assert.False(_arena.Lava.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void TimerSliderShowsTheElapsedWaveTime()
	{
		_arena.Run("10");
		Assert.Equal(0.2f, _arena.Slider.value, 3);
	}

	[Fact]
	public void FastLooseImpactPlaysAHitClip()
	{
		// Dropped from y 2 at rest, the crate lands hard enough for exactly one hit clip, whose
		// pitch is randomized within 0.75 to 1.25.
		_arena.Crate.transform.position = new Vector3(-0.8f, 2f, 0);
		_arena.Run("40");
		Assert.StartsWith("hit", Heard("Crate").Single());
		Assert.InRange(_arena.Crate.GetComponent<AudioSource>().pitch, 0.75f, 1.25f);
	}

	[Fact]
	public void ImpactIsSilentWhenHeldOrSlow()
	{
		// The barrel is moved out to x 6 so it hits nothing. The crate stays silent although it is
		// pushed down at 5, because it is held.
		_arena.Barrel.transform.position = new Vector3(6f, 0.5f, 0);
		_arena.Run("1 One:RB One:right=1,0");
		Body(_arena.Crate).velocity = new Vector2(0, -5f);
		_arena.Run("20 One:right=0,-1");
		Assert.Empty(Heard("Crate"));
		Assert.Empty(Heard("Barrel"));
	}

	[Fact]
	public void RunAnimationEventsPlayFootsteps()
	{
		_arena.Run("30 One:left=1,0");
		Assert.Equal(3, Heard("One feet").Count(clip => clip.StartsWith("step")));
		Assert.InRange(Engine.scene.First(go => go.name == "One feet").GetComponent<AudioSource>().pitch, 0.75f, 1.25f);
	}

	[Fact]
	public void InitializeSetsTeamFacingAndSkin()
	{
		Assert.Equal("TeamA", _arena.One.tag);
		Assert.Equal("TeamB", _arena.Two.tag);
		var skeleton = _arena.Two.GetComponent<Spine.Unity.SkeletonAnimator>().skeleton;
		Assert.True(skeleton.flipX);
		Assert.Equal("blue", skeleton.skin);
	}

	[Fact]
	public void PlayerManagerSetsGravityByWaveType()
	{
		_arena.Run("1 wave=NoGravity");
		Assert.All(new[] { _arena.One, _arena.Two }, p => Assert.Equal(0f, Body(p).gravityScale));
		// Frozen turns gravity off as NoGravity does, and Normal turns it back on.
		_arena.Run("1 wave=Frozen");
		Assert.Equal(0f, Body(_arena.One).gravityScale);
		_arena.Run("1 wave=Normal");
		Assert.Equal(1f, Body(_arena.Two).gravityScale);
	}

	[Fact]
	public void SelectShowsTheSelectedOrNormalSprite()
	{
		_arena.Run("1 select=Two");
		Assert.Equal("Two selected", _arena.Images[1].image.sprite.name);
		Assert.Equal("One normal", _arena.Images[0].image.sprite.name);
	}

	[Fact]
	public void ImageEffectsDrawThroughTheirMaterial()
	{
		// Render prints each image effect's shader with its properties; the asserts pin the angle
		// and the centre and radius each effect passes to its material.
		var drawn = Printed(() => Engine.Render(_arena.Camera));
		Assert.Contains("twirl shader (_Angle 50, _CenterRadius (0.50, 0.50, 0.30, 0.30))", drawn);
		Assert.Contains("vortex shader (_Angle 50, _CenterRadius (0.50, 0.50, 0.40, 0.40))", drawn);
	}
}
