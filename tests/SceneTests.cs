using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Status = TimelineManager.Status;

// The engine stand-in and the controllers keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the scenery does, then the rules it rests on. Each builds the example's
/// scene, changes time through TimelineManager and steps frames of the stand-in engine.
/// </summary>
public class SceneTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own freshly built scene.
	/// </summary>
	private Scene scene = new Scene();

	void Run(Status status, int frames) {
		scene.timeline.ChangeStatus(status);
		Engine.Step(frames);
	}

	float Y(Component c) {
		return c.transform.position.y;
	}

	//======================================
	// time control
	//======================================
	[Fact]
	public void StatusSetsTimeScaleAndReachesEveryObject() {
		// Stand on the second block and enter its switch so it falls, giving a moving object whose
		// direction shows how time runs.
		scene.Walk(20, 0.9f);
		scene.Walk(24, 1);
		foreach(Status status in new[] { Status.Forwarding, Status.Stopping, Status.Reversing, Status.Normal }) {
			float before = Y(scene.block2);
			Run(status, 5);
			// Positive while falling, zero when frozen, negative when rising back in reverse.
			float fell = before - Y(scene.block2);
			// Only Forwarding changes timeScale, to 2; stopping and reversing keep 1 and reach the
			// objects through their flags.
			Assert.Equal(status == Status.Forwarding ? 2f : 1f, Time.timeScale);
			Assert.All(new[] { BirdController.isStopping, BirdController2.isStopping, FishController.isStopped,
				RainController.isStopped, grassController.isStopped, lavaController.isStopped,
				mushroomController.isStopped, waterfallController.isStopped }, f => Assert.Equal(status == Status.Stopping, f));
			// mushroomController is not in this list; it keeps playing forward in reverse.
			Assert.All(new[] { BirdController.isReversed, BirdController2.isReversed, FishController.isReversed,
				RainController.isReversed, grassController.isReversed, lavaController.isReversed,
				waterfallController.isReversed }, f => Assert.Equal(status == Status.Reversing, f));
			// Only grass has a forward flag.
			Assert.Equal(status == Status.Forwarding, grassController.isForward);
			Assert.Equal(status == Status.Stopping ? 0 : status == Status.Reversing ? -1 : 1, System.Math.Sign(fell));
		}
	}

	//======================================
	// birds
	//======================================
	[Fact]
	public void StartledBirdFliesAwayStopsAndReverseBringsItHome() {
		scene.Walk(-1.5f, 2);
		scene.Walk(-20, 0);
		Engine.Step(50);
		Assert.True(scene.bird.flyingBird.activeInHierarchy);
		Assert.InRange(scene.bird.transform.position.x, 1, 6);
		Run(Status.Stopping, 10);
		float x = scene.bird.transform.position.x;
		Engine.Step(10);
		// Stopped time must hold the bird exactly, even after ten more frames.
		Assert.Equal(x, scene.bird.transform.position.x);
		Assert.False(scene.bird.idlingBird.GetComponent<Animator>().enabled || scene.bird.flyingBird.GetComponent<Animator>().enabled);
		Run(Status.Reversing, 150);
		// 150 reversed frames bring it back to its perch at x 0, to two decimals.
		Assert.Equal(0, scene.bird.transform.position.x, 2);
		Assert.True(scene.bird.idlingBird.activeInHierarchy && !scene.bird.flyingBird.activeInHierarchy);
	}

	[Fact]
	public void BirdIsNotStartledInStoppedTimeAndIsAgainOnceReverseBroughtItHome() {
		Engine.Step(1);
		Run(Status.Stopping, 1);
		scene.Walk(1.5f, 2);
		// In stopped time standing inside the box does not startle the bird.
		Assert.False(scene.bird.flyingBird.activeInHierarchy);
		Run(Status.Normal, 20);
		// The player still stands inside the box, so once time runs the bird is startled and flies
		// away from x 1.5 to the left.
		Assert.True(scene.bird.flyingBird.activeInHierarchy);
		Assert.True(scene.bird.transform.position.x < 0);
		Run(Status.Reversing, 100);
		Assert.False(scene.bird.flyingBird.activeInHierarchy);
		Run(Status.Normal, 1);
		// Reverse brought it home with the player still inside, so one normal frame startles it
		// again.
		Assert.True(scene.bird.flyingBird.activeInHierarchy);
	}

	[Fact]
	public void LoopingBirdFliesRightJumpsBackLeftAndReverses() {
		Engine.Step(140);
		// After 140 frames it has reached the right marker at x 2.
		Assert.Equal(2, scene.bird2.transform.position.x, 2);
		Engine.Step(60);
		// One wait at the marker: it jumped back after waitingTime and flies right again at once.
		float x = scene.bird2.transform.position.x;
		Assert.InRange(x, -1.7f, -1.3f);
		Run(Status.Stopping, 10);
		Assert.Equal(x, scene.bird2.transform.position.x);
		Assert.False(scene.bird2.GetComponent<Animator>().enabled);
		Run(Status.Reversing, 10);
		Assert.True(scene.bird2.transform.position.x < x);
	}

	//======================================
	// branch
	//======================================
	[Fact]
	public void BranchGrowsToItsLimitInFastForwardAndShrinksToItsStartInReverse() {
		Run(Status.Normal, 10);
		Assert.Equal(30, scene.head.transform.position.x);
		Run(Status.Forwarding, 10);
		float[] x = scene.bodies.Select(b => b.transform.position.x).ToArray();
		// The bodies move one after another: the first has left x 30 while the third has not.
		Assert.True(x[0] > 30 && x[2] == 30);
		Run(Status.Forwarding, 60);
		Assert.InRange(scene.head.transform.position.x, 33, 33.05f);
		Assert.Equal("Expand", scene.branch.GetComponent<AudioSource>().clip.name);
		// Played at least once while growing, at most three times.
		Assert.InRange(scene.branch.GetComponent<AudioSource>().plays, 1, 3);
		Run(Status.Stopping, 10);
		Assert.InRange(scene.head.transform.position.x, 33, 33.05f);
		Run(Status.Reversing, 100);
		Assert.All(scene.bodies.Append(scene.head), b => Assert.Equal(30, b.transform.position.x, 3));
		Assert.Equal("Shrink", scene.branch.GetComponent<AudioSource>().clip.name);
	}

	//======================================
	// collapsing blocks
	//======================================
	[Fact]
	public void TouchedBlockFallsAfterItsSwitchLandsAndRisesInReverse() {
		scene.Walk(10, 0.9f);
		scene.Walk(14, 1);
		Engine.Step(45);
		// -4.905 is one second of fall from rest under 9.81: 0.5 * 9.81 * 1 * 1.
		Assert.Equal(-0.5f * 9.81f, Y(scene.block), 0.01f);
		Assert.Equal(1, scene.block.GetComponent<AudioSource>().plays);
		Engine.Step(50);
		float landed = Y(scene.block);
		Assert.InRange(landed, -9.3f, -9);
		Engine.Step(10);
		Run(Status.Stopping, 10);
		Assert.Equal(landed, Y(scene.block));
		Run(Status.Reversing, 100);
		Assert.Equal(0, Y(scene.block), 3);
	}

	[Fact]
	public void SwitchEnteredBeforeItsBlockWasTouchedLeavesItStillAndStaysArmed() {
		scene.Walk(14, 1);
		scene.Walk(24, 1);
		Engine.Step(50);
		// Neither block has moved; both are still at y 0.
		Assert.Equal(0, Y(scene.block) + Y(scene.block2));
		scene.Walk(10, 0.9f);
		scene.Walk(14, 1);
		scene.Walk(20, 0.9f);
		scene.Walk(24, 1);
		// Once each block has been touched, its switch is still armed and drops it.
		Assert.True(Y(scene.block) < 0 && Y(scene.block2) < 0);
	}

	[Fact]
	public void SecondBlockRestsDiffYAboveTheGroundBelowAndRisesInReverse() {
		scene.Walk(20, 0.9f);
		scene.Walk(24, 1);
		Engine.Step(100);
		Assert.Equal(-5 + 0.35f, Y(scene.block2), 3);
		Run(Status.Reversing, 100);
		Assert.Equal(0, Y(scene.block2), 3);
	}

	[Fact]
	public void SecondBlockWithNoGroundBelowNeverMoves() {
		// Ground moved to x -50, so nothing lies below the second block at x 20.
		scene.ground.transform.position = new Vector3(-50, -5);
		scene.Walk(20, 0.9f);
		scene.Walk(24, 1);
		Engine.Step(50);
		Assert.Equal(0, Y(scene.block2));
	}

	//======================================
	// animations and grass
	//======================================
	[Fact]
	public void LoopingAnimationsPauseOnStopAndPlayBackwardsOnReverse() {
		Animator[] loops = { scene.fish, scene.lava, scene.waterfall, scene.mushroom };
		Run(Status.Normal, 5);
		Assert.All(loops, a => Assert.True(a.enabled && a.speed == 1));
		Run(Status.Stopping, 5);
		Assert.All(loops, a => Assert.False(a.enabled));
		Run(Status.Reversing, 5);
		// The mushroom keeps speed 1 in reverse; the other three play at -1.
		Assert.All(loops, a => Assert.True(a.enabled && a.speed == (a == scene.mushroom ? 1 : -1)));
	}

	[Fact]
	public void GrassGrowsOnlyInFastForwardToItsLimitAndShrinksOnlyInReverseToUngrown() {
		Run(Status.Normal, 20);
		Assert.Equal(0, scene.grass.time);
		Run(Status.Forwarding, 50);
		// Grass stops at its grown limit, about 1.1 s into the animation.
		Assert.InRange(scene.grass.time, 1.05f, 1.15f);
		Run(Status.Stopping, 10);
		Run(Status.Normal, 10);
		Assert.InRange(scene.grass.time, 1.05f, 1.15f);
		Run(Status.Reversing, 100);
		Assert.InRange(scene.grass.time, -0.05f, 0.05f);
	}

	//======================================
	// rain, wind and shine
	//======================================
	[Fact]
	public void RainFallsAndWrapsToTheTopAndInReverseClimbsAndWrapsToTheBottom() {
		Engine.Step(210);
		Assert.InRange(scene.drops[3].position.y, 9.8f, 10);
		Assert.InRange(scene.drops[0].position.y, 6.8f, 6.9f);
		Run(Status.Stopping, 10);
		Assert.InRange(scene.drops[0].position.y, 6.8f, 6.9f);
		Run(Status.Reversing, 20);
		Assert.InRange(scene.drops[3].position.y, -2, -1.8f);
		Assert.InRange(scene.drops[0].position.y, 7.1f, 7.2f);
	}

	[Fact]
	public void WindAndShineFlipForwardFreezeOnStopAndReplayTheLastAnimationBackwards() {
		Wind[] flipbooks = { scene.wind, scene.shine };
		foreach(Wind w in flipbooks) {
			// Equal bounds make the wait between animations always 0.5 s, so the sequence of
			// sprites can be checked.
			Engine.Set(w, "intervalMin", 0.5f);
			Engine.Set(w, "intervalMax", 0.5f);
		}
		Engine.Step(1);
		// Nothing shows at first (-1), then sprites 0 to 3 in turn.
		Assert.All(Flips(Status.Normal, 50, flipbooks), s => Assert.Equal(new[] { -1, 0, 1, 2, 3 }, s));
		Assert.All(Flips(Status.Stopping, 50, flipbooks), s => Assert.Equal(new[] { 3 }, s));
		// Reverse replays the last animation from sprite 3 back through 2 and 1.
		Assert.All(Flips(Status.Reversing, 20, flipbooks), s => Assert.Equal(new[] { 3, 2, 1 }, s));
		// Played on from inside the replay, the animation ends exactly on its duration.
		Assert.All(Flips(Status.Normal, 20, flipbooks), s => Assert.Equal(new[] { 1, 2, 3 }, s));
	}

	/// <summary>
	/// Steps the frames and returns, for each flipbook, the sprites shown one after another.
	/// </summary>
	List<int>[] Flips(Status status, int frames, Wind[] flipbooks) {
		scene.timeline.ChangeStatus(status);
		// Each list starts with the sprite shown now and grows only when the shown sprite changes.
		List<int>[] seen = flipbooks.Select(w => new List<int> { Scene.Shown(w) }).ToArray();
		for(int i = 0; i < frames; i++) {
			Engine.Step(1);
			for(int j = 0; j < flipbooks.Length; j++) {
				if(seen[j].Last() != Scene.Shown(flipbooks[j])) {
					seen[j].Add(Scene.Shown(flipbooks[j]));
				}
			}
		}
		return seen;
	}
}
