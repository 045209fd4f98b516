/*
 * Tests the objects placed in levels: enemies, sensors, moving and touch-reactive platforms,
 * traps, pads, the cave, the glider and scenery. Each test enters a level with ToLevel, moves the
 * player with WalkTo or input commands, and advances frames. It then checks velocities, scales,
 * animator flags, whether objects exist, and the sound lines written to the output. A destroyed
 * Unity object tests false, so Assert.False on a held reference checks that a shot, wall or
 * platform was removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level objects.</summary>
public class ObjectTests : Game
{
	/// <summary>
	/// Counts by name across Engine.objects, which includes clones such as Stone(Clone).
	/// </summary>
	static int Count(string name) { return Engine.objects.Count(o => o.name == name); }

	[Fact]
	public void PatrolEnemyWalksTurnsAndFiresWhileInView()
	{
		// started false skips the 200-frame start delay, so the raptor is watched from the level's
		// first frames.
		ToLevel(4, started: false);
		GameObject raptor = GameObject.Find("Raptor");
		Run("frames 10");
		// The raptor first walks left at 1. By 55 frames it has fired once, its shot flying left,
		// and 40 frames later that shot is gone.
		Assert.Equal(-1, raptor.rigidbody2D.velocity.x);
		Run("frames 45");
		Assert.Equal(1, Heard("fire"));
		GameObject shot = GameObject.Find("Shot(Clone)");
		Assert.True(shot.rigidbody2D.velocity.x < 0);
		Run("frames 40");
		Assert.False(shot);
		Run("frames 200");
		// After 200 more frames the raptor has turned, its x scale negative. Last picks the newest
		// shot, which flies right and is gone 101 frames later.
		Assert.True(raptor.transform.localScale.x < 0);
		GameObject rightShot = Engine.objects.Last(o => o.name == "Shot(Clone)");
		Assert.True(rightShot.rigidbody2D.velocity.x > 0);
		Run("frames 101");
		Assert.False(rightShot);
	}

	[Fact]
	public void CannibalRunsAtThePlayerFiresInRangeAndTurnsAtLedges()
	{
		ToLevel(5);
		GameObject cannibal = GameObject.Find("Cannibal");
		Run("frames 10");
		// On sighting the player the cannibal plays see once and runs left at 3. Seventy frames
		// later it has stopped, can fire and has thrown a spear, and see has not played again.
		// Cannibal2 has turned by then, its x scale negative.
		Assert.Equal(1, Heard("see"));
		Assert.Equal(-3, cannibal.rigidbody2D.velocity.x);
		Run("frames 70");
		Assert.True(GameObject.Find("Cannibal2").transform.localScale.x < 0);
		Assert.Equal(0, cannibal.rigidbody2D.velocity.x);
		Assert.True(cannibal.GetComponent<Animator>().GetBool("canFire"));
		Assert.True(GameObject.Find("Spear(Clone)"));
		Assert.Equal(1, Heard("see"));
		Assert.Contains("sound: spear", Said);
	}

	[Fact]
	public void SensorStartsAnAttackOncePerDelayAndScareShowsTheChild()
	{
		ToLevel(5);
		Animator troll = GameObject.Find("Troll").GetComponent<Animator>();
		WalkTo(-2.5f);
		// AttackTime is read from the animator parameters and lies between 2.8 and 3 once the
		// attack starts. Walking away and back within that time plays no second attack.
		Assert.InRange((float)troll.parameters["AttackTime"], 2.8f, 3);
		Assert.Equal(1, Heard("attack"));
		WalkTo(-4);
		WalkTo(-2.5f);
		Assert.Equal(1, Heard("attack"));
		// At -5.6 the scare shows the child and sets the phantom's isShow; 55 frames after the
		// player stops, the child is hidden again.
		WalkTo(-5.6f);
		GameObject child = Find("Child");
		Assert.True(child.activeSelf);
		Assert.True(GameObject.Find("Phantom").GetComponent<Animator>().GetBool("isShow"));
		Run("axis Horizontal 0", "frames 55");
		Assert.False(child.activeSelf);
	}

	[Fact]
	public void MovingPlatformsGoOutAndBackAndCarryThePlayer()
	{
		ToLevel(3);
		GameObject mover = GameObject.Find("Mover");
		Run("frames 50");
		// With the player on Mover, both move right at 1, so the player is carried. Eighty frames
		// later the player is at rest, and 30 more frames send the platform back at -1, with both
		// platform sounds played.
		WalkTo(4.5f);
		Run("frames 5");
		Assert.Equal(1, mover.rigidbody2D.velocity.x);
		Assert.Equal(1, Player.rigidbody2D.velocity.x);
		Run("frames 80");
		Assert.Equal(0, Player.rigidbody2D.velocity.x);
		Run("frames 30");
		Assert.Equal(-1, mover.rigidbody2D.velocity.x);
		Assert.True(Heard("platform_up") > 0 && Heard("platform_down") > 0);
		// At 23.5 the Elevator is above -1.5 and has a maxSpeed of 3.
		WalkTo(23.5f);
		Transform elevator = GameObject.Find("Elevator").transform;
		Assert.True(elevator.position.y > -1.5f);
		Assert.Equal(3, elevator.GetComponent<MovePlatformY>().maxSpeed);
	}

	[Fact]
	public void TouchReactivePlatformsSinkFallShowAndPush()
	{
		ToLevel(3);
		GameObject sinker = GameObject.Find("Sinker"), crumble = GameObject.Find("Crumble");
		WalkTo(7.7f);
		// Sinker moves down at 1 under the player and stops 10 frames later. Crumble falls at 4
		// about 26 frames after it is reached and is destroyed later on.
		Assert.Equal(-1, sinker.rigidbody2D.velocity.y);
		Run("frames 10");
		Assert.Equal(0, sinker.rigidbody2D.velocity.y);
		WalkTo(11.5f);
		Run("frames 26");
		Assert.Equal(-4, crumble.rigidbody2D.velocity.y);
		WalkTo(15);
		Assert.Equal("ghost", GameObject.Find("Ghost").GetComponent<SpriteRenderer>().sprite.name);
		WalkTo(18);
		// At 18 the player, with the axis released, is moved exactly one unit over 50 frames.
		float x = Player.transform.position.x;
		Run("frames 50");
		Assert.Equal(x + 1, Player.transform.position.x, 3);
		Run("frames 200");
		Assert.False(crumble);
	}

	[Fact]
	public void TrapsReleaseTheirBricksWallsAndStones()
	{
		ToLevel(6);
		// Walking to 2, back to 0, then to 2.5 sets off the horn once, and one frame later both
		// bridges are gone.
		WalkTo(2);
		WalkTo(0);
		WalkTo(2.5f);
		Assert.Equal(1, Heard("horn"));
		Run("frames 1");
		Assert.False(GameObject.Find("Bridge1") || GameObject.Find("Bridge2"));
		Run("frames 50");
		Transform bricks = GameObject.Find("Bricks").transform;
		// A brick counts as released when its body is no longer kinematic; between two and four
		// are released after 50 frames.
		int released = Enumerable.Range(0, bricks.childCount).Count(i => !bricks.GetChild(i).rigidbody2D.isKinematic);
		Assert.InRange(released, 2, 4);
		Assert.Contains("sound: brick", Said);
		WalkTo(8);
		// At 8 the snow plays three times, and every snow block stops being kinematic.
		Assert.Equal(3, Heard("snow"));
		Assert.All(GameObject.Find("SnowBlocks").GetComponentsInChildren<Rigidbody2D>(), b => Assert.False(b.isKinematic));
		WalkTo(12);
		Run("frames 2");
		GameObject wall = GameObject.Find("Wall1");
		// Wall1 sinks at 1.5 while stones fall. After 250 frames the wall is destroyed and one or
		// two stones remain.
		Assert.Equal(new Vector2(0, -1.5f), wall.rigidbody2D.velocity);
		Assert.True(GameObject.Find("Stone(Clone)").rigidbody2D.velocity.y < 0);
		Assert.Contains("sound: rumble", Said);
		Run("frames 250");
		Assert.False(wall);
		Assert.InRange(Count("Stone(Clone)"), 1, 2);
	}

	[Fact]
	public void JumpPadAndNetSetTheVelocityOfWhatTouchesThem()
	{
		ToLevel(6);
		// A jump at the level's start ends in the net, which zeroes the velocity and plays net
		// once. ToLevel then restarts the level, and the pad at -2.2 sets the vertical speed to
		// 24.
		Run("button Jump", "frames 15");
		Assert.Equal(Vector2.zero, Player.rigidbody2D.velocity);
		Assert.Equal(1, Heard("net"));
		ToLevel(6);
		WalkTo(-2.2f);
		Assert.Equal(24, Player.rigidbody2D.velocity.y, 3);
		Assert.True(GameObject.Find("Trampoline").GetComponent<Animator>().GetBool("isJump"));
		Assert.Contains("sound: boing", Said);
	}

	[Fact]
	public void CaveEntranceTakesThePlayerAndCameraToTheExit()
	{
		ToLevel(7);
		WalkTo(2.6f);
		Run("button Drop", "frames 1");
		// Drop at the cave entrance puts the player at 20,-10 and the camera over it within the
		// same frame; the music volume is 0.3 afterwards.
		Assert.Equal(new Vector3(20, -10, 0), Player.transform.position);
		Assert.Equal(20, Camera.main.transform.position.x);
		Assert.Equal(-10, Camera.main.transform.position.y);
		Assert.Equal(0.3f, GameObject.Find("Music").audio.volume);
	}

	[Fact]
	public void GliderFliesThePlayerUntilTheLandingBringsAWalkerBack()
	{
		ToLevel(7);
		WalkTo(-2);
		// Walking left onto the glider swaps Player for FlyingPlayer(Clone), so Player is false
		// while flying, and the camera tracks vertically at 3.
		Run("axis Horizontal -1", "frames 3", "axis Horizontal 0", "frames 2");
		GameObject flyer = GameObject.Find("FlyingPlayer(Clone)");
		Assert.False(Player);
		Assert.True(flyer.GetComponent<Animator>().GetBool("isFlying"));
		Assert.Equal(-1, flyer.rigidbody2D.velocity.x);
		Assert.Equal(3, Camera.main.GetComponent<GameCamera>().trackSpeedY);
		Run("button Jump", "frames 2");
		// Jump gives the flyer a vertical speed of about 0.2, compared to one decimal place.
		Assert.Equal(0.2f, flyer.rigidbody2D.velocity.y, 1);
		Assert.Equal(1, Heard("jump"));
		Run("button Drop", "frames 1");
		Assert.Equal(1, Heard("drop"));
		Run("axis Horizontal -1", "frames 60");
		// The camera follows the flyer's height. On landing the flyer is removed without errors,
		// the walker regains control, vertical tracking returns to 10, and the glider is launched
		// at 8.
		Assert.Equal(flyer.transform.position.y, Camera.main.transform.position.y, 3);
		Assert.NotEqual(2, Camera.main.transform.position.y, 1);
		Run("frames 60");
		Assert.False(flyer);
		Assert.DoesNotContain("error:", Said);
		Assert.True(Player.GetComponent<PlayerControl>().controlEnabled);
		Assert.Equal(10, Camera.main.GetComponent<GameCamera>().trackSpeedY);
		Assert.Equal(8, GameObject.Find("LaunchedGlider(Clone)").rigidbody2D.velocity.x, 3);
	}

	[Fact]
	public void SceneryAnimatesFlipsAndScrolls()
	{
		ToLevel(1);
		Animator bird = GameObject.Find("Bird").GetComponent<Animator>();
		int shown = 0;
		// Over 100 frames the bird's isShow flag is true on two to four of them.
		for (int i = 0; i < 100; i++) { Run("frames 1"); if (bird.GetBool("isShow")) shown++; }
		Assert.InRange(shown, 2, 4);
		Transform fish = GameObject.Find("Fish").transform;
		// The fish's y scale is negative exactly when the fish is not rising.
		Assert.True(fish.localScale.y < 0 != fish.rigidbody2D.velocity.y > 0);
		// Clouds shift their texture by 0.1 per second of game time.
		Assert.Equal(Time.time * 0.1f, GameObject.Find("Clouds").renderer.material.mainTextureOffset.x, 3);
		WalkTo(2);
		Run("frames 5");
		float camX = Camera.main.transform.position.x;
		// The camera x range, -21.1111 to 21.1111, maps onto -15 to 15. For camera x 0: 30 * (0 +
		// 30 - 8.8889) / 42.2222 = 15, and -15 + 15 gives hills at 0.
		Assert.Equal(-15 + 30 * (camX + 30 - 8.8889f) / (60 - 17.7778f), GameObject.Find("Hills").transform.position.x, 2);
	}
}
