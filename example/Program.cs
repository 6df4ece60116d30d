using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The example program: one scene holding every kind of object in src/, wired as a scene file would
/// wire them on the stand-in engine (stubs/UnityEngine). The player and the time buttons are acted
/// for here.
/// </summary>
public class Scene {
	public TimelineManager timeline;
	public GameObject player;
	public GameObject ground;
	public BirdController bird;
	public BirdController2 bird2;
	public Branch branch;
	public GameObject head;
	public List<GameObject> bodies;
	public CollapseBlock block;
	public CollapseBlock2 block2;
	public Animator fish, lava, waterfall, mushroom, grass;
	public Transform[] drops;
	public Wind wind;
	public Shine shine;


	//======================================
	// setup
	//======================================
	public Scene() {
		// Runs before any GameObject is made here, so each Scene built, one per test, starts from
		// it.
		Engine.NewScene();
		timeline = Make("TimelineManager", 0, 0).AddComponent<TimelineManager>();
		// A solid 1x1 box: at y 0.9 its bottom reaches 0.4, below a block's top at 0.5, so Walk(x,
		// 0.9) puts the player on a block.
		player = Box(Make("Player", -20, 0), 1, 1, false);
		player.tag = "Player";
		ground = Box(Make("Ground", 20, -5), 10, 1, false);
		// The second block is expected to come to rest 0.35 above this ground's y of -5, and never
		// to move when the ground is away from under it.
		ground.layer = LayerMask.NameToLayer("Ground");
		Box(Make("Killzone", 10, -10), 10, 1, true);

		// A 4x4 trigger centred at (0, 2) spans x -2 to 2 and y 0 to 4; standing at (-1.5, 2) or
		// (1.5, 2) is inside it.
		bird = Box(Make("Bird", 0, 2), 4, 4, true).AddComponent<BirdController>();
		bird.idlingBird = BirdSprite("IdlingBird", bird.transform);
		bird.flyingBird = BirdSprite("FlyingBird", bird.transform);
		bird.leftDes = Make("BirdLeft", -6, 2);
		bird.rightDes = Make("BirdRight", 6, 2);

		// No collider: this bird is never startled and only flies between the two markers, waiting
		// waitingTime seconds at one.
		bird2 = Make("Bird2", -2, 5).AddComponent<BirdController2>();
		bird2.gameObject.AddComponent<Animator>();
		bird2.waitingTime = 1;
		bird2.leftPosition = Make("Bird2Left", -2, 5);
		bird2.rightPosition = Make("Bird2Right", 2, 5);

		branch = Make("Branch", 30, 0).AddComponent<Branch>();
		Sound(branch.gameObject, "Expand");
		Sound(branch.gameObject, "Shrink");
		// Head and bodies start at the branch's x of 30, the trunk sits at 29 and the limit at 33;
		// tests expect growth to 33 and shrinking back to 30.
		head = Make("Head", 30, 0, branch.transform);
		// Three bodies, kept in this order; the tests read the first as the one leading and the
		// third as the last to move.
		bodies = Enumerable.Range(1, 3).Select(i => Make("Body" + i, 30, 0, branch.transform)).ToList();
		Engine.Set(branch, "head", head);
		Engine.Set(branch, "trunk", Make("Trunk", 29, 0, branch.transform));
		Engine.Set(branch, "expandLimit", Make("ExpandLimit", 33, 0, branch.transform).transform);
		Engine.Set(branch, "bodies", bodies);
		Engine.Set(branch, "speed", 2f);

		block = Box(Make("CollapseBlock", 10, 0), 2, 1, false).AddComponent<CollapseBlock>();
		block.gameObject.AddComponent<Rigidbody2D>();
		Sound(block.gameObject, "Collapse");
		// The switch is linked to its block only through this named member; the player has to
		// touch the block before entering the switch.
		Engine.Set(Box(Make("CollapseSwitch", 14, 1), 1, 1, true).AddComponent<CollapseSwitch>(), "parentBlock", block.gameObject);

		block2 = Box(Make("CollapseBlock2", 20, 0), 2, 1, false).AddComponent<CollapseBlock2>();
		Sound(block2.gameObject, "Collapse");
		Engine.Set(Box(Make("CollapseSwitch2", 24, 1), 1, 1, true).AddComponent<CollapseSwitch2>(), "parentBlock", block2.gameObject);

		fish = Animated<FishController>("Fish");
		lava = Animated<lavaController>("Lava");
		waterfall = Animated<waterfallController>("Waterfall");
		mushroom = Animated<mushroomController>("Mushroom");
		grass = Animated<grassController>("Grass");

		RainController rain = Make("Rain", 60, 10).AddComponent<RainController>();
		// Drops start at y 10, 7, 4 and 1 (10 - 3i).
		drops = Enumerable.Range(0, 4).Select(i => Make("Drop" + i, 60, 10 - 3 * i, rain.transform).transform).ToArray();
		rain.rain1 = drops[0];
		rain.rain2 = drops[1];
		rain.rain3 = drops[2];
		rain.rain4 = drops[3];

		wind = Flipbook<Wind>("Wind");
		shine = Flipbook<Shine>("Shine");
	}

	static GameObject Make(string name, float x, float y, Transform parent = null) {
		GameObject o = new GameObject(name);
		if(parent != null) {
			o.transform.parent = parent;
		}
		o.transform.position = new Vector3(x, y);
		return o;
	}

	static GameObject Box(GameObject o, float width, float height, bool trigger) {
		BoxCollider2D box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return o;
	}

	static GameObject BirdSprite(string name, Transform bird) {
		GameObject o = Box(Make(name, bird.position.x, bird.position.y, bird), 1, 1, true);
		o.AddComponent<Animator>();
		o.AddComponent<SpriteRenderer>();
		return o;
	}

	/// <summary>
	/// One AudioSource per object, shared by all its players, so the branch's Expand and Shrink
	/// play on the same source and Heard reports whichever played last.
	/// </summary>
	static void Sound(GameObject o, string id) {
		if(o.GetComponent<AudioSource>() == null) {
			o.AddComponent<AudioSource>();
		}
		SoundEffectPlayer se = o.AddComponent<SoundEffectPlayer>();
		Engine.Set(se, "soundId", id);
		// The clip name doubles as the sound id, which is what Heard prints.
		Engine.Set(se, "clip", new AudioClip { name = id, length = 0.5f });
	}

	/// <summary>
	/// All animated objects stand at (50, 0) with the controller and its Animator on one object.
	/// </summary>
	static Animator Animated<T>(string name) where T : Component, new() {
		GameObject o = Make(name, 50, 0);
		o.AddComponent<T>();
		return o.AddComponent<Animator>();
	}

	/// <summary>
	/// The constraint means Shine derives from Wind. Each flipbook gets four child sprites;
	/// animations last 0.4 s with 0.5 to 1.5 s between them.
	/// </summary>
	static T Flipbook<T>(string name) where T : Wind, new() {
		T w = Make(name, 70, 0).AddComponent<T>();
		for(int i = 0; i < 4; i++) {
			Make(name + i, 70, 0, w.transform).AddComponent<SpriteRenderer>();
		}
		Engine.Set(w, "animationDurationSec", 0.4f);
		Engine.Set(w, "intervalMin", 0.5f);
		Engine.Set(w, "intervalMax", 1.5f);
		return w;
	}


	//======================================
	// acting and showing
	//======================================
	/// <summary>
	/// The player steps to a place and stays there for a few frames.
	/// </summary>
	public void Walk(float x, float y) {
		// Moved by position only; five frames at the spot let contacts there register before the
		// next move.
		player.transform.position = new Vector3(x, y);
		Engine.Step(5);
	}

	/// <summary>
	/// Index of the child sprite that shows, or -1.
	/// </summary>
	public static int Shown(Wind w) {
		int i = 0;
		// Children come in creation order, so the index matches the name suffix; only the first
		// enabled sprite counts.
		foreach(Transform t in w.transform) {
			if(t.GetComponent<SpriteRenderer>().enabled) {
				return i;
			}
			i++;
		}
		return -1;
	}

	static string Show(Animator a) {
		// "paused" means the Animator is disabled; "held" means enabled at speed 0.
		return string.Format("{0}, speed {1}, at {2:F2} s", !a.enabled ? "paused" : a.speed == 0 ? "held" : "playing", a.speed, a.time);
	}

	static string Heard(Component c) {
		AudioSource source = c.GetComponent<AudioSource>();
		// With no plays the clip is not read.
		return source.plays == 0 ? "no sound" : string.Format("\"{0}\" last, {1} plays in all", source.clip.name, source.plays);
	}

	public void Print(string phase) {
		Console.WriteLine("== {0} (timeScale {1})", phase, Time.timeScale);
		Console.WriteLine("  bird      {0} {1}, animators idle {2} / flying {3}", bird.transform.position,
			bird.flyingBird.activeInHierarchy ? "flying" : "perched",
			bird.idlingBird.GetComponent<Animator>().enabled ? "on" : "off", bird.flyingBird.GetComponent<Animator>().enabled ? "on" : "off");
		Console.WriteLine("  bird2     {0}, animator {1}", bird2.transform.position, bird2.GetComponent<Animator>().enabled ? "on" : "off");
		Console.WriteLine("  branch    head x {0:F2}, bodies x {1}, {2}", head.transform.position.x,
			string.Join(" ", bodies.Select(b => b.transform.position.x.ToString("F2"))), Heard(branch));
		Console.WriteLine("  block     {0}, {1}", block.transform.position, Heard(block));
		Console.WriteLine("  block2    {0}, {1}", block2.transform.position, Heard(block2));
		Console.WriteLine("  fish      " + Show(fish));
		Console.WriteLine("  lava      " + Show(lava));
		Console.WriteLine("  waterfall " + Show(waterfall));
		Console.WriteLine("  mushroom  " + Show(mushroom));
		Console.WriteLine("  grass     " + Show(grass));
		Console.WriteLine("  rain      drops y " + string.Join(" ", drops.Select(d => d.position.y.ToString("F2"))));
		Console.WriteLine("  wind      sprite {0} shows; shine sprite {1} shows", Shown(wind), Shown(shine));
	}

	static void Main() {
		Scene scene = new Scene();
		// Block before switch: a switch entered first leaves its block still.
		scene.Walk(10, 0.9f);
		scene.Walk(14, 1);
		scene.Walk(20, 0.9f);
		scene.Walk(24, 1);
		// Inside the bird's box, which startles it; the player then walks far away.
		scene.Walk(-1.5f, 2);
		scene.Walk(-20, 0);
		Engine.Step(100);
		scene.Print("normal play: the player stood on both blocks, entered both switches, startled the bird");
		// Forward, stop, reverse, then normal; each Run continues from the state the one before
		// left.
		Run(scene, TimelineManager.Status.Forwarding, 75);
		Run(scene, TimelineManager.Status.Stopping, 50);
		Run(scene, TimelineManager.Status.Reversing, 220);
		Run(scene, TimelineManager.Status.Normal, 100);
	}

	static void Run(Scene scene, TimelineManager.Status status, int frames) {
		scene.timeline.ChangeStatus(status);
		Engine.Step(frames);
		scene.Print(status + " for " + frames * Engine.frameSeconds + " s");
	}
}
